/*
 * Casts the untyped automation root to DTE2 once and exposes it.
 */
using EnvDTE80;

namespace VSAid
{
  internal class DTEProxy
  {
    private DTE2 m_dte;

    public DTEProxy(object dte)
    {
      m_dte = (DTE2)dte;
    }

    public DTE2 Object
    {
      get { return m_dte; }
    }
  }
}
