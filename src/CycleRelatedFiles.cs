using System;
namespace VSAid
{
	/// <summary>
	///	Command to cyle to the next file in the extension chain
	/// </summary>
	class CycleRelatedFiles : VSAidCommand
	{
		public CycleRelatedFiles(DTEProxy dte, AddInProxy addIn)
			: base(dte, addIn, "CycleRelatedFiles", "Cycle Related Files", 
			"Cycle to the next file related to the active file", 1)
		{
		}
		/// <summary>
		/// Determines whether the command is executable
		/// </summary>
		/// <returns>True if there is an active file</returns>
		protected override bool DoCanExecute()
		{
			return m_dte.Object.ActiveDocument != null;
		}
		/// <summary>
		/// Executes the command
		/// </summary>
		protected override void DoExecute() 
		{
			Logger.WriteLine("Cycling file...");
			string activePath = m_dte.Object.ActiveDocument.FullName;
			Logger.WriteLine("Current name: "+activePath);
			string name = activePath;
			// Only entries of Settings.CycleExtensions are matched, and the longest one wins, so a
			// multi-part extension beats its shorter suffix.
			int dotIndex = findMatchingExtension(name);
			Logger.WriteLine("Cycle index: "+dotIndex);
			// If file has extension... otherwise ignore
			if(dotIndex >= 0 || Settings.CycleUnmatchedFiles) 
			{
				string foundExtension;
				if(dotIndex >= 0) 
				{
					foundExtension = Settings.CycleExtensions[dotIndex];
					// Strips the matched extension plus its dot. For "a.h" with extension "h" the
					// length 3 minus 2 leaves "a".
					name = activePath.Substring(0, activePath.Length-(foundExtension.Length+1));
				}
				else
				{
					int pathDotIndex = activePath.LastIndexOf(".");
					if(pathDotIndex >= 0) 
					{
						name = activePath.Substring(0, pathDotIndex);
						string ext = activePath.Substring(pathDotIndex+1);
						Logger.WriteLine("Extension: "+ext);
					}
					else 
					{
						Logger.WriteLine("File has no extension");
					}
				}
				Logger.WriteLine("Base name: "+name);
				// Cycle to next extension in list...
				EnvDTE.ItemOperations iops = m_dte.Object.ItemOperations;
				int extCount = Settings.CycleExtensions.Length;
				for(int loop = 0; loop < extCount; ++loop) 
				{
					// Start at current index in list
					int cycleExtIndex = (dotIndex + (loop+1))%extCount;
					string cycleExtension = Settings.CycleExtensions[cycleExtIndex];
					// Form new filename
					string testFile = name+"."+cycleExtension;
					// Test for file (cannot be current file!)
					if(!testFile.Equals(activePath)) 
					{
						Logger.WriteLine(string.Format("Testing: {0} ({1})", cycleExtension, testFile));
						try
						{
							// Try to locate the file in the project
							iops.OpenFile(testFile, EnvDTE.Constants.vsViewKindPrimary);
							Logger.WriteLine("Success");
						}
						catch(Exception)
						{
							// A failed open means the candidate does not exist or cannot be
							// opened, so the next extension is tried.
							continue;
						}
						// Break from loop once found
						break;
					}
				}
			}
			else 
			{
				Logger.WriteLine("Ignoring file");
			}
		}
		/// <summary>
		/// Finds a matching extension, if any, for the specificed filename
		/// </summary>
		/// <param name="filename">The filename to check the extensions against</param>
		/// <returns>The index of the matching extension, or -1 if no matches exist</returns>
		private int findMatchingExtension(string filename) 
		{
			int result = -1;
			string matched = "";
			int extCount = Settings.CycleExtensions.Length;
			for(int ext=0; ext<extCount; ++ext)
			{
				string extension = Settings.CycleExtensions[ext];
				// Test for longer match
				if(extension.Length > matched.Length && 
					filename.EndsWith("."+extension, StringComparison.CurrentCultureIgnoreCase)) 
				{
					Logger.WriteLine("Matches extension: "+extension);
					matched = extension;
					result = ext;
				}
			}
			return result;
		}
	}
}
