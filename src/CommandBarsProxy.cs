/*
 * Casts an untyped object to the CommandBars collection at construction and exposes the typed
 * reference.
 */
using Microsoft.VisualStudio.CommandBars;

namespace VSAid
{
  internal class CommandBarsProxy
  {
    private CommandBars m_commandBars;

    public CommandBarsProxy(object commandBars)
    {
      m_commandBars = (CommandBars)commandBars;
    }

    public CommandBars Object
    {
      get { return m_commandBars; }
    }
  }
}
