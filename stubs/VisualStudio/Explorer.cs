// Stand-in for Visual Studio: Solution Explorer. Explorer answers for its window and its
// UIHierarchy; Node for a node of the tree and for the collection of its children. The one top
// node is the solution, holding the projects, folders and files by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EnvDTE;

namespace VisualStudio
{
	internal class Explorer
	{
		public readonly Window AsWindow;
		public readonly UIHierarchy AsHierarchy;
		public Node Selected;
		private Node m_top;
		private bool m_visible;

		public Explorer(Dte dte, string solutionName)
		{
			AsWindow = StandIn.Make<Window>(this);
			AsHierarchy = StandIn.Make<UIHierarchy>(this);

			// At load the solution node is expanded and all below it collapsed
			Node solution = new Node(this, solutionName);
			foreach (Entry project in dte.ProjectList)
			{
				solution.Children.Add(Build(project));
			}
			solution.Expanded = true;
			m_top = new Node(this, "");
			m_top.Children.Add(solution);
			m_top.Expanded = true;
		}

		private Node Build(Entry entry)
		{
			Node node = new Node(this, Path.GetFileName(entry.FilePath));
			foreach (Entry child in entry.Children)
			{
				node.Children.Add(Build(child));
			}
			return node;
		}

		// Window

		public object Object
		{
			get { return AsHierarchy; }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		public void Activate()
		{
			m_visible = true;
		}

		// UIHierarchy

		public UIHierarchyItems UIHierarchyItems
		{
			get { return m_top.AsItems; }
		}

		// A path is found only when every node before its last is expanded
		public UIHierarchyItem GetItem(string Names)
		{
			Node node = m_top;
			foreach (string name in Names.Split('\\'))
			{
				Node found = null;
				if (node.Expanded)
				{
					foreach (Node child in node.Children)
					{
						if (child.Name == name)
						{
							found = child;
						}
					}
				}
				if (found == null)
				{
					throw new ArgumentException("Cannot find " + Names);
				}
				node = found;
			}
			return node.AsItem;
		}

		public void DoDefaultAction()
		{
			if (Selected != null)
			{
				Selected.Expanded = !Selected.Expanded;
			}
		}

		public void Print(TextWriter output)
		{
			output.WriteLine("Solution Explorer ({0}):", m_visible ? "shown" : "not shown");
			Print(output, m_top, "");
		}

		private void Print(TextWriter output, Node node, string indent)
		{
			foreach (Node child in node.Children)
			{
				string mark = child.Children.Count == 0 ? " " : (child.Expanded ? "-" : "+");
				output.WriteLine("{0}{1} {2}{3}", indent, mark, child.Name, child == Selected ? "  [selected]" : "");
				Print(output, child, indent + "  ");
			}
		}
	}

	internal class Node
	{
		public readonly UIHierarchyItem AsItem;
		public readonly UIHierarchyItems AsItems;
		public readonly List<Node> Children = new List<Node>();
		private Explorer m_explorer;
		private string m_name;
		private bool m_expanded;

		public Node(Explorer explorer, string name)
		{
			m_explorer = explorer;
			m_name = name;
			AsItem = StandIn.Make<UIHierarchyItem>(this);
			AsItems = StandIn.Make<UIHierarchyItems>(this);
		}

		// UIHierarchyItem

		public string Name
		{
			get { return m_name; }
		}

		public UIHierarchyItems UIHierarchyItems
		{
			get { return AsItems; }
		}

		public void Select(vsUISelectionType How)
		{
			m_explorer.Selected = this;
		}

		// UIHierarchyItems

		public bool Expanded
		{
			get { return m_expanded; }
			set { m_expanded = value; }
		}

		public int Count
		{
			get { return Children.Count; }
		}

		// Indexes start at 1
		public UIHierarchyItem Item(object index)
		{
			return Children[(int)index - 1].AsItem;
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList items = new ArrayList();
			foreach (Node child in Children)
			{
				items.Add(child.AsItem);
			}
			return items.GetEnumerator();
		}
	}
}
