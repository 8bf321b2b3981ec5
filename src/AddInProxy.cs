/*
 * Wraps an untyped add-in object, casting it once to the EnvDTE AddIn interface.
 */
using EnvDTE;

namespace VSAid
{
  internal class AddInProxy
  {
    private AddIn m_addIn;

    public AddInProxy(object addIn)
    {
      m_addIn = (AddIn)addIn;
    }

    public AddIn Object
    {
      get { return m_addIn; }
    }
  }
}
