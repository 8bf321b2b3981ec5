using System;
namespace VSAid
{
	/// <summary>
	/// Mandatory class containing the product name, version, etc
	/// </summary>
	class Info
	{
		public const string ApplicationShortName = "VSAid";		// Short app name
		public const string ApplicationName = "VSAid 2010";		// Product name
		public const string ApplicationTitle = "VSAid 2010 Add-In";  //Version details
		public const string ApplicationDescription = "The VSAid 2010 Visual Studio Add-in";
		public const string ApplicationReleaseType = "";			// (alpha, beta, gamma, final)
		public const string Company = "TorvaNor";						// Company name
		public const string Copyright = "Copyright © 2009-2012 TorvaNor";	// Copyright
		public const string HomePage = "www.torvanor.example";					// Home page URL without HTTP://
		/// <summary>
		/// Must match the ProgID under which the add-in is registered with Visual Studio.
		/// </summary>
		public const string ProgId = "VSAid2010.Connect";				// ProgID to identify Visual Studio add-in
		public const string CommandBarName = "VSAid";				// Top-level command bar name
		public const string BuildString = "2010";
		/// <summary>
		/// Fixed identity of the add-in; changing it makes the IDE see a different add-in.
		/// </summary>
		public const string Guid = "411EE466-8E4D-4B03-A4E9-0E5647830127";
	}
}
