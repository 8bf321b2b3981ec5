using System;
using EnvDTE;
namespace VSAid
{
	/// <summary>
	///	Command to locate the active file in the solution tree
	/// </summary>
	class LocateActiveFileCommand : VSAidCommand
	{
		public LocateActiveFileCommand(DTEProxy dte, AddInProxy addIn)
			: base(dte, addIn, "LocateActiveFile", "Locate Active File", 
			"Locate the active file in the Solution Explorer tree", 4)
		{
		}
		/// <summary>
		/// Determines whether the command is executable
		/// </summary>
		/// <returns>True if there is an active open solution and active file</returns>
		protected override bool DoCanExecute()
		{
			return m_dte.Object.Solution.FullName.Length > 0 && m_dte.Object.ActiveDocument != null;
		}
		/// <summary>
		/// Executes the command
		/// </summary>
		protected override void DoExecute() 
		{
			Logger.WriteLine("Locating active file...");
			// Get and locate the active file items
			try
			{
				Logger.WriteLine("File path: "+m_dte.Object.ActiveDocument.FullName);
				EnvDTE.ProjectItem projectItem = m_dte.Object.ActiveDocument.ProjectItem;
				LocateItem(m_dte, projectItem);
			}
			catch(Exception ex)
			{
				// Report any Exceptions and/or File outside solution
				Logger.WriteLine("Error: "+ex.Message);
			}
		}
		/// <summary>
		/// Builds a backslash-separated path from the top-level project down to the item. A nested
		/// project adds no name of its own, only its parent item's path.
		/// </summary>
		public static string GetSolutionPath(object item) 
		{
			string path = "";
			string name = "";
			if(item is ProjectItem) 
			{
				ProjectItem pi = (ProjectItem)item;
				path = GetSolutionPath(pi.Collection.Parent);
				name = pi.Name;
			}
			else if(item is Project) 
			{
				Project p = (Project)item;
				if(p.ParentProjectItem == null) 
				{
					name = p.Name;
				}
				else 
				{
					path = GetSolutionPath(p.ParentProjectItem);
				}
			}
			else 
			{
				Logger.WriteLine("Unknown project item type");
			}
			if(name.Length > 0)
			{
				if(path.Length > 0)
				{
					path = path+"\\";
				}
				path = path+name;
				Logger.WriteLine("Building solution path: "+path);
			}
			return path;
		}
		public static string GetSolutionTreePath(DTEProxy dte, EnvDTE.ProjectItem projectItem) 
		{
			// Form solution tree path for item
			string solutionPath = GetSolutionPath(projectItem);
			// Get base path as root solution name
			Window solutionWindow = dte.Object.Windows.Item(Constants.vsWindowKindSolutionExplorer);
			UIHierarchy solutionTree = solutionWindow.Object as UIHierarchy;
			// The first top-level node is the solution, and its name roots every tree path.
			UIHierarchyItem root = solutionTree.UIHierarchyItems.Item(1);
			// Form full path to file
			return root.Name+"\\"+solutionPath;
		}
		public static UIHierarchyItem GetSolutionTreeItem(DTEProxy dte, EnvDTE.ProjectItem projectItem) 
		{
			Logger.WriteLine("Searching solution tree for "+projectItem.Name);
			// Form solution tree path for item
			string treePath = GetSolutionTreePath(dte, projectItem);
			Logger.WriteLine("Tree path: "+treePath);
			return GetSolutionTreeItem(dte, treePath);
		}
		public static UIHierarchyItem GetSolutionTreeItem(DTEProxy dte, string treePath) 
		{
			// Get solution tree and locate item in tree
			Window solutionWindow = dte.Object.Windows.Item(Constants.vsWindowKindSolutionExplorer);
			UIHierarchy solutionTree = solutionWindow.Object as UIHierarchy;
			UIHierarchyItem item = null;
			// Expand all items in path if required (ArgumentException will be thrown if not expanded)
			try
			{
				// Attempt to reference item
				item = solutionTree.GetItem(treePath);
			}
			catch(ArgumentException) 
			{
				// This path contains sub items that are not expanded
				Logger.WriteLine("Forcefully expanding path...");
				// Expand any unexpanded items in path
				string expPath = "";
				// The path is walked one level at a time so each collapsed node can be expanded
				// before its child is looked up.
				string[] parts = treePath.Split('\\');

				foreach(string part in parts) 
				{
					if(expPath.Length > 0)
					{
						expPath = expPath+"\\";
					}
					expPath = expPath+part;
					item = solutionTree.GetItem(expPath);
					// Compares by position, so an inner part with the same name as the last part
					// is still expanded.
					if(expPath.Length < treePath.Length) 
					{
						// Not the last item so needs to be expanded
						item.UIHierarchyItems.Expanded = true;
						// Force expansion on stubborn items
						if(!item.UIHierarchyItems.Expanded) 
						{
							Logger.WriteLine("Forcing expansion of "+item.Name);
							item.Select(vsUISelectionType.vsUISelectionTypeSelect);
							// Fallback for nodes that ignore the Expanded setter, as in the
							// collapse command.
							solutionTree.DoDefaultAction();
						}
					}
				}
			}
			return item;
		}
		public static void LocateItem(DTEProxy dte, EnvDTE.ProjectItem projectItem) 
		{
			Logger.WriteLine("LocateItem: "+projectItem.Name);
			// Get solution tree and locate item in tree
			UIHierarchyItem item = GetSolutionTreeItem(dte, projectItem);
			Logger.WriteLine("Item acquired: "+item.Name);
			// Show file in solution
			item.Select(vsUISelectionType.vsUISelectionTypeSelect);
			// Make solution tree visible
			Window solutionWindow = dte.Object.Windows.Item(Constants.vsWindowKindSolutionExplorer);
			// The window is shown and activated after selection so the selected item becomes
			// visible.
			solutionWindow.Visible = true;
			solutionWindow.Activate();
			Logger.WriteLine("Located: "+projectItem.Name);
		}
	}
}
