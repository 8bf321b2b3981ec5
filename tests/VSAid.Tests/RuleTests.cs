/*
 * Drives the add-in's commands through a Host fixture and checks the results: the active document,
 * the Solution Explorer selection, the log file or the static Settings. Each test opens a Host in
 * a using block and changes Settings directly, since those values are shared static state. It then
 * runs a command with Exec. For commands that show a dialog, Host.Drive is called first with the
 * form's class name and a callback that works the form. That callback ends by closing the form
 * with Escape, OK or Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using Extensibility;
using Microsoft.Win32;
using VisualStudio;
using Xunit;

namespace VSAid.Tests
{
	// The rules, branches and error paths that the jobs rest on
	public class RuleTests
	{
		// Connect

		[Fact]
		public void ConnectMakesTheCommandsOnceAndAgainWhenOneIsMissing()
		{
			// The parameterless Host gives the files the tests name, such as Core/Timer.h,
			// Core/Timer.inl, Core/Timer.rc, Core/Main.cpp and Core/Util/Deep/Clock.h.
			using (Host host = new Host())
			{
				CommandTable table = host.Dte.CommandTable;
				// The first startup connection makes five commands and a single toolbar with one
				// button for each.
				Connect(host, ext_ConnectMode.ext_cm_Startup);
				Assert.Equal(5, table.CommandList.Count);
				Assert.Single(table.Bars);
				Assert.Equal(5, table.Bars[0].Buttons.Count);

				// Deleting the second command also takes its button off the bar, which is why the
				// count falls from 5 to 4.
				table.CommandList[1].AsCommand.Delete();
				Assert.Equal(4, table.Bars[0].Buttons.Count);
				// Connecting again at startup and then at UI setup must bring back only the
				// missing command. No second bar may appear, and the buttons must match the
				// commands in order.
				Connect(host, ext_ConnectMode.ext_cm_Startup);
				Connect(host, ext_ConnectMode.ext_cm_UISetup);
				Assert.Single(table.Bars);
				Assert.Equal(table.CommandList, table.Bars[0].Buttons);
				Assert.Equal("VSAid2010.Connect.FindFiles", table.CommandList[1].Name);
			}
		}

		private static void Connect(Host host, ext_ConnectMode mode)
		{
			// OnConnection takes its custom array by ref, so an empty local array is needed to
			// pass.
			Array custom = new object[] { };
			new Connect().OnConnection(host.Dte.Proxy, mode, Host.MakeAddIn(), ref custom);
		}

		// Cycle Related Files

		[Fact]
		public void CycleWrapsRoundTheExtensionList()
		{
			using (Host host = new Host())
			{
				// Moving from .inl to .h passes the end of the extension list and starts again
				// from its beginning.
				host.Open("Core/Timer.inl");
				host.Exec("CycleRelatedFiles");
				Assert.Equal("Core/Timer.h", host.Active);
			}
		}

		[Fact]
		public void CycleUsesTheLongestMatchingExtension()
		{
			using (Host host = new Host("Ui/Form.ui.h", "Ui/Form.cpp", "Ui/Form.ui.cpp"))
			{
				// Form.ui.h matches both "h" and "ui.h". The longer "ui.h" wins, so the base is
				// Form and the next extension wraps to cpp, giving Form.cpp. Matching "h" would
				// have given the base Form.ui and the file Form.ui.cpp instead.
				Settings.CycleExtensions = new string[] { "cpp", "h", "ui.h" };
				host.Open("Ui/Form.ui.h");
				host.Exec("CycleRelatedFiles");
				Assert.Equal("Ui/Form.cpp", host.Active);
			}
		}

		[Fact]
		public void CycleTakesAnUnmatchedFileOnlyWhenTheOptionIsOn()
		{
			using (Host host = new Host())
			{
				// The .rc extension is not in the list, so the file only moves to Timer.h while
				// CycleUnmatchedFiles keeps its starting value of on.
				host.Open("Core/Timer.rc");
				host.Exec("CycleRelatedFiles");
				Assert.Equal("Core/Timer.h", host.Active);

				Settings.CycleUnmatchedFiles = false;
				host.Open("Core/Timer.rc");
				host.Exec("CycleRelatedFiles");
				Assert.Equal("Core/Timer.rc", host.Active);
			}
		}

		// Find Files

		[Fact]
		public void FilterRanksExactCasePrefixContainsWildcardsAndTerms()
		{
			using (Host host = new Host("App/main.cpp", "Core/MAIN.CPP", "Core/main.cpp.bak", "Core/Xmain.cpp", "Core/other.h"))
			{
				// Ranks shown: exact case 1, other case 2, name starting with the filter 3, filter
				// found inside the name 4. The file other.h matches nothing and is left out.
				Assert.Equal(new string[] { "MAIN.CPP 2", "Xmain.cpp 4", "main.cpp 1", "main.cpp.bak 3" }, Rows(host, "main.cpp", false));
				// With a wildcard, every name matching from its start ranks 1 whatever its case,
				// while Xmain.cpp, which matches only inside, ranks 2.
				Assert.Equal(new string[] { "MAIN.CPP 1", "Xmain.cpp 2", "main.cpp 1", "main.cpp.bak 1" }, Rows(host, "m*.cpp", false));
				Assert.Equal(new string[] { "other.h 1" }, Rows(host, "*h", false));
				// Only main.cpp.bak has an "a" after another "a", and since its match does not
				// start at the first character it ranks 2.
				Assert.Equal(new string[] { "main.cpp.bak 2" }, Rows(host, "a*a", false));
				// With multiple terms on, "main cpp" is split into two terms that four files
				// satisfy. With it off, the whole text, space included, matches no name.
				Assert.Equal(4, Rows(host, "main cpp", true).Count);
				Assert.Empty(Rows(host, "main cpp", false));
			}
		}

		// The file names and Match ranks that the dialog lists for a filter
		private static List<string> Rows(Host host, string filter, bool multipleTerms)
		{
			// The filter and multi-term flag go into the shared settings before the form is built,
			// and the list is read without showing the form.
			Settings.FileFinderSettings.FilterText = filter;
			Settings.FileFinderSettings.MultipleFilterTerms = multipleTerms;
			List<string> rows = new List<string>();
			using (FileFinderForm form = new FileFinderForm(new FileFinder(new DTEProxy(host.Dte.Proxy)), Settings.FileFinderSettings))
			{
				foreach (ListViewItem item in Host.Find<ListView>(form, "itemList_").Items)
				{
					// Sub-item 3 is the Match rank column.
					rows.Add(item.Text + " " + item.SubItems[3].Text);
				}
			}
			// Sorting ordinally makes the expected arrays independent of list order, and puts
			// upper-case names first.
			rows.Sort(StringComparer.Ordinal);
			return rows;
		}

		[Fact]
		public void MatchesSortByTheirRankAsANumber()
		{
			using (Host host = new Host("Core/ax", "Core/x"))
			{
				// Three equal terms suggest that the ranks add up: 1+1+1 = 3 for x and 4+4+4 = 12
				// for ax. Sorting by number puts 3 first, where a text sort would put "12" first.
				Settings.FileFinderSettings.FilterText = "x x x";
				Settings.FileFinderSettings.MultipleFilterTerms = true;
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					ListView list = Host.Find<ListView>(form, "itemList_");
					Assert.Equal("x 3", list.Items[0].Text + " " + list.Items[0].SubItems[3].Text);
					Assert.Equal("ax 12", list.Items[1].Text + " " + list.Items[1].SubItems[3].Text);
					Host.Key(form, Keys.Escape);
				});
				host.Exec("FindFiles");
			}
		}

		[Fact]
		public void OkPicksTheCheckedThenSelectedThenFocusedThenFirstFile()
		{
			using (Host host = new Host())
			{
				// Listed by name: Clock.h, Main.cpp, Timer.cpp, Timer.h, Timer.inl, Timer.rc
				Assert.Equal("Core/Timer.cpp", Pick(host, delegate(ListView list) { list.Items[2].Checked = true; list.Items[3].Selected = true; }));
				Assert.Equal("Core/Timer.h", Pick(host, delegate(ListView list) { list.Items[3].Selected = true; }));
				Assert.Equal("Core/Timer.inl", Pick(host, delegate(ListView list) { list.Items[4].Focused = true; }));
				// With no focus and no selection, the first row by name, Clock.h, is opened.
				Assert.Equal("Core/Util/Deep/Clock.h", Pick(host, delegate(ListView list) { list.FocusedItem = null; }));
			}
		}

		private static string Pick(Host host, Action<ListView> choose)
		{
			Host.Drive("FileFinderForm", delegate(Form form)
			{
				ListView list = Host.Find<ListView>(form, "itemList_");
				// Clearing the selection first keeps any row the form selected on opening from
				// taking part in the choice.
				list.SelectedItems.Clear();
				choose(list);
				Host.Find<Button>(form, "okButton_").PerformClick();
			});
			host.Exec("FindFiles");
			return host.Active;
		}

		[Fact]
		public void ArrowsMoveIntoTheListAndEscapeOpensNothing()
		{
			using (Host host = new Host())
			{
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					TextBox filter = Host.Find<TextBox>(form, "filterText_");
					ListView list = Host.Find<ListView>(form, "itemList_");
					// Down from the filter box selects the first row, and Up wraps to the last of
					// the six rows, index 5.
					Host.Key(filter, Keys.Down);
					Assert.True(list.Items[0].Selected);
					list.SelectedItems.Clear();
					Host.Key(filter, Keys.Up);
					Assert.True(list.Items[5].Selected);
					Host.MustClose("FileFinderForm");
					Host.Key(form, Keys.Escape);
				});
				host.Exec("FindFiles");
				// Closing with Escape must leave no document open.
				Assert.Empty(host.Dte.Documents);
			}
		}

		[Fact]
		public void LocateFromTheItemMenuClosesTheDialogWhenCloseOnLocateIsOn()
		{
			using (Host host = new Host())
			{
				Settings.FileFinderSettings.CloseOnLocate = true;
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					ListView list = Host.Find<ListView>(form, "itemList_");
					// Right-clicking Timer.inl opens its item menu, and the first entry locates
					// the file in Solution Explorer.
					Host.RightClick(list, list.FindItemWithText("Timer.inl"));
					Host.MustClose("FileFinderForm");
					Host.ItemMenu(form).Items[0].PerformClick();
				});
				host.Exec("FindFiles");
				Assert.Equal("Timer.inl", host.Dte.SolutionExplorer.Selected.Name);
				// Locating selects the item without opening it, and CloseOnLocate must shut the
				// dialog.
				Assert.Empty(host.Dte.Documents);
			}
		}

		[Fact]
		public void FilterPlaceAndSizeAreRestoredOnlyWhenRememberIsOn()
		{
			using (Host host = new Host())
			{
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					Host.Find<TextBox>(form, "filterText_").Text = "tim";
					form.Location = new Point(30, 40);
					form.Size = new Size(640, 480);
					Host.Pump(700);
					Host.Key(form, Keys.Escape);
				});
				host.Exec("FindFiles");
				// The second opening must show the previous filter text, place and size.
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					Assert.Equal("tim", Host.Find<TextBox>(form, "filterText_").Text);
					Assert.Equal(new Point(30, 40), form.Location);
					Assert.Equal(new Size(640, 480), form.Size);
					Host.Key(form, Keys.Escape);
				});
				host.Exec("FindFiles");
				// A saved size without a place still opens the dialog at that size
				Settings.FileFinderSettings.WindowPosition = null;
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					Assert.Equal(new Size(640, 480), form.Size);
					Host.Key(form, Keys.Escape);
				});
				host.Exec("FindFiles");
				// Closing the dialog stores its place again.
				Assert.NotNull(Settings.FileFinderSettings.WindowPosition);
				// With PreserveSizes off, the saved 640 by 480 size is not applied.
				Settings.FileFinderSettings.PreserveSizes = false;
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					Assert.NotEqual(new Size(640, 480), form.Size);
					Host.Key(form, Keys.Escape);
				});
				host.Exec("FindFiles");
			}
		}

		// Locate Active File

		[Fact]
		public void LocatingADocumentOutsideTheSolutionIsLoggedNotThrown()
		{
			using (Host host = new Host())
			{
				Settings.LoggingEnabled = true;
				// The log is named after the local date in yyyyMMdd form. Its length is taken
				// beforehand so only text written by this test is searched.
				string log = Path.Combine(Logger.LoggingFolder, DateTime.Now.ToString("yyyyMMdd") + ".log");
				long logged = new FileInfo(log).Length;
				// Outside.h goes in the parent of the solution folder, so the solution holds no
				// item for it.
				string outside = Path.Combine(Path.GetDirectoryName(host.Folder), "Outside.h");
				File.WriteAllText(outside, "");
				host.Dte.ItemOperations.OpenFile(outside, Constants.vsViewKindPrimary);
				host.Exec("LocateActiveFile");
				// No item is selected, and an "Error: " line in the log stands in for a thrown
				// exception.
				Assert.Null(host.Dte.SolutionExplorer.Selected);
				Assert.Contains("Error: ", File.ReadAllText(log).Substring((int)logged));
			}
		}

		[Fact]
		public void LocateExpandsAPathPartThatHasTheFilesName()
		{
			// The file Timer lies in a folder also called Timer, and the selection must reach the
			// file item, not stop at the folder.
			using (Host host = new Host("Timer/Timer"))
			{
				host.Open("Timer/Timer");
				host.Exec("LocateActiveFile");
				Explorer explorer = host.Dte.SolutionExplorer;
				Assert.Same(explorer.Selected.AsItem, explorer.AsHierarchy.GetItem(Path.GetFileName(host.Folder) + @"\Timer\Timer"));
			}
		}

		// Logging

		[Fact]
		public void LogLinesCarryThe24HourTime()
		{
			using (Host host = new Host())
			{
				// A zone where it is now 14 o'clock
				string zone = Environment.GetEnvironmentVariable("TZ");
				// Etc/GMT names carry the opposite sign: at 09 UTC the offset is 5, giving
				// Etc/GMT-5, five hours ahead, which is 14:00. At 20 UTC it is -6, giving
				// Etc/GMT+6.
				int offset = 14 - DateTime.UtcNow.Hour;
				Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
				// ClearCachedData drops the cached local zone so that DateTime.Now uses the new
				// TZ; the finally block restores both.
				TimeZoneInfo.ClearCachedData();
				try
				{
					Settings.LoggingEnabled = true;
					Logger.WriteLine("Afternoon");
					string log = Path.Combine(Logger.LoggingFolder, DateTime.Now.ToString("yyyyMMdd") + ".log");
					string[] lines = File.ReadAllLines(log);
					// A line starting with "[14:" shows the hour is written in 24-hour form.
					Assert.Equal("[14:", lines[lines.Length - 1].Substring(0, 4));
				}
				finally
				{
					Environment.SetEnvironmentVariable("TZ", zone);
					TimeZoneInfo.ClearCachedData();
				}
			}
		}

		// Options

		[Fact]
		public void RemoveSelectsTheNextExtension()
		{
			using (Host host = new Host())
			{
				Settings.CycleExtensions = new string[] { "h", "cpp" };
				Host.Drive("OptionsForm", delegate(Form form)
				{
					ListBox extensions = Host.Find<ListBox>(form, "extensionListBox");
					// Removing the second of two extensions leaves index 0 selected. Remove stays
					// enabled, and Move Up is disabled because the item is first.
					extensions.SelectedIndex = 1;
					Host.Find<Button>(form, "removeExtensionButton").PerformClick();
					Assert.Equal(0, extensions.SelectedIndex);
					Assert.True(Host.Find<Button>(form, "removeExtensionButton").Enabled);
					Assert.False(Host.Find<Button>(form, "moveExtensionUpButton").Enabled);
					Host.Find<Button>(form, "cancelButton").PerformClick();
				});
				host.Exec("Options");
			}
		}

		[Fact]
		public void OptionsCancelKeepsTheSettings()
		{
			using (Host host = new Host())
			{
				Host.Drive("OptionsForm", delegate(Form form)
				{
					// Every change here is dropped by Cancel, so the defaults remain and no
					// registry key is created.
					Host.Find<Button>(form, "clearExtensionsButton").PerformClick();
					Host.Find<CheckBox>(form, "m_cycleUnmatchedFilesCheckBox").Checked = false;
					Host.Find<CheckBox>(form, "m_multipleFilterTermsCheckBox").Checked = true;
					Host.Find<Button>(form, "cancelButton").PerformClick();
				});
				host.Exec("Options");
				Assert.True(Settings.UsingDefaultCycleExtensions);
				Assert.True(Settings.CycleUnmatchedFiles);
				Assert.False(Settings.FileFinderSettings.MultipleFilterTerms);
				Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\TorvaNor\VSAid 2010"));
			}
		}

		[Fact]
		public void OptionsRefuseAFilteredCharacterAndAskBeforeAnEmptyList()
		{
			using (Host host = new Host())
			{
				Settings.CycleExtensions = new string[] { "h" };
				Host.Drive("OptionsForm", delegate(Form form)
				{
					Host.Drive("InputTextForm", delegate(Form input)
					{
						// "r*" holds a character the input box refuses. The message box shown is
						// closed, and the input form must stay open until Cancel.
						Host.Find<TextBox>(input, "m_textBox").Text = "r*";
						Host.Drive("MessageBoxForm", delegate(Form message) { message.Close(); });
						Host.Find<Button>(input, "m_okButton").PerformClick();
						Assert.True(input.Visible);
						Host.Find<Button>(input, "m_cancelButton").PerformClick();
					});
					// Add opens the input form driven above, and after Cancel the list still holds
					// its one extension.
					Host.Find<Button>(form, "addExtensionButton").PerformClick();
					ListBox extensions = Host.Find<ListBox>(form, "extensionListBox");
					Assert.Equal(1, extensions.Items.Count);

					Host.Find<Button>(form, "clearExtensionsButton").PerformClick();
					// Clearing leaves the list empty, so OK asks first. Closing that question
					// without agreeing keeps the options form open until defaults are restored.
					Host.Drive("MessageBoxForm", delegate(Form message) { message.Close(); });
					Host.Find<Button>(form, "okButton").PerformClick();
					Assert.True(form.Visible);
					Host.Find<Button>(form, "defaultExtensionsButton").PerformClick();
					Host.Find<Button>(form, "okButton").PerformClick();
				});
				host.Exec("Options");
				Assert.True(Settings.UsingDefaultCycleExtensions);
			}
		}
	}
}
