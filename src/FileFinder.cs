/*
 * Builds a list of FileItem entries for the files of the open solution at construction, by walking
 * its projects, any sub-projects and nested project items recursively, and later opens a chosen
 * subset in the editor. The nested Settings class adds two options to the finder form settings and
 * stores them as integers in a registry key. ProcessItems reads the open mode from the global
 * settings for each item, so a change made before the call takes effect. A failure while adding or
 * opening one file is logged and the rest are still handled.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace VSAid
{
  internal class FileFinder : IItemFinder
  {
    public class Settings : ItemFinderForm.Settings
    {
      private const string m_closeOnLocateValue = "CloseOnLocate";
      private const string m_openFileTypeValue = "OpenFileType";
      public bool CloseOnLocate;
      public enum OpenType { Default, Text };
      public OpenType OpenFileType;

      /// <summary>
      /// Defaults are set before reading so a missing value keeps them. A stored CloseOnLocate
      /// counts as true only when it equals 1, so 2 reads as false, and a value not stored as an
      /// integer is dropped by the as int? cast.
      /// </summary>
      protected override void doLoad(RegistryKey key)
      {
        base.doLoad(key);

        // Get the following default values in case they're missing
        CloseOnLocate = false;
        OpenFileType = OpenType.Default;

        int? value = key.GetValue(m_closeOnLocateValue) as int?;

        if (value != null)
        {
          CloseOnLocate = (value.Value == 1);
        }

        value = key.GetValue(m_openFileTypeValue) as int?;

        if (value != null)
        {
          // The integer maps by position, 0 to Default and 1 to Text. Any other number becomes an
          // unnamed enum value, which ProcessItems treats like Default because it only tests for
          // Text.
          OpenFileType = (OpenType)value.Value;
        }
      }

      protected override void doSave(RegistryKey key)
      {
        base.doSave(key);

        // Written as 1 or 0 so that the equals-1 test in doLoad reads it back unchanged.
        key.SetValue(m_closeOnLocateValue, CloseOnLocate ? 1 : 0);
        key.SetValue(m_openFileTypeValue, (int)OpenFileType);
      }
    }

    private DTEProxy m_dte;
    private ArrayList m_fileItems;

    /// <summary>
    /// The solution is walked here and nowhere else, so Items is complete when the constructor
    /// returns and isn't refreshed afterwards.
    /// </summary>
    public FileFinder(DTEProxy dte)
    {
      m_dte = dte;
      m_fileItems = new ArrayList();
      Walk();
    }

    public string[] Columns
    {
      get { return new string[] { "Filename", "Project", "Path" }; }
    }

    public ArrayList Items
    {
      get { return m_fileItems; }
    }

    public void ProcessItems(ArrayList items)
    {
      Logger.WriteLine(String.Format("Opening {0} files", items.Count));

      foreach (FileItem item in items)
      {
        try
        {
          Logger.WriteLine("Opening: " + item.FullPath);
          Logger.WriteLine("Mode: " + VSAid.Settings.FileFinderSettings.OpenFileType.ToString());

          // Text forces the plain text editor. Default asks for the item's primary view.
          string viewKind = VSAid.Settings.FileFinderSettings.OpenFileType == FileFinder.Settings.OpenType.Text ?
            EnvDTE.Constants.vsViewKindTextView : EnvDTE.Constants.vsViewKindPrimary;

          EnvDTE.Window window = item.ProjectItem.Open(viewKind);
          window.Activate();
        }
        catch (Exception e)
        {
          Logger.WriteException(e);
        }
      }
    }

    private void Walk()
    {
      Walk(m_dte.Object.Solution);
    }

    private void Walk(EnvDTE.Solution solution)
    {
      Logger.WriteLine("Examining solution " + solution.FullName);

      foreach (EnvDTE.Project solutionItem in solution.Projects)
      {
        Walk(solutionItem.ProjectItems);
      }

      Logger.WriteLine(String.Format("Added {0} files", m_fileItems.Count));
    }

    private void Walk(EnvDTE.ProjectItems projectItems)
    {
      // A null collection ends this branch of the walk.
      if (projectItems != null)
      {
        foreach (EnvDTE.ProjectItem item in projectItems)
        {
          Walk(item);
        }
      }
    }

    /// <summary>
    /// Adds entries for this item, then always descends into its child items. That descent happens
    /// whether or not the item held a sub-project.
    /// </summary>
    private void Walk(EnvDTE.ProjectItem projectItem)
    {
      // An item that holds a sub-project is descended into through that project's items and isn't
      // added itself.
      if (projectItem.SubProject != null)
      {
        Walk(projectItem.SubProject.ProjectItems);
      }
      else
      {
        // Only physical files and solution items yield entries. Items of other kinds add nothing,
        // but their children are still walked.
        if (projectItem.Kind == EnvDTE.Constants.vsProjectItemKindPhysicalFile ||
            projectItem.Kind == EnvDTE.Constants.vsProjectItemKindSolutionItems)
        {
          // File indices start at 1, so i runs from 1 to FileCount inclusive. An item with
          // FileCount 2 adds two entries, one per file name.
          for (short i = 1; i <= projectItem.FileCount; i++)
          {
            try
            {
              // e.g. Designer.cs is one of the fileNames
              m_fileItems.Add(new FileItem(projectItem, i));
            }
            catch(Exception ex)
            {
              Logger.WriteException(ex);
              Logger.WriteLine(String.Format("Failed to add item {0} of {1} (currently {2} items)", i, projectItem.Name, m_fileItems.Count));
              // These calls are for diagnostics only, so an exception from them is dropped and the
              // walk goes on.
              try
              {
                // Failures here are swallowed below, so the walk goes on.
                string folderPath = LocateActiveFileCommand.GetSolutionPath(projectItem);
                Logger.WriteLine("Solution path: " + folderPath);
                string filePath = projectItem.get_FileNames(i);
                Logger.WriteLine("File path: " + filePath);
              }
              catch(Exception)
              {
                // The failure is already logged above
              }
            }
          }
        }
      }

      // The project items can have sub items
      Walk(projectItem.ProjectItems);
    }
  }
}
