using System;

namespace VSAid
{
	/// <summary>
	/// Stores info about a project and filename, and actual ProjectItem, for updating active project window
	/// </summary>
	public class FileItem : IItemFinderItem
	{
		private EnvDTE.ProjectItem m_item;
		private string m_filename;		// Current filename
		private string m_filePath;
		private string m_projectName;
		private string[] m_data;

		/// <summary>
		/// Create an item for a file, using given file index within a project item
		/// </summary>
		/// <param name="projectItem">A project item</param>
		/// <param name="fileIndex">Index of the file - most project items actually have a single file</param>
		public FileItem( EnvDTE.ProjectItem projectItem, short fileIndex )
		{
			m_item = projectItem;
			string fullpath = projectItem.get_FileNames( fileIndex );
			// LastIndexOf returns -1 when there is no backslash. Adding one then gives 0, which
			// leaves the whole string as the filename and an empty path.
			int nameSplitPos = fullpath.LastIndexOf( "\\" ) + 1;
			m_filename = fullpath.Substring( nameSplitPos );
			m_filePath = fullpath.Substring( 0, nameSplitPos );
			m_projectName = projectItem.ContainingProject.Name;
		}

		// Get project item
		public EnvDTE.ProjectItem ProjectItem
		{
			get { return m_item; }
		}

		// IItemFinderItem

		// Data to show in each column
		public string[] GetData()
		{
			// The array is built once and cached. The filename comes first because the form ranks
			// and tie-sorts on column 0.
			if ( m_data == null )
			{
				// The default sorter sorts by the first item, so make sure it's what we want
				m_data = new string[] {	m_filename, m_projectName, m_filePath };
			}
			return m_data;
		}

		// Full path
		public string FullPath
		{
			// m_filePath keeps its trailing backslash, so plain concatenation rebuilds the full
			// path.
			get { return m_filePath + m_filename; }
		}
	}
}
