/*
 * Keeps one DTE proxy and one add-in proxy in static fields so any code can reach them through the
 * read-only properties.
 */
using Extensibility;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;
namespace VSAid
{
	static class Context
	{
		public static DTEProxy DTE 
		{
			get 
			{
				return m_dte;
			}
		}
		public static AddInProxy AddIn 
		{
			get 
			{
				return m_addIn;
			}
		}

		#region methods
		/// <summary>
		/// Until this runs, both properties return null; a later call replaces both values.
		/// </summary>
		public static void Initialise(DTEProxy dte, AddInProxy addIn)
		{
			m_dte = dte;
			m_addIn = addIn;
		}
		#endregion methods
		#region fields
		private static DTEProxy m_dte;
		private static AddInProxy m_addIn;
		#endregion fields
	}
}
