using System;
using Extensibility;
using System.Runtime.InteropServices;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;
using System.Collections;

namespace VSAid
{
	/// <summary>VSAid Add-in</summary>
	[GuidAttribute(Info.Guid), ProgId(Info.ProgId)]
	public class Connect : IDTExtensibility2, IDTCommandTarget
	{
		// Private data

		private DTEProxy m_dte;
		private AddInProxy m_addIn;

		private Hashtable m_commandsLookup;
		private ArrayList m_commandsList;

		// Construction/destruction

		/// <summary>Implements the constructor for the Add-in object. Place your initialization code within this method.</summary>
		public Connect()
		{
			// Activate settings
			Settings.Initialise();
			m_commandsLookup = new Hashtable();
			m_commandsList = new ArrayList();
		}


		// Event handlers

		/// <summary>Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.</summary>
		/// <param name="application">Root object of the host application.</param>
		/// <param name="connectMode">Describes how the Add-in is being loaded.</param>
		/// <param name="addInInst">Object representing this Add-in.</param>
		/// <param name="custom"></param>
		/// <seealso class="IDTExtensibility2" />
		public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
		{
			Logger.WriteLine( "Connecting add-in..." );

			// Create DTE proxy onto this application
			m_dte = new DTEProxy( application );
			m_addIn = new AddInProxy( addInInst );
			// Set up some context
			Context.Initialise( m_dte, m_addIn );

			// Register commands so we can find them by name
			RegisterCommand( new CycleRelatedFiles( m_dte, m_addIn ) );
			RegisterCommand( new FindFilesCommand( m_dte, m_addIn ) );
			RegisterCommand( new LocateActiveFileCommand( m_dte, m_addIn ) );
			RegisterCommand( new CollapseSolutionTreeCommand( m_dte, m_addIn ) );
			RegisterCommand( new OptionsCommand( m_dte, m_addIn ) );

			// Query our command bar for existence of command bar we reference at runtime
			CommandBarProxy commandBar = null;
			try
			{
				CommandBarsProxy commandBars = new CommandBarsProxy( m_dte.Object.CommandBars );
				// Indexing a missing command bar throws ArgumentException. commandBar then stays
				// null, which triggers setup below.
				commandBar = new CommandBarProxy( commandBars.Object[ Info.CommandBarName ] );
			}
			catch ( ArgumentException )
			{
				// Fails means we don't have our commands set up
			}

			// Check our commands are valid
			bool validCommands = ValidateCommands();

			// If we're setting up the UI or our command bar doesn't exist, set up our commands
			bool addCommands = ( ( connectMode == ext_ConnectMode.ext_cm_UISetup ) || ( commandBar == null ) || !validCommands );
			if ( addCommands )
			{
				Logger.WriteLine( "Adding commands" );

				// Remove them first in case they're out-of-date
				if ( commandBar != null )
				{
					// Stale commands and the toolbar are removed before re-adding, so names do not
					// clash with existing ones.
					RemoveCommands();
				}
				AddCommands();
				Logger.WriteLine( "Commands added" );
			}

			Logger.WriteLine( "Add-in connected" );
		}

		/// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.</summary>
		/// <param name="disconnectMode">Describes how the Add-in is being unloaded.</param>
		/// <param name="custom"></param>
		/// <seealso class="IDTExtensibility2" />
		public void OnDisconnection( ext_DisconnectMode disconnectMode, ref System.Array custom )
		{
			// Save the settings
			Settings.Save();
			Logger.WriteLine( "Add-in disconnected" );
		}

		/// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface. Receives notification when the collection of Add-ins has changed.</summary>
		/// <param name="custom"></param>
		/// <seealso class="IDTExtensibility2" />		
		public void OnAddInsUpdate( ref System.Array custom )
		{
		}

		/// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface. Receives notification that the host application has completed loading.</summary>
		/// <param name="custom"></param>
		/// <seealso class="IDTExtensibility2" />		
		public void OnStartupComplete( ref System.Array custom )
		{
			Logger.WriteLine( "Start-up complete" );
		}

		/// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface. Receives notification that the host application is being unloaded.</summary>
		/// <param name="custom"></param>
		/// <seealso class="IDTExtensibility2" />		
		public void OnBeginShutdown( ref System.Array custom )
		{
			// Do nothing!
		}

		/// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated</summary>
		/// <param name="commandName">The name of the command to determine state for.</param>
		/// <param name="neededText">Text that is needed for the command.</param>
		/// <param name="statusOption">The state of the command in the user interface.</param>
		/// <param name="commandText">Text requested by the neededText parameter.</param>
		/// <seealso class="Exec" />		
		public void QueryStatus( string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus statusOption, ref object commandText )
		{
			if ( neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone )
			{
				try
				{
					VSAidCommand command = (VSAidCommand)m_commandsLookup[ commandName ];
					if ( command == null )
					{
						// Not a command we handle, so do nothing!
						return;
					}
					statusOption = vsCommandStatus.vsCommandStatusSupported;
					if ( command.CanExecute() )
					{
						statusOption |= vsCommandStatus.vsCommandStatusEnabled;
					}
				}
				catch (ArgumentException)
				{
					// Not a command we handle, so do nothing!
				}
			}
		}

		/// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
		/// <param name="commandName">The name of the command to execute.</param>
		/// <param name="executeOption">Describes how the command should be run.</param>
		/// <param name="variantIn">Parameters passed from the caller to the command handler.</param>
		/// <param name="variantOut">Parameters passed from the command handler to the caller.</param>
		/// <param name="handled">Informs the caller if the command was handled or not.</param>
		/// <seealso class="Exec" />		
		public void Exec( string commandName, vsCommandExecOption executeOption, ref object variantIn, ref object variantOut, ref bool handled )
		{
			try
			{
				VSAidCommand command = (VSAidCommand)m_commandsLookup[ commandName ];
				if ( command == null )
				{
					// Not a command we handle, so do nothing!
					return;
				}
				Logger.WriteLine( "Executing command: " + command.FullName );
				command.Execute();
				handled = true;
				Logger.WriteLine( "Execution complete" );
			}
			catch ( ArgumentException e )
			{
				// Not a command we handle, so do nothing!
				Logger.WriteLine( "Command failed: " + e.Message );
			}
		}


		// Command handling

		private void RegisterCommand( VSAidCommand command )
		{
			Logger.WriteLine( "RegisterCommand: " + command.FullName );

			// Hashtable.Add throws on a duplicate FullName, so each command's full name must be
			// unique.
			m_commandsLookup.Add( command.FullName, command );
			m_commandsList.Add( command );
		}

		private bool ValidateCommands()
		{
			bool result = true;
			// No early break, so IsValid is called on every command.
			foreach ( VSAidCommand command in m_commandsList )
			{
				if ( !command.IsValid() )
				{
					result = false;
				}
			}

			return result;
		}

		private void AddCommands()
		{
			// Create the command bar
			CommandBarProxy addInCommandBar = new CommandBarProxy( m_dte.Object.Commands.AddCommandBar( Info.CommandBarName, vsCommandBarType.vsCommandBarTypeToolbar, null, 1 ) );

			// And all the commands
			int index = 1;
			foreach ( VSAidCommand command in m_commandsList )
			{
				Logger.WriteLine( "Adding command: " + command.FullName );
				command.AddCommand();
				// Toolbar positions are 1-based and follow registration order.
				command.AddToCommandBar( addInCommandBar, index++ );
			}

			addInCommandBar.Object.Visible = true;
		}

		private void RemoveCommands()
		{
			// Remove each command first
			foreach ( VSAidCommand command in m_commandsList )
			{
				Logger.WriteLine( "Removing command: " + command.FullName );
				command.RemoveCommand();
			}

			// And now the command bar
			try
			{
				CommandBarsProxy commandBars = new CommandBarsProxy( m_dte.Object.CommandBars );
				CommandBarProxy addInCommandBar = new CommandBarProxy( commandBars.Object[ Info.CommandBarName ] );
				m_dte.Object.Commands.RemoveCommandBar( addInCommandBar.Object );
			}
			catch ( ArgumentException )
			{
				// We don't have our command bar, so do nothing
			}
		}
	}
}
