namespace VSAid
{
	/// <summary>
	///	Command to open the options/configuration dialog
	/// </summary>
	class OptionsCommand : VSAidCommand
	{
		public OptionsCommand(DTEProxy dte, AddInProxy addIn)
			: base(dte, addIn, "Options", "Options", "Open the options/configuration dialog", 6)
		{
		}
		/// <summary>
		/// Determines whether the command is executable
		/// </summary>
		/// <returns>True always</returns>
		protected override bool DoCanExecute()
		{
			return true;
		}
		/// <summary>
		/// Executes the command
		/// </summary>
		protected override void DoExecute() 
		{
			// Show the options/configuration dialog
			OptionsForm dlg = new OptionsForm();
			// Modal, so the IDE waits until the dialog closes.
			dlg.ShowDialog();
			dlg.Dispose();
		}
	}
}
