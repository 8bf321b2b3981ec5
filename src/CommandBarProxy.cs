/*
 * Casts an untyped object to CommandBar at construction, so a wrong type fails there and not at a
 * later use.
 */
using Microsoft.VisualStudio.CommandBars;

namespace VSAid
{
  internal class CommandBarProxy
  {
    private CommandBar m_commandBar;

    public CommandBarProxy(object commandBar)
    {
      m_commandBar = (CommandBar)commandBar;
    }

    public CommandBar Object
    {
      get { return m_commandBar; }
    }
  }
}
