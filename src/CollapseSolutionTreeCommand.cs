using System;
using EnvDTE;
using EnvDTE80;
namespace VSAid
{
	/// <summary>
	/// Command to cause the solution tree to be collapsed
	/// </summary>
	class CollapseSolutionTreeCommand : VSAidCommand
	{
		public CollapseSolutionTreeCommand(DTEProxy dte, AddInProxy addIn)
			: base(dte, addIn, "CollapseSolutionTree", "Collapse Solution Tree", 
			"Collapse all projects in the Solution Explorer tree", 
			5)
		{
		}
		/// <summary>
		/// Determines whether the command is executable
		/// </summary>
		/// <returns>True if there is a solution opened</returns>
		protected override bool DoCanExecute()
		{
			return m_dte.Object.Solution.FullName.Length > 0;
		}
		/// <summary>
		/// Executes the command
		/// </summary>
		protected override void DoExecute() 
		{
			Logger.WriteLine("Collapsing tree");
			// Get the solution tree window
			Window solutionWindow = m_dte.Object.Windows.Item(Constants.vsWindowKindSolutionExplorer);
			UIHierarchy solutionTree = solutionWindow.Object as UIHierarchy;
			// True keeps the top-level items, such as the solution node, expanded while everything
			// below them collapses.
			CollapseAllItems(solutionTree.UIHierarchyItems, true, solutionTree);
			Logger.WriteLine("Items collapsed");
		}
		#region methods
		/// <summary>
		/// Recursively collapses all items in the specified collection
		/// </summary>
		/// <param name="items">The collection to process</param>
		/// <param name="subOnly">True to ignore the top level items</param>
		/// <param name="solutionTree">The solution tree holding the items</param>
		private void CollapseAllItems(UIHierarchyItems items, bool subOnly, UIHierarchy solutionTree) 
		{
			Logger.WriteLine(string.Format("Collapsing {0} items", items.Count));
			// Process all items
			foreach(UIHierarchyItem item in items) 
			{
				UIHierarchyItems subItems = item.UIHierarchyItems;
				if(subItems.Expanded)
				{
					// Children are collapsed first, while they are still reachable, before their
					// parent closes.
					CollapseAllItems(subItems, false, solutionTree);

					if(!subOnly) 
					{
						Logger.WriteLine("Collapsing "+item.Name);
						subItems.Expanded = false;
						// Force collapse on stubborn items
						if(subItems.Expanded) 
						{
							Logger.WriteLine("Forcing collapse of "+item.Name);
							// Selecting the item and running the default action toggles it when
							// setting Expanded has no effect.
							item.Select(vsUISelectionType.vsUISelectionTypeSelect);
							solutionTree.DoDefaultAction();
						}
					}
				}
			}
		}
		#endregion methods
	}
}
