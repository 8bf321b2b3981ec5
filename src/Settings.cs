/*
 * Keeps the add-in options in static fields and moves them to and from the current user's
 * registry. Load first resets every option to its default. It then reads the current key, or the
 * legacy key when the current one is absent, and takes only the cycle extensions from a legacy
 * key. Save always writes to the current key, so loading legacy values and then saving carries
 * them over. Values equal to their default are deleted rather than written, keeping the key small.
 * Initialise or Load must run before the properties are read, since the fields are null until
 * Reset.
 */
using System;
using Microsoft.Win32;

namespace VSAid
{
  internal class Settings
  {
    private const string m_registryKey = @"Software\TorvaNor\VSAid 2010";
    private const string m_legacyRegistryKey = @"Software\TorvaNor\VSAid";
    private const string m_fileFinderKey = "FileFinder";
    private const string m_statsKey = "Stats";
    private const string m_cycleExtensionsValue = "CycleExtensions";
    private const string m_cycleUnmatchedValue = "CycleUnmatchedFiles";
    private const string m_loggingValue = "Logging";
    private static string[] m_cycleExtensions;
    private static FileFinder.Settings m_fileFinderSettings;
    public static bool CycleUnmatchedFiles;

    public static void Initialise()
    {
      Load();
    }

    public static void Reset()
    {
      m_cycleExtensions = DefaultCycleExtensions;
      m_fileFinderSettings = new FileFinder.Settings();
      // Logging lives in Logger.Active, so a reset turns logging off at once.
      LoggingEnabled = false;
      // This true default holds only when neither key exists or no current key is found. Under a
      // current key, a missing value reads as false, matching writeBool deleting it when false.
      CycleUnmatchedFiles = true;
    }

    public static void Load()
    {
      Logger.WriteLine("Loading settings...");
      bool legacySettings = false;

      // Resetting first means any value missing from the registry keeps its default.
      Reset();

      try
      {
        RegistryKey root = Registry.CurrentUser;
        RegistryKey key = root.OpenSubKey(m_registryKey);

        if (key == null)
        {
          key = root.OpenSubKey(m_legacyRegistryKey);
          legacySettings = true;
        }

        if (key != null)
        {
          string cycleExtensions = key.GetValue(m_cycleExtensionsValue) as string;

          if (cycleExtensions != null)
          {
            // Stored as one string joined by '|'; for example "h|cpp" becomes the two extensions h
            // and cpp.
            m_cycleExtensions = cycleExtensions.Split('|');
          }

          if (!legacySettings)
          {
            // These aren't saved for legacy settings ...
            LoggingEnabled = readBool(key, m_loggingValue, false);
            CycleUnmatchedFiles = readBool(key, m_cycleUnmatchedValue, false);

            RegistryKey subKey = key.OpenSubKey(m_fileFinderKey);

            if (subKey != null)
            {
              // Finder settings come from their own subkey and are read into the fresh object made
              // by Reset.
              FileFinderSettings.Load(subKey);
              subKey.Close();
            }
          }

          key.Close();
        }
      }
      catch (Exception e)
      {
        // On a registry error the defaults, plus any values read before it, stay in effect.
        Logger.WriteException(e);
      }
    }

    public static void Save()
    {
      Logger.WriteLine("Saving settings...");

      try
      {
        // CreateSubKey opens or creates the current key, so a user with only legacy settings gets
        // a current key on the first save.
        RegistryKey key = Registry.CurrentUser.CreateSubKey(m_registryKey);

        if (key != null)
        {
          // Default extensions aren't stored, so a later Load falls back to DefaultCycleExtensions
          // through Reset.
          if (UsingDefaultCycleExtensions)
          {
            // Delete setting so that it isn't written to the registry
            try
            {
              key.DeleteValue(m_cycleExtensionsValue);
            }
            catch (ArgumentException)
            {
              // value probably didn't exist?
            }
          }
          else
          {
            // Joined with '|' to match the Split in Load.
            key.SetValue(m_cycleExtensionsValue, String.Join("|", m_cycleExtensions));
          }

          writeBool(key, m_loggingValue, LoggingEnabled);
          writeBool(key, m_cycleUnmatchedValue, CycleUnmatchedFiles);

          // Finder settings always go under their own subkey, mirroring Load.
          RegistryKey subKey = key.CreateSubKey(m_fileFinderKey);

          if (subKey != null)
          {
            FileFinderSettings.Save(subKey);
            subKey.Close();
          }

          key.Close();
        }
      }
      catch (Exception e)
      {
        Logger.WriteException(e);
      }
    }

    public static string[] CycleExtensions
    {
      get 
      {
        return m_cycleExtensions;
      }

      set
      {
        m_cycleExtensions = value;
      }
    }

    /// <summary>
    /// Compares element by element in order. The same extensions in another order count as custom
    /// and are saved.
    /// </summary>
    public static bool UsingDefaultCycleExtensions
    {
      get
      {
        string[] extensions = CycleExtensions;
        string[] defaultExtensions = DefaultCycleExtensions;
        bool result = false;

        // Check length
        if (extensions.Length == defaultExtensions.Length)
        {
          result = true;

          // Check the contents
          for (int i = 0; i < extensions.Length; i++)
          {
            if (extensions[i] != defaultExtensions[i])
            {
              result = false;
              break;
            }
          }
        }

        return result;
      }
    }

    public static string[] DefaultCycleExtensions
    {
      get
      {
        // A new array is built on each call, so changing the returned array can't alter the
        // defaults.
        return new string[] 
        { 
          "h", "hh", "hpp", "hxx", // Header
          "c", "cc", "cpp", "cxx", "inl" // Source
        };
      }
    }

    public static FileFinder.Settings FileFinderSettings
    {
      get
      {
        return m_fileFinderSettings;
      }
    }

    public static bool LoggingEnabled
    {
      get { return Logger.Active; }
      set { Logger.Active = value; }
    }

    /// <summary>
    /// Only an integer 1 reads as true. A missing or non-integer value gives defaultValue, and any
    /// other integer gives false.
    /// </summary>
    private static bool readBool(RegistryKey key, string name, bool defaultValue)
    {
      bool result = defaultValue;
      int? value = key.GetValue(name) as int?;

      if (value != null)
      {
        result = value.Value == 1;
      }

      return result;
    }

    /// <summary>
    /// True is stored as 1 and false removes the value. readBool then reads the missing value as
    /// its default, which callers here pass as false, so false round-trips.
    /// </summary>
    private static void writeBool(RegistryKey key, string name, bool value)
    {
      if (value)
      {
        key.SetValue(name, 1);
      }
      else
      {
        // Try to delete the key to keep the size down - this might fail since the value might not exist
        try
        {
          key.DeleteValue(name);
        }
        catch (ArgumentException)
        {
          // Effectively ignore argument exceptions
        }
      }
    }
  }
}
