using System;
using System.Windows.Forms;

namespace VSAid
{
	/// <summary>
	/// Find Files dialog: the item finder over the solution's files, with an item menu that locates
	/// a file in Solution Explorer and chooses whether picked files open as text.
	/// </summary>
	internal class FileFinderForm : ItemFinderForm
	{
		private ContextMenuStrip m_itemContextMenu;
		private ToolStripMenuItem m_openAsTextMenuItem;

		// Construction/destruction

		public FileFinderForm( IItemFinder finder, FileFinder.Settings settings )
			: base( finder, settings )
		{
			this.Text = "Find Files";

			m_itemContextMenu = new ContextMenuStrip();
			m_itemContextMenu.Items.Add( "Locate in Solution Explorer", Properties.Resources.LocateActiveFileIcon, new EventHandler( this.OnLocate ) );
			m_openAsTextMenuItem = new ToolStripMenuItem( "Open as Text" );
			m_openAsTextMenuItem.CheckOnClick = true;
			m_openAsTextMenuItem.Checked = ( settings.OpenFileType == FileFinder.Settings.OpenType.Text );
			m_itemContextMenu.Items.Add( m_openAsTextMenuItem );
		}

		public static void ShowAndProcess( IItemFinder finder, FileFinder.Settings settings )
		{
			ShowAndProcess( new FileFinderForm( finder, settings ) );
		}


		// Settings

		protected override void DoSaveSettings()
		{
			// The item menu's check says how the picked files are opened
			( (FileFinder.Settings)CurrentSettings ).OpenFileType = ( m_openAsTextMenuItem.Checked ? FileFinder.Settings.OpenType.Text : FileFinder.Settings.OpenType.Default );
		}


		// Item context menu

		protected override ContextMenuStrip ItemContextMenu
		{
			get { return m_itemContextMenu; }
		}


		// Event handlers

		private void OnLocate( object sender, EventArgs e )
		{
			LocateActiveFileCommand.LocateItem( Context.DTE, ( (FileItem)ContextItem ).ProjectItem );

			// Closing here leaves nothing picked, so nothing is opened
			if ( ( (FileFinder.Settings)CurrentSettings ).CloseOnLocate )
			{
				Close();
			}
		}
	}
}
