/*
 * Base for the add-in's commands. It binds an id to a named command of the host, can create and
 * delete that command and place it on a command bar, and runs the subclass's DoCanExecute and
 * DoExecute only while the command exists. The constructor looks the command up by its full name,
 * so one registered earlier is reused and not created twice.
 */
using System;

namespace VSAid
{
  internal abstract class VSAidCommand
  {
    public readonly string Id;
    public readonly string Name;
    public readonly string Description;
    protected DTEProxy m_dte;
    private AddInProxy m_addIn;
    private EnvDTE.Command m_command;
    private int m_bitmapId;

    protected abstract bool DoCanExecute();
    protected abstract void DoExecute();

    public VSAidCommand(DTEProxy dte, AddInProxy addIn, string id, string name, string description, int bitmapId)
    {
      m_dte = dte;
      m_addIn = addIn;
      Id = id;
      Name = name;
      Description = description;
      m_bitmapId = bitmapId;

      try
      {
        // Item throws when no command has this name, leaving m_command null. IsValid then stays
        // false until AddCommand runs.
        m_command = m_dte.Object.Commands.Item(FullName, -1);
      }
      catch (Exception)
      {
        // item doesn't exist ...
      }
    }

    public bool IsValid()
    {
      return m_command != null;
    }

    public void AddCommand()
    {
      // Skipped when the command already exists, so repeated calls register it once.
      if (m_command == null)
      {
        object[] contextGUIDS = new object[] { };
        // The command is hidden while the add-in is not loaded; no context GUIDs are given.
        int flags = (int)EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
        m_command = m_dte.Object.Commands.AddNamedCommand(m_addIn.Object, Id, Name, Description, false, m_bitmapId, ref contextGUIDS, flags);
      }
    }

    public void RemoveCommand()
    {
      if (m_command != null)
      {
        m_command.Delete();
        // Cleared so that IsValid turns false and a later AddCommand can create the command again.
        m_command = null;
      }
    }

    /// <summary>
    /// Needs m_command, found by the constructor or made by AddCommand. The new button gets the
    /// automatic style through Initialise.
    /// </summary>
    public void AddToCommandBar(CommandBarProxy commandBar, int index)
    {
      // Add a button for the command to the specified command bar, at the given position
      CommandBarButtonProxy controlProxy = new CommandBarButtonProxy(m_command.AddControl(commandBar.Object, index));
		  controlProxy.Initialise();
    }

    public bool CanExecute()
    {
      bool result = false;

      // Without a command the result is false, and the subclass isn't asked.
      if (m_command != null)
      {
        result = DoCanExecute();
      }

      return result;
    }

    public void Execute()
    {
      if (m_command != null)
      {
        try
        {
          DoExecute();
        }
        catch (Exception e)
        {
          // Exceptions from the subclass are logged here and not passed on to the host.
          Logger.WriteException(e);
        }
      }
    }

    public string FullName
    {
      // For example, with ProgId "P" and Id "FindFiles" the name is "P.FindFiles".
      get { return Info.ProgId + "." + Id; }
    }
  }
}
