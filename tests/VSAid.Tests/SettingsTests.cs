/*
 * Checks how Settings keeps its values in the registry under a Host. Values are set in code,
 * written with Save and read back with Load, and the registry key is read directly to see which
 * values were left out. Load takes its cycle extensions from an older key only while the newer key
 * is missing.
 */
using System.Drawing;
using Microsoft.Win32;
using Xunit;

namespace VSAid.Tests
{
	// Settings are kept in the registry, read at load and written by Save
	public class SettingsTests
	{
		private const string Key = @"Software\TorvaNor\VSAid 2010";

		[Fact]
		public void LoadGivesBackWhatSaveStored()
		{
			using (new Host())
			{
				// Every kind of stored value is set: a string list, flags, an enum, a point, a
				// size and a column width.
				Settings.CycleExtensions = new string[] { "cpp", "h" };
				Settings.CycleUnmatchedFiles = false;
				FileFinder.Settings finder = Settings.FileFinderSettings;
				finder.CloseOnLocate = true;
				finder.OpenFileType = FileFinder.Settings.OpenType.Text;
				finder.MultipleFilterTerms = true;
				finder.PreserveSizes = false;
				finder.WindowPosition = new Point(10, 20);
				finder.WindowSize = new Size(600, 450);
				finder.ColumnWidths.Add(120);
				Settings.Save();

				Settings.Load();
				// FileFinderSettings is read again after Load so the checks see what Settings
				// holds now.
				finder = Settings.FileFinderSettings;
				Assert.Equal(new string[] { "cpp", "h" }, Settings.CycleExtensions);
				Assert.False(Settings.CycleUnmatchedFiles);
				Assert.True(finder.CloseOnLocate);
				Assert.Equal(FileFinder.Settings.OpenType.Text, finder.OpenFileType);
				Assert.True(finder.MultipleFilterTerms);
				Assert.False(finder.PreserveSizes);
				Assert.Equal(new Point(10, 20), finder.WindowPosition);
				Assert.Equal(new Size(600, 450), finder.WindowSize);
				Assert.Equal(120, finder.ColumnWidths[0]);
			}
		}

		[Fact]
		public void DefaultExtensionsAndFalseFlagsAreNotStored()
		{
			using (new Host())
			{
				// Non-default values are saved first, so the second Save must take them out of the
				// key rather than simply never write them.
				Settings.CycleExtensions = new string[] { "h" };
				Settings.CycleUnmatchedFiles = true;
				Settings.Save();
				Settings.CycleExtensions = Settings.DefaultCycleExtensions;
				Settings.CycleUnmatchedFiles = false;
				Settings.Save();

				RegistryKey key = Registry.CurrentUser.OpenSubKey(Key);
				Assert.Null(key.GetValue("CycleExtensions"));
				Assert.Null(key.GetValue("CycleUnmatchedFiles"));
				Assert.Null(key.GetValue("Logging"));
				Settings.Load();
				Assert.True(Settings.UsingDefaultCycleExtensions);
				Assert.False(Settings.CycleUnmatchedFiles);
			}
		}

		[Fact]
		public void OnlyTheOlderKeyGivesItsCycleExtensions()
		{
			using (new Host())
			{
				// The older key keeps extensions as one "|"-separated string. Its
				// CycleUnmatchedFiles value of 0 is not taken, so the flag stays true.
				RegistryKey legacy = Registry.CurrentUser.CreateSubKey(@"Software\TorvaNor\VSAid");
				legacy.SetValue("CycleExtensions", "h|cpp");
				legacy.SetValue("CycleUnmatchedFiles", 0);
				Settings.Load();
				Assert.Equal(new string[] { "h", "cpp" }, Settings.CycleExtensions);
				Assert.True(Settings.CycleUnmatchedFiles);

				// Once the newer key exists, even empty, the older key's list is ignored and the
				// defaults apply.
				Registry.CurrentUser.CreateSubKey(Key);
				Settings.Load();
				Assert.True(Settings.UsingDefaultCycleExtensions);
			}
		}
	}
}
