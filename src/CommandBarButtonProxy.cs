/*
 * Casts an untyped command bar control to CommandBarButton. Initialise sets the automatic button
 * style, which the constructor alone leaves unchanged.
 */
using Microsoft.VisualStudio.CommandBars;

namespace VSAid
{
  internal class CommandBarButtonProxy
  {
    private CommandBarButton m_commandBarButton;

    public CommandBarButtonProxy(object commandBarButton)
    {
      m_commandBarButton = (CommandBarButton)commandBarButton;
    }

    public void Initialise()
    {
      m_commandBarButton.Style = MsoButtonStyle.msoButtonAutomatic;
	  }

    public CommandBarButton Object
    {
      get { return m_commandBarButton; }
    }
  }
}
