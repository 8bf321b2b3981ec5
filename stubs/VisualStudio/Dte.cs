// Stand-in for Visual Studio: its DTE object model over a solution folder. The folder is the
// solution, each subfolder a project, and below a project each folder and file a project item.
// Dte answers for DTE2, Solution, Projects, ItemOperations and Windows; Entry for a project, a
// project item and the items below it; Doc for an open document and its window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EnvDTE;
using EnvDTE80;

namespace VisualStudio
{
	internal class Dte
	{
		public const string SolutionExplorerId = "{3AE79031-E1BC-11D0-8F78-00A0C9110057}";
		public readonly DTE2 Proxy;
		public readonly List<Doc> Documents = new List<Doc>();
		public readonly List<Entry> ProjectList = new List<Entry>();
		public readonly Explorer SolutionExplorer;
		public readonly CommandTable CommandTable = new CommandTable();
		public Doc Active;
		private string m_folder;
		private Solution m_solution;
		private Dictionary<string, Entry> m_files = new Dictionary<string, Entry>();

		public Dte(string folder)
		{
			m_folder = Path.GetFullPath(folder).TrimEnd('/');
			Proxy = StandIn.Make<DTE2>(this);
			m_solution = StandIn.Make<Solution>(this);
			foreach (string path in Entries(m_folder, false))
			{
				ProjectList.Add(new Entry(this, path, null));
			}
			SolutionExplorer = new Explorer(this, Path.GetFileName(m_folder));
		}

		// Folders first, then files, each by name, as Solution Explorer shows them
		public static List<string> Entries(string folder, bool files)
		{
			List<string> result = new List<string>(Directory.GetDirectories(folder));
			result.Sort(StringComparer.Ordinal);
			if (files)
			{
				string[] names = Directory.GetFiles(folder);
				Array.Sort(names, StringComparer.Ordinal);
				result.AddRange(names);
			}
			return result;
		}

		// Visual Studio on Windows reports paths with backslashes
		public static string ToWindows(string path)
		{
			return path.Replace('/', '\\');
		}

		public void AddFile(Entry entry)
		{
			m_files[entry.FilePath] = entry;
		}

		public Window Open(string fileName, string viewKind, bool activate)
		{
			string path = Path.GetFullPath(fileName.Replace('\\', '/'));
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("File not found: " + fileName);
			}

			Doc document = null;
			foreach (Doc open in Documents)
			{
				if (open.FilePath == path)
				{
					document = open;
				}
			}
			if (document == null)
			{
				Entry entry;
				m_files.TryGetValue(path, out entry);
				document = new Doc(this, path, entry == null ? null : entry.AsItem);
				Documents.Add(document);
			}
			document.View = viewKind;
			if (activate)
			{
				Active = document;
			}
			return document.AsWindow;
		}

		// DTE2

		public Solution Solution
		{
			get { return m_solution; }
		}

		public Document ActiveDocument
		{
			get { return Active == null ? null : Active.AsDocument; }
		}

		public ItemOperations ItemOperations
		{
			get { return StandIn.Make<ItemOperations>(this); }
		}

		public Windows Windows
		{
			get { return StandIn.Make<Windows>(this); }
		}

		public Commands Commands
		{
			get { return CommandTable.AsCommands; }
		}

		public object CommandBars
		{
			get { return CommandTable.AsCommandBars; }
		}

		// Solution and Projects

		public string FullName
		{
			get { return ToWindows(Path.Combine(m_folder, Path.GetFileName(m_folder) + ".sln")); }
		}

		public Projects Projects
		{
			get { return StandIn.Make<Projects>(this); }
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList projects = new ArrayList();
			foreach (Entry project in ProjectList)
			{
				projects.Add(project.AsProject);
			}
			return projects.GetEnumerator();
		}

		// ItemOperations

		public Window OpenFile(string FileName, string ViewKind)
		{
			return Open(FileName, ViewKind, true);
		}

		// Windows

		public Window Item(object index)
		{
			// Only Solution Explorer's kind GUID is known in this stub and any other index throws,
			// unlike Visual Studio's Windows.Item, which finds other windows too.
			if (SolutionExplorerId.Equals(index))
			{
				return SolutionExplorer.AsWindow;
			}
			throw new ArgumentException("No such window: " + index);
		}

		public void PrintDocuments(TextWriter output)
		{
			output.Write("Documents:");
			foreach (Doc document in Documents)
			{
				string view = document.View == Constants.vsViewKindTextView ? "text" : (document.View == Constants.vsViewKindPrimary ? "primary" : document.View);
				output.Write(" {0}{1} ({2})", document == Active ? "*" : "", document.FilePath.StartsWith(m_folder + "/") ? document.FilePath.Substring(m_folder.Length + 1) : document.FilePath, view);
			}
			output.WriteLine();
		}
	}

	internal class Entry
	{
		public readonly Project AsProject;
		public readonly ProjectItem AsItem;
		public readonly ProjectItems AsItems;
		public readonly string FilePath;
		public readonly List<Entry> Children = new List<Entry>();
		private Dte m_dte;
		private Entry m_parent;
		private Entry m_project;

		// A project has no parent; a folder or file has its project's entry or a folder's
		public Entry(Dte dte, string path, Entry parent)
		{
			m_dte = dte;
			FilePath = path;
			m_parent = parent;
			m_project = parent == null ? this : parent.m_project;
			if (parent == null)
			{
				AsProject = StandIn.Make<Project>(this);
			}
			else
			{
				AsItem = StandIn.Make<ProjectItem>(this);
			}
			AsItems = StandIn.Make<ProjectItems>(this);

			if (Directory.Exists(path))
			{
				foreach (string child in Dte.Entries(path, true))
				{
					Children.Add(new Entry(dte, child, this));
				}
			}
			else
			{
				dte.AddFile(this);
			}
		}

		// Project and ProjectItem

		public string Name
		{
			get { return Path.GetFileName(FilePath); }
		}

		public ProjectItems ProjectItems
		{
			get { return AsItems; }
		}

		public ProjectItem ParentProjectItem
		{
			get { return null; }
		}

		public string Kind
		{
			get { return Directory.Exists(FilePath) ? Constants.vsProjectItemKindPhysicalFolder : Constants.vsProjectItemKindPhysicalFile; }
		}

		public short FileCount
		{
			get { return 1; }
		}

		public string get_FileNames(short index)
		{
			// The index is ignored in this stub; Visual Studio's FileNames takes a 1-based index
			// into the item's files, and a physical file has one.
			return Dte.ToWindows(FilePath);
		}

		public Project SubProject
		{
			get { return null; }
		}

		public ProjectItems Collection
		{
			get { return m_parent.AsItems; }
		}

		public Project ContainingProject
		{
			get { return m_project.AsProject; }
		}

		public Window Open(string ViewKind)
		{
			return m_dte.Open(FilePath, ViewKind, false);
		}

		// ProjectItems

		public object Parent
		{
			get { return m_parent == null ? (object)AsProject : AsItem; }
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList items = new ArrayList();
			foreach (Entry child in Children)
			{
				items.Add(child.AsItem);
			}
			return items.GetEnumerator();
		}
	}

	internal class Doc
	{
		public readonly Document AsDocument;
		public readonly Window AsWindow;
		public readonly string FilePath;
		public string View;
		private Dte m_dte;
		private ProjectItem m_item;

		public Doc(Dte dte, string path, ProjectItem item)
		{
			m_dte = dte;
			FilePath = path;
			m_item = item;
			AsDocument = StandIn.Make<Document>(this);
			AsWindow = StandIn.Make<Window>(this);
		}

		// Document

		public string FullName
		{
			get { return Dte.ToWindows(FilePath); }
		}

		public ProjectItem ProjectItem
		{
			get { return m_item; }
		}

		// Window

		public void Activate()
		{
			m_dte.Active = this;
		}
	}
}
