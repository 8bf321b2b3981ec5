using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Drawing;

namespace VSAid
{
	/// <summary>
	/// Dialog that lists an IItemFinder's items, filtered and ranked by the typed text; the checked
	/// picks are handed back through SelectedItems.
	/// </summary>
	internal class ItemFinderForm : Form
	{
		Button m_okButton;
		protected ListView m_itemList;
		private TextBox m_filterText;
		private Timer m_updateTimer;
		private System.ComponentModel.IContainer m_components;

		private IItemFinder m_itemFinder;
		private Settings m_settings;
		private StatusStrip m_statusStrip;
		private ToolStripStatusLabel m_statusText;
		private string m_activefilterText = "";
		private ArrayList m_selectedItems;

		// Nested classes

		private class FilterRanker
		{
			// Private data

			List<Ranker> m_rankers = new List<Ranker>();

			// Nested classes

			private class Ranker
			{
				// Private data

				private string m_filterText;
				/// <summary>
				/// Upper-cased once here so each Rank call only upper-cases the candidate text.
				/// </summary>
				private string m_filterTextUppercase;
				private bool m_useWildcard;
				private string[] m_wildcardTokens;

				// Public methods

				public Ranker(string filterText)
				{
					m_filterText = filterText;
					m_filterTextUppercase = filterText.ToUpper();
					m_useWildcard = ( m_filterText.IndexOf( '*' ) >= 0 );
					if ( m_useWildcard )
					{
						// Splitting keeps empty tokens, so "*abc" gives { "", "ABC" } and "*"
						// gives two empty tokens; the array is never empty.
						m_wildcardTokens = m_filterTextUppercase.Split('*');
					}
				}

				/// <summary>
				/// Returns 0 for no match, otherwise a rank where smaller is better: 1 is the best
				/// hit and 4 the weakest.
				/// </summary>
				public uint Rank( string text )
				{
					uint value = 0;

					string textUpper = text.ToUpper();

					if ( m_useWildcard )
					{
						// Need to match
						if ( m_wildcardTokens.Length > 0 )
						{
							// Initial value for search hit
							value = 2;

							// Text must be loaded in order and must start with first token
							int searchIndex = 0;
							// Each token is searched from the end of the previous one, so tokens
							// must appear in order. An empty token matches at the current
							// index, so a leading empty token returns 0 and sets the rank to 1.
							foreach ( string token in m_wildcardTokens )
							{
								// Tokens may not overlap, so "A*A" does not match "A".
								int foundIndex = textUpper.IndexOf( token, searchIndex );
								if ( foundIndex < 0 )
								{
									// Not found => zero rank
									value = 0;
									break;
								}
								else if ( foundIndex == 0 )
								{
									// Found at start of text so boost the rank
									value = 1;
								}
								searchIndex = foundIndex + token.Length;
							}
						}
						else
						{
							// Text is just * so matches everything
							value = 1;
						}
					}
					else
					{
						// Basic matching
						int searchIndex = textUpper.IndexOf( m_filterTextUppercase );
						// For "Foo", the text "Foo" ranks 1, "FOO" ranks 2, "FooBar" ranks 3 and
						// "MyFoo" ranks 4.
						if ( searchIndex == 0 )
						{
							// At start, so matches at pos 0
							if ( textUpper.Length == m_filterTextUppercase.Length )
							{
								// No other text, so assume exact match
								if ( text == m_filterText )
								{
									// A perfect match
									value = 1;
								}
								else
								{
									// Case-insensitive match
									value = 2;
								}
							}
							else
							{
								// Some other text, so matches at pos 1
								value = 3;
							}
						}
						else if ( searchIndex > 0 )
						{
							// Found at some point, so matched somewhere
							value = 4;
						}
					}

					return value;
				}
			}

			// Public methods

			public FilterRanker( string filterText, bool multipleTerms )
			{
				if ( multipleTerms )
				{
					// Split() with no arguments splits on any whitespace and keeps empty entries.
					// A double space gives an empty term, and an empty term matches every text at
					// 0 with rank 2 or 3.
					string[] filterTerms = filterText.Split();
					foreach ( string term in filterTerms )
					{
						m_rankers.Add( new Ranker( term ) );
					}
				}
				else
				{
					m_rankers.Add( new Ranker( filterText ) );
				}
			}

			/// <summary>
			/// Every term must match, and the total is the sum of the per-term ranks. For example,
			/// "a b" against "ab" gives 3 + 4 = 7. Any miss makes the total 0.
			/// </summary>
			public uint Rank( string text )
			{
				uint rank = 0;
				uint result;

				foreach ( Ranker ranker in m_rankers )
				{
					result = ranker.Rank( text );
					if ( result == 0 )
					{
						rank = 0;
						break;
					}
					else
					{
						// Lower totals are better, so items matching more strongly on every term
						// sort first.
						rank += result;
					}
				}

				return rank;
			}
		}

		/// <summary>
		/// Compares the ranks as numbers, so a rank of "2" sorts before "10". Text that is not a
		/// number, such as "N/A", compares as text. Ties fall back to the first column.
		/// </summary>
		private class ItemSorter : IComparer
		{
			// Private data

			private int m_columnIndex;

			// Public functions

			public ItemSorter( int columnIndex )
			{
				m_columnIndex = columnIndex;
			}

			public int Compare( object x, object y )
			{
				ListViewItem first = (ListViewItem)x;
				ListViewItem second = (ListViewItem)y;
				// Sort by our value, and then by the first text item
				uint firstRank, secondRank;
				int result = ( UInt32.TryParse( first.SubItems[m_columnIndex].Text, out firstRank ) && UInt32.TryParse( second.SubItems[m_columnIndex].Text, out secondRank ) ) ?
					firstRank.CompareTo( secondRank ) : String.Compare( first.SubItems[m_columnIndex].Text, second.SubItems[m_columnIndex].Text );
				if ( result == 0 )
				{
					result = String.Compare( first.SubItems[0].Text, second.SubItems[0].Text );
				}
				return result;
			}
		}

		public class Settings
		{
			// Public data

			public string	FilterText = "";
			public bool		MultipleFilterTerms = false;
			public bool		PreserveSizes = true;
			public Point?	WindowPosition = null;
			public Size?	WindowSize = null;

			// Public properties

			public ArrayList ColumnWidths { get { return m_columnWidths; } }

			// Private data

			private const string m_multipleFilterTermsValue	= "MultipleFilterTerms";
			private const string m_saveWindowSizesValue		= "PreserveSizes";
			private const string m_windowSizeValue			= "WindowSize";
			private const string m_windowPositionValue		= "WindowPosition";
			private const string m_columnWidthsValue		= "ColumnWidths";

			private ArrayList m_columnWidths = new ArrayList();

			// Public methods

			public bool HasSavedSizes
			{
				get
				{
					// True when any one of the three parts is saved, so the other parts may still
					// be null.
					return ColumnWidths.Count > 0 || WindowPosition.HasValue || WindowSize.HasValue;
				}
			}

			public void ResetSizes()
			{
				m_columnWidths.Clear();
				WindowPosition = null;
				WindowSize = null;
			}

			public bool HasValidLocation
			{
				get
				{
					bool hasValidLocation = false;
					if ( WindowPosition.HasValue && WindowSize.HasValue )
					{
						System.Drawing.Rectangle r = new System.Drawing.Rectangle( (Point)WindowPosition, (Size)WindowSize );
						foreach ( Screen screen in Screen.AllScreens )
						{
							if ( screen.WorkingArea.IntersectsWith( r ) )
							{
								hasValidLocation = true;
								break;
							}
						}
					}

					return hasValidLocation;
				}
			}

			public void Load( RegistryKey key )
			{
				MultipleFilterTerms = false;
				PreserveSizes = true;
				// Defaults are restored first, so values that are missing or fail to parse leave
				// the defaults in place.
				ResetSizes();

				try
				{
					Object value;
					value = key.GetValue( m_multipleFilterTermsValue );
					if ( value is int )
					{
						MultipleFilterTerms = ((int)value) == 1;
					}

					value = key.GetValue( m_saveWindowSizesValue );
					if ( value is int )
					{
						PreserveSizes = ((int)value) == 1;
					}

					string stringValue = key.GetValue( m_windowPositionValue ) as string;
					if ( stringValue != null )
					{
						try
						{
							PointConverter converter = new PointConverter();
							WindowPosition = (Point?)converter.ConvertFromString( stringValue );
						}
						catch ( Exception )
						{
							// Failed, so do nothing
						}
					}

					stringValue = key.GetValue( m_windowSizeValue ) as string;
					if ( stringValue != null )
					{
						try
						{
							SizeConverter converter = new SizeConverter();
							WindowSize = (Size?)converter.ConvertFromString( stringValue );
						}
						catch ( Exception )
						{
							// Failed, so do nothing
						}
					}

					stringValue = key.GetValue( m_columnWidthsValue ) as string;
					if ( stringValue != null )
					{
						foreach ( string stringWidth in stringValue.Split(',') )
						{
							// A bad width throws and jumps to the outer catch. That skips doLoad
							// and can leave a partial list of widths.
							m_columnWidths.Add( Convert.ToInt32( stringWidth ) );
						}
					}

					doLoad( key );
				}
				catch ( Exception )
				{
					// Fail, so do nothing
				}
			}

			public void Save( RegistryKey key )
			{
				try
				{
					// Save boolean values
					key.SetValue( m_multipleFilterTermsValue, ( MultipleFilterTerms ? 1 : 0 ) );
					key.SetValue( m_saveWindowSizesValue, ( PreserveSizes ? 1 : 0 ) );

					// Save position as string, or delete old value
					if ( WindowPosition.HasValue )
					{
						PointConverter converter = new PointConverter();
						key.SetValue( m_windowPositionValue, converter.ConvertToString( WindowPosition ) );
					}
					else
					{
						try
						{
							// DeleteValue throws ArgumentException when the value is absent. That
							// is expected here because nothing was saved.
							key.DeleteValue( m_windowPositionValue );
						}
						catch ( ArgumentException )
						{
							// Deleted so nothing to save
						}
					}

					// Save size as string, or delete old value
					if ( WindowSize.HasValue )
					{
						SizeConverter converter = new SizeConverter();
						key.SetValue( m_windowSizeValue, converter.ConvertToString( WindowSize ) );
					}
					else
					{
						try
						{
							key.DeleteValue( m_windowSizeValue );
						}
						catch ( ArgumentException )
						{
							// Deleted so nothing to save
						}
					}

					// Save columns widths as string, or delete old value
					if ( m_columnWidths.Count > 0 )
					{
						ArrayList stringValues = new ArrayList();
						foreach ( int width in m_columnWidths )
						{
							stringValues.Add( width.ToString() );
						}
						string value = String.Join( ",", (string[])stringValues.ToArray( typeof( string ) ) );
						key.SetValue( m_columnWidthsValue, value );
					}
					else
					{
						try
						{
							key.DeleteValue( m_columnWidthsValue );
						}
						catch ( ArgumentException )
						{
							// Deleted so nothing to save
						}
					}

					// Derived settings are saved last, and any exception above skips them.
					doSave( key );
				}
				catch (Exception ex)
				{
					// All save errors are logged, but ultimately ignored
					Logger.WriteException( ex );
				}
			}

			protected virtual void doLoad( RegistryKey key )
			{
				// Do nothing by default
			}

			protected virtual void doSave( RegistryKey key )
			{
				// Do nothing by default
			}
		}

		// Construction/destruction

		// Builder default needed for internal class derivations
		public ItemFinderForm()
		{
			this.InitializeComponent();
		}

		public ItemFinderForm( IItemFinder itemFinder, Settings settings )
		{
			Logger.WriteLine( "Creating item finder form..." );

			this.InitializeComponent();

			m_itemFinder = itemFinder;
			m_settings = settings;
			m_activefilterText = settings.FilterText;
			m_filterText.Text = m_activefilterText;

			foreach( string columnName in itemFinder.Columns )
			{
				m_itemList.Columns.Add( columnName, -1, HorizontalAlignment.Left );
			}
			m_itemList.Columns.Add( "Match", -1, HorizontalAlignment.Left );
		
			// Items are sorted on the last column, which is the "Match" rank added just above.
			m_itemList.ListViewItemSorter = new ItemSorter( m_itemList.Columns.Count - 1 );

			// The list is filled once here, before the timer starts, so the dialog opens already
			// populated.
			UpdateList();

			m_updateTimer.Enabled = true;
		}

		public ArrayList SelectedItems
		{
			get { return m_selectedItems; }
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( m_components != null ) )
			{
				m_components.Dispose();
			}
			base.Dispose( disposing );
		}

		protected static void ShowAndProcess( ItemFinderForm form )
		{
			form.Text = "VSAid: " + form.Text;
			form.ShowDialog();

			// SelectedItems is only set when OK or a double-click prepared a selection. Escape or
			// closing the window leaves it null, so nothing is processed.
			if ( form.SelectedItems != null )
			{
				form.m_itemFinder.ProcessItems( form.SelectedItems );
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad( e );

			if ( !DesignMode )
			{
				// Restore sizes
				if ( m_settings.PreserveSizes )
				{
					Logger.WriteLine( "Restoring dialog sizes..." );

					// Restore columns
					int columnsCount = m_itemList.Columns.Count;
					// Saved widths apply only when the column count matches, because the finder's
					// columns can change between runs.
					if ( m_settings.ColumnWidths.Count == columnsCount )
					{
						for ( int i = 0 ; i < columnsCount ; i++ )
						{
							if ( Logger.Active )
							{
								Logger.WriteLine( String.Format( "Column {0}: {1}", i, (int)m_settings.ColumnWidths[i] ) );
							}
							m_itemList.Columns[i].Width = (int)m_settings.ColumnWidths[i];
						}
					}

					// Restore location
					if ( m_settings.HasValidLocation )
					{
						Logger.WriteLine( String.Format( "Position: {0}, {1}", m_settings.WindowPosition.Value.X, m_settings.WindowPosition.Value.Y ) );
						// StartPosition must be Manual, or the CenterParent setting overrides the
						// saved Location.
						StartPosition = FormStartPosition.Manual;
						Location = (System.Drawing.Point)m_settings.WindowPosition;
					}
					else if ( m_settings.WindowPosition.HasValue )
					{
						Logger.WriteLine( String.Format( "Ignoring invalid position: {0}, {1}", m_settings.WindowPosition.Value.X, m_settings.WindowPosition.Value.Y ) );
					}

					// Restore size
					if ( m_settings.WindowSize.HasValue )
					{
						Logger.WriteLine( String.Format( "Size: {0}, {1}", m_settings.WindowSize.Value.Width, m_settings.WindowSize.Value.Height ) );
						Size = (System.Drawing.Size)m_settings.WindowSize;
					}
				}
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			// Stop the update timer
			m_updateTimer.Enabled = false;
		
			// Save our sizes
			SaveSettings();

			base.OnClosed( e );
		}

		/// <summary>
		/// Rebuilds the whole list from m_activefilterText. It is driven by the timer rather than
		/// by each key press.
		/// </summary>
		private void UpdateList()
		{
			Logger.WriteLine( "Updating file list for filter: " + m_activefilterText );

			ArrayList newItems = new ArrayList();

			// Create the ranker, if we have a filter
			bool filtered = ( m_activefilterText.Length > 0 );
			FilterRanker ranker = ( filtered ? new FilterRanker( m_activefilterText, m_settings.MultipleFilterTerms ) : null );

			foreach ( IItemFinderItem item in m_itemFinder.Items )
			{
				string[] values = item.GetData();

				// Most of the validation is done here
				string matchedValue = null;

				if ( filtered )
				{
					// Always use the first item - could generalise this if really necessary
					uint ranking = ranker.Rank( values[ 0 ] );
					if ( ranking > 0 )
					{
						matchedValue = ranking.ToString();
					}
				}
				else
				{
					// Items with no filter still get a Match value, so the sorter's column index
					// always exists.
					matchedValue = "N/A";
				}

				if ( matchedValue != null )
				{
					// No filter text or it matches, so add it
					ListViewItem listItem = new ListViewItem( item.GetData() );
					listItem.SubItems.Add( matchedValue );
					listItem.Tag = item;
					newItems.Add( listItem );
				}
			}

			Logger.WriteLine( "Results: " + newItems.Count );

			// First block redraw whilst we clear all items
			m_itemList.BeginUpdate();
			
			// Clear the list
			m_itemList.Items.Clear();

			// Add the items as a block
			if ( newItems.Count > 0 )
			{
				m_itemList.Items.AddRange( (ListViewItem[])newItems.ToArray( typeof( ListViewItem ) ) );
			}

			m_itemList.EndUpdate();

			// Update the status with the relevant item count
			if ( filtered )
			{
				string count = ( m_itemList.Items.Count == 1 ? "1 Match" : String.Format( "{0:n0} Matches", m_itemList.Items.Count ) );
				string total = ( m_itemFinder.Items.Count == 1 ? "1 Item" : String.Format( "{0:n0} Items", m_itemFinder.Items.Count ) );
				m_statusText.Text = String.Format( "{0} ({1})", count, total );
			}
			else
			{
				m_statusText.Text = ( m_itemList.Items.Count == 1 ? "1 Item" : String.Format( "{0:n0} Items", m_itemList.Items.Count ) );
			}

			// Done!
			Logger.WriteLine( "Update complete" );
		}

		private void PrepareSelectedItems()
		{
			// The fallbacks run in order: checked items, then selected items, then the focused
			// item, then the first row. So OK always picks something when the list is not empty.
			if ( m_itemList.Items.Count > 0 )
			{
				// Check for nothing selected
				if ( m_itemList.CheckedItems.Count == 0 )
				{
					if ( m_itemList.SelectedItems.Count > 0 )
					{
						// Check all the selected items so the code below will process them
						foreach ( ListViewItem item in m_itemList.SelectedItems )
							item.Checked = true;
					}
					else
					{
						if ( m_itemList.FocusedItem == null )
						{
							// Nothing focused, so check the first item
							m_itemList.Items[0].Checked = true;
						}
						else
						{
							// Check the focused item
							m_itemList.FocusedItem.Checked = true;
						}
					}
				}

				if ( m_itemList.CheckedItems.Count > 0 )
				{
					// OK, we're in business. Go through the checked items and store them
					m_selectedItems = new ArrayList();
					foreach ( ListViewItem item in m_itemList.CheckedItems )
					{
						m_selectedItems.Add( item.Tag );
					}
				}
			}
		}


		// Settings

		private void SaveSettings()
		{
			// Store filter text - we don't save this as an option when the dialog closes, because the timers
			// might not have been absolutely synchronous
			m_settings.FilterText = m_activefilterText;

			// Store column widths
			m_settings.ColumnWidths.Clear();
			foreach ( ColumnHeader column in m_itemList.Columns )
			{
				m_settings.ColumnWidths.Add( column.Width );
			}

			// Store window location and size
			m_settings.WindowPosition = Location;
			m_settings.WindowSize = Size;

			// Save the settings this window controls
			DoSaveSettings();
		}

		protected virtual void DoSaveSettings()
		{
			// Do nothing by default
		}

		protected Settings CurrentSettings
		{
			get { return m_settings; }
		}


		// Overridable item context menu

		protected virtual ContextMenuStrip ItemContextMenu
		{
			get { return null; }
		}


		// Item context

		protected IItemFinderItem ContextItem
		{
			get
			{
				IItemFinderItem item = null;
				if ( m_itemList.SelectedItems.Count == 1 )
				{
					item = m_itemList.SelectedItems[0].Tag as IItemFinderItem;
				}
				return item;
			}
		}

		// Item list for notification

		protected ListView ItemList
		{
			get { return m_itemList; }
		}


		// Event handlers

		private void OnUpdateTimer( object sender, EventArgs e )
		{
			// The timer polls every 500 ms, so typing is batched and the list rebuilds at most
			// twice a second.
			if ( m_activefilterText != m_filterText.Text )
			{
				m_activefilterText = m_filterText.Text;
				UpdateList();
			}
		}

		private void OnOk(object sender, EventArgs e)
		{
			PrepareSelectedItems();
		}

		private void OnDoubleClickItemList(object sender, EventArgs e)
		{
			PrepareSelectedItems();
			Close();
		}

		private void OnKeyDown( object sender, KeyEventArgs e )
		{
			if ( e.KeyData == Keys.Escape )
			{
				// Form KeyPreview is on, so Escape closes the dialog from any control.
				Close();
				e.Handled = true;
			}
		}

		private void OnFilterTextKeyDown(object sender, KeyEventArgs e)
		{
			if ( ( e.KeyData == Keys.Up ) || ( e.KeyData == Keys.Down ) )
			{
				// If we have items, process this key
				int itemsCount = m_itemList.Items.Count;
				if ( itemsCount > 0 )
				{
					// Set the focus onto the item list, so that we can move around the items using the arrow keys
					m_itemList.Focus();

					if ( m_itemList.SelectedItems.Count == 0 )
					{
						// With nothing selected, Down selects the first item and Up selects the
						// last.
						int index = ( e.KeyData == Keys.Down ? 0 : itemsCount - 1 );
						m_itemList.Items[index].Selected = true;
						m_itemList.Items[index].Focused = true;
						m_itemList.Items[index].EnsureVisible();
					}
					else
					{
						string sendKey = ( e.KeyData == Keys.Down ? "{DOWN}" : "{UP}" );
						// Once a selection exists, the arrow key is forwarded to the list, which
						// now has focus, so the list's own navigation moves the selection.
						System.Windows.Forms.SendKeys.Send( sendKey );
					}
				}
			}
		}

		private void OnItemListMouseUp( object sender, MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Right )
			{
				ContextMenuStrip itemContextMenu = ItemContextMenu;
				if ( itemContextMenu != null )
				{
					// Check we're over an item if we've got a context menu
					ListViewItem item = m_itemList.HitTest( e.X, e.Y ).Item;
					if ( item != null )
					{
						Logger.WriteLine( "Show context menu for " + item.Name );
						// The selection is cleared first, so ContextItem sees exactly the
						// right-clicked item.
						m_itemList.SelectedItems.Clear();
						item.Selected = true;
						itemContextMenu.Show( m_itemList, e.X, e.Y );
					}
				}
			}
		}

		private void InitializeComponent()
		{
			m_components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager( typeof( ItemFinderForm ) );
			this.m_okButton = new Button();
			this.m_filterText = new FilterTextBox();
			this.m_itemList = new ListView();
			this.m_updateTimer = new Timer( m_components );
			this.m_statusStrip = new StatusStrip();
			this.m_statusText = new ToolStripStatusLabel();
			this.m_statusStrip.SuspendLayout();
			this.SuspendLayout();

			// 
			// okButton_
			//
			this.m_okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.m_okButton.DialogResult = DialogResult.OK;
			this.m_okButton.Location = new System.Drawing.Point(440, 4);
			this.m_okButton.Name = "okButton_";
			this.m_okButton.Size = new System.Drawing.Size(48, 20);
			this.m_okButton.TabIndex = 2;
			this.m_okButton.Text = "OK";
			this.m_okButton.Click += new EventHandler(this.OnOk);
			this.m_okButton.KeyDown += new KeyEventHandler(this.OnKeyDown);

			//
			// filterText_
			//
			this.m_filterText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.m_filterText.Location = new System.Drawing.Point(4, 4);
			this.m_filterText.Name = "filterText_";
			this.m_filterText.Size = new System.Drawing.Size(432, 20);
			this.m_filterText.TabIndex = 1;
			this.m_filterText.KeyDown += new KeyEventHandler(this.OnFilterTextKeyDown);

			//
			// itemList_
			//
			this.m_itemList.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.m_itemList.CheckBoxes = true;
			this.m_itemList.FullRowSelect = true;
			this.m_itemList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.m_itemList.HideSelection = false;
			this.m_itemList.Location = new System.Drawing.Point(0, 28);
			this.m_itemList.Margin = new Padding( 0, 3, 0, 0 );
			this.m_itemList.Name = "itemList_";
			this.m_itemList.Size = new System.Drawing.Size(492, 316);
			this.m_itemList.TabIndex = 4;
			this.m_itemList.UseCompatibleStateImageBehavior = false;
			this.m_itemList.View = View.Details;
			this.m_itemList.DoubleClick += new EventHandler(this.OnDoubleClickItemList);
			this.m_itemList.MouseUp += new MouseEventHandler(this.OnItemListMouseUp);

			//
			// updateTimer_
			//
			this.m_updateTimer.Interval = 500;
			this.m_updateTimer.Tick += new EventHandler(this.OnUpdateTimer);

			//
			// statusStrip1
			//
			this.m_statusStrip.Items.AddRange(new ToolStripItem[] {
			this.m_statusText});
			this.m_statusStrip.Location = new System.Drawing.Point(0, 344);
			this.m_statusStrip.Name = "m_statusStrip";
			this.m_statusStrip.Size = new System.Drawing.Size(492, 22);
			this.m_statusStrip.TabIndex = 3;
			this.m_statusStrip.Text = "statusStrip1";

			//
			// m_statusText
			//
			this.m_statusText.Name = "m_statusText";
			this.m_statusText.Size = new System.Drawing.Size(43, 17);
			this.m_statusText.Text = "0 Items";

			//
			// ItemFinderForm
			//
			this.AcceptButton = this.m_okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(492, 366);
			this.Controls.Add( this.m_statusStrip );
			this.Controls.Add( this.m_itemList );
			this.Controls.Add( this.m_filterText );
			this.Controls.Add( this.m_okButton );
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(500, 400);
			this.Name = "ItemFinderForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.KeyDown += new KeyEventHandler(this.OnKeyDown);
			this.m_statusStrip.ResumeLayout( false );
			this.m_statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
