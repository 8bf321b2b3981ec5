using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.Win32;
using VisualStudio;
using Xunit;

namespace VSAid.Tests
{
	// One test a job of the add-in, run as the host runs it
	public class JobTests
	{
		[Fact]
		public void LoadRegistersTheCommandsAndToolbarAndDisconnectSavesSettings()
		{
			using (Host host = new Host())
			{
				CommandTable table = host.Dte.CommandTable;
				// Listed in registration order: each command's place in CommandList must equal its
				// button's place on the single VSAid toolbar.
				string[] ids = { "CycleRelatedFiles", "FindFiles", "LocateActiveFile", "CollapseSolutionTree", "Options" };
				Assert.Equal(ids.Length, table.CommandList.Count);
				Assert.Single(table.Bars);
				Assert.Equal("VSAid", table.Bars[0].Name);
				Assert.True(table.Bars[0].Visible);
				for (int i = 0; i < ids.Length; i++)
				{
					Assert.Equal("VSAid2010.Connect." + ids[i], table.CommandList[i].Name);
					Assert.Same(table.CommandList[i], table.Bars[0].Buttons[i]);
				}

				Array custom = new object[] { };
				// Disconnect writes the settings, so the FileFinder key can exist only after this
				// call; the Host constructor cleared the registry first.
				host.Connect.OnDisconnection(Extensibility.ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
				Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"Software\TorvaNor\VSAid 2010\FileFinder"));
			}
		}

		[Fact]
		public void CommandStateFollowsTheActiveDocument()
		{
			using (Host host = new Host())
			{
				// No document is open yet, so the two commands that act on the active document
				// start disabled.
				Assert.False(host.Enabled("CycleRelatedFiles"));
				Assert.False(host.Enabled("LocateActiveFile"));
				Assert.True(host.Enabled("FindFiles"));
				Assert.True(host.Enabled("CollapseSolutionTree"));
				Assert.True(host.Enabled("Options"));
				host.Open("Core/Timer.h");
				Assert.True(host.Enabled("CycleRelatedFiles"));
				Assert.True(host.Enabled("LocateActiveFile"));
			}
		}

		[Fact]
		public void CycleOpensTheNextRelatedFile()
		{
			using (Host host = new Host())
			{
				// The sample set gives Timer.h three siblings, .cpp, .inl and .rc; the assert pins
				// Timer.cpp as the first one cycled to.
				host.Open("Core/Timer.h");
				host.Exec("CycleRelatedFiles");
				Assert.Equal("Core/Timer.cpp", host.Active);
			}
		}

		[Fact]
		public void FindFilesOpensTheFileThatTheFilterRanksFirst()
		{
			using (Host host = new Host())
			{
				// The step is queued before Exec because its timer fires while the command's
				// dialog is up, and Exec disposes the timers once the command returns.
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					Assert.Equal("VSAid: Find Files", form.Text);
					// Six is the count of SampleFiles, so the list starts unfiltered.
					Assert.Equal("6 Items", Host.Status(form));
					Host.Find<TextBox>(form, "filterText_").Text = "Timer.c";
					// The wait lets the form apply the new filter before the status is read.
					Host.Pump(800);
					// Of the six names only Timer.cpp contains Timer.c, so exactly one item
					// remains.
					Assert.Equal("1 Match (6 Items)", Host.Status(form));
					Assert.Equal("Timer.cpp", Host.Find<ListView>(form, "itemList_").Items[0].Text);
					Host.Find<Button>(form, "okButton_").PerformClick();
				});
				host.Exec("FindFiles");
				Assert.Equal("Core/Timer.cpp", host.Active);
				Assert.Equal(Constants.vsViewKindPrimary, host.Dte.Active.View);
			}
		}

		[Fact]
		public void FindFilesItemMenuLocatesAndOpensAsText()
		{
			using (Host host = new Host())
			{
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					ListView list = Host.Find<ListView>(form, "itemList_");
					ListViewItem clock = list.FindItemWithText("Clock.h");
					// The right-click is repeated before each pick so the menu is raised over
					// Clock.h again: first Locate, then the Open as Text toggle.
					Host.RightClick(list, clock);
					Host.ItemMenu(form).Items[0].PerformClick();
					Host.RightClick(list, clock);
					Host.ItemMenu(form).Items[1].PerformClick();
					// Locate closes the form only when CloseOnLocate is set, so it must still be
					// up here.
					Assert.True(form.Visible);
					Host.Find<Button>(form, "okButton_").PerformClick();
				});
				host.Exec("FindFiles");
				// The selection made by Locate and the text view chosen in the menu both outlast
				// the dialog, and DoSaveSettings stored the check as OpenType.Text.
				Assert.Equal("Clock.h", host.Dte.SolutionExplorer.Selected.Name);
				Assert.Equal("Core/Util/Deep/Clock.h", host.Active);
				Assert.Equal(Constants.vsViewKindTextView, host.Dte.Active.View);
				Assert.Equal(FileFinder.Settings.OpenType.Text, Settings.FileFinderSettings.OpenFileType);
			}
		}

		[Fact]
		public void LocateExpandsAndSelectsTheActiveFile()
		{
			using (Host host = new Host())
			{
				host.Open("Core/Util/Deep/Clock.h");
				host.Exec("LocateActiveFile");
				Explorer explorer = host.Dte.SolutionExplorer;
				Assert.True(explorer.Visible);
				Assert.Equal("Clock.h", explorer.Selected.Name);
				string solution = Path.GetFileName(host.Folder);
				// GetItem finds a path only through expanded nodes, so this checks that Locate
				// expanded the solution, Core, Util and Deep on the way to Clock.h.
				Assert.Same(explorer.Selected.AsItem, explorer.AsHierarchy.GetItem(solution + @"\Core\Util\Deep\Clock.h"));
			}
		}

		[Fact]
		public void CollapseCollapsesEveryNodeBelowTheTopLevel()
		{
			using (Host host = new Host())
			{
				// Locate first expands a deep path, so the collapse has nodes to close below the
				// top level.
				host.Open("Core/Util/Deep/Clock.h");
				host.Exec("LocateActiveFile");
				host.Exec("CollapseSolutionTree");
				// Item is 1-based: item 1 of the top holds the solution node.
				UIHierarchyItem solution = host.Dte.SolutionExplorer.AsHierarchy.UIHierarchyItems.Item(1);
				Assert.True(solution.UIHierarchyItems.Expanded);
				foreach (UIHierarchyItem project in solution.UIHierarchyItems)
				{
					Assert.False(project.UIHierarchyItems.Expanded);
				}
				// Folders sort ordinally, App before Core, so item 2 is Core; inside it folders
				// come before files, so its item 1 is Util and Util's item 1 is Deep.
				UIHierarchyItem util = solution.UIHierarchyItems.Item(2).UIHierarchyItems.Item(1);
				Assert.False(util.UIHierarchyItems.Expanded);
				Assert.False(util.UIHierarchyItems.Item(1).UIHierarchyItems.Expanded);
			}
		}

		[Fact]
		public void OptionsEditsTheExtensionsAndOkSavesThem()
		{
			using (Host host = new Host())
			{
				Host.Drive("OptionsForm", delegate(Form form)
				{
					ListBox extensions = Host.Find<ListBox>(form, "extensionListBox");
					// Index 1 of the default list holds hh: it moves up and back down, then is
					// removed, and the added rc lands at the end, as the expected list shows.
					extensions.SelectedIndex = 1;
					Host.Find<Button>(form, "moveExtensionUpButton").PerformClick();
					Assert.Equal("hh", extensions.Items[0]);
					Host.Find<Button>(form, "moveExtensionDownButton").PerformClick();
					Host.Find<Button>(form, "removeExtensionButton").PerformClick();
					// Nested so the input dialog's step is queued before Add opens that dialog.
					Host.Drive("InputTextForm", delegate(Form input)
					{
						Assert.Equal("Add File Extension", input.Text);
						Host.Find<TextBox>(input, "m_textBox").Text = "rc";
						Host.Find<Button>(input, "m_okButton").PerformClick();
					});
					Host.Find<Button>(form, "addExtensionButton").PerformClick();
					Host.Find<CheckBox>(form, "m_cycleUnmatchedFilesCheckBox").Checked = false;
					Host.Find<CheckBox>(form, "m_closeFindFilesAfterLocateCheckBox").Checked = true;
					Host.Find<Button>(form, "okButton").PerformClick();
				});
				host.Exec("Options");
				Assert.Equal(new string[] { "h", "hpp", "hxx", "c", "cc", "cpp", "cxx", "inl", "rc" }, Settings.CycleExtensions);
				Assert.False(Settings.CycleUnmatchedFiles);
				Assert.True(Settings.FileFinderSettings.CloseOnLocate);
				RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\TorvaNor\VSAid 2010");
				// The registry keeps the extensions joined by '|'.
				Assert.Equal("h|hpp|hxx|c|cc|cpp|cxx|inl|rc", key.GetValue("CycleExtensions"));
			}
		}

		[Fact]
		public void LoggingWritesEachStepToTheDaysFile()
		{
			using (Host host = new Host())
			{
				Host.Drive("OptionsForm", delegate(Form form)
				{
					Host.Find<CheckBox>(form, "enableLoggingCheckBox").Checked = true;
					Host.Find<Button>(form, "okButton").PerformClick();
				});
				host.Exec("Options");
				host.Exec("CollapseSolutionTree");
				// The log file is named after the current day, as yyyyMMdd followed by .log.
				string log = Path.Combine(Logger.LoggingFolder, DateTime.Now.ToString("yyyyMMdd") + ".log");
				Assert.Contains("Executing command: VSAid2010.Connect.CollapseSolutionTree", File.ReadAllText(log));

				// View Log Files starts Explorer, here its stand-in in stubs/bin, on the log folder
				string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/bin"));
				// Put first in PATH so it is searched before the system folders.
				Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
				Host.Drive("OptionsForm", delegate(Form form)
				{
					// PerformClick does nothing on a button that cannot be selected, so its tab,
					// index 2, is brought up first.
					Host.Find<TabControl>(form, "optionsTab").SelectedIndex = 2;
					Host.Find<Button>(form, "viewLogFilesButton").PerformClick();
					Host.Find<Button>(form, "cancelButton").PerformClick();
				});
				host.Exec("Options");
			}
		}
	}
}
