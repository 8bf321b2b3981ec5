/*
 * Opens the file finder over the current solution's files and then saves the settings. The command
 * is enabled only while the solution has a non-empty full name.
 */
using System;

namespace VSAid
{
  internal class FindFilesCommand : VSAidCommand
  {
    public FindFilesCommand(DTEProxy dte, AddInProxy addIn)
      : base(dte, addIn,
             "FindFiles",
             "Find Files",
             "Find a file in the current solution",
             2)
    {
    }

    protected override bool DoCanExecute()
    {
      // An empty FullName disables the command.
      return m_dte.Object.Solution.FullName.Length > 0;
    }

    protected override void DoExecute()
    {
      Logger.WriteLine("Opening file finder...");

      Logger.WriteLine("Filter: " + Settings.FileFinderSettings.FilterText);
      // A new FileFinder is built on each run, so the list matches the solution as it is now.
      FileFinderForm.ShowAndProcess(new FileFinder(m_dte), Settings.FileFinderSettings);

      // Make sure the settings are always saved after running this!
      Settings.Save();

      Logger.WriteLine("Closed file finder");
    }
  }
}
