// Stand-in for Visual Studio: its named commands and command bars. CommandTable answers for
// Commands and CommandBars, Bar for a command bar, Cmd for a command and for its buttons, and
// AddInEntry for the add-in, known by its ProgID.
using System;
using System.Collections.Generic;
using System.IO;
using EnvDTE;
using Microsoft.VisualStudio.CommandBars;

namespace VisualStudio
{
	internal class CommandTable
	{
		public readonly Commands AsCommands;
		public readonly CommandBars AsCommandBars;
		public readonly List<Cmd> CommandList = new List<Cmd>();
		public readonly List<Bar> Bars = new List<Bar>();

		public CommandTable()
		{
			AsCommands = StandIn.Make<Commands>(this);
			AsCommandBars = StandIn.Make<CommandBars>(this);
		}

		public Bar FindBar(object bar)
		{
			foreach (Bar candidate in Bars)
			{
				if (candidate.AsBar == bar || candidate.Name.Equals(bar))
				{
					return candidate;
				}
			}
			throw new ArgumentException("No such command bar: " + bar);
		}

		// Commands

		public Command Item(object index, int ID)
		{
			// Only the full command name is matched in this stub and ID is ignored, unlike Visual
			// Studio's Commands.Item, which also takes a GUID string with ID.
			foreach (Cmd command in CommandList)
			{
				if (command.Name.Equals(index))
				{
					return command.AsCommand;
				}
			}
			throw new ArgumentException("No such command: " + index);
		}

		public Command AddNamedCommand(AddIn AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton, int Bitmap, ref object[] ContextUIGUIDs, int vsCommandDisabledFlagsValue)
		{
			string fullName = AddInInstance.ProgID + "." + Name;
			foreach (Cmd command in CommandList)
			{
				if (command.Name == fullName)
				{
					throw new ArgumentException("Command already exists: " + fullName);
				}
			}
			// Tooltip, bitmap, context GUIDs and disabled flags are ignored in this stub, whereas
			// Visual Studio keeps them with the command.
			Cmd added = new Cmd(this, fullName, ButtonText);
			CommandList.Add(added);
			return added.AsCommand;
		}

		public object AddCommandBar(string Name, vsCommandBarType Type, CommandBar CommandBarParent, int Position)
		{
			// Type, parent and position are ignored in this stub; Visual Studio uses them to make
			// and place the bar.
			Bar bar = new Bar(Name);
			Bars.Add(bar);
			return bar.AsBar;
		}

		public void RemoveCommandBar(object CommandBar)
		{
			Bars.Remove(FindBar(CommandBar));
		}

		// CommandBars

		public CommandBar get_Item(object Index)
		{
			return FindBar(Index).AsBar;
		}

		public void Print(TextWriter output)
		{
			output.Write("Commands:");
			foreach (Cmd command in CommandList)
			{
				output.Write(" " + command.Name);
			}
			output.WriteLine();
			foreach (Bar bar in Bars)
			{
				output.Write("Toolbar {0} ({1}):", bar.Name, bar.Visible ? "shown" : "hidden");
				foreach (Cmd button in bar.Buttons)
				{
					output.Write(" [" + button.Caption + "]");
				}
				output.WriteLine();
			}
		}
	}

	internal class Bar
	{
		public readonly CommandBar AsBar;
		public readonly string Name;
		public readonly List<Cmd> Buttons = new List<Cmd>();
		private bool m_visible;

		public Bar(string name)
		{
			Name = name;
			AsBar = StandIn.Make<CommandBar>(this);
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}
	}

	internal class Cmd
	{
		public readonly Command AsCommand;
		public readonly CommandBarButton AsButton;
		public readonly string Name;
		public readonly string Caption;
		private CommandTable m_table;
		private MsoButtonStyle m_style;

		public Cmd(CommandTable table, string name, string caption)
		{
			m_table = table;
			Name = name;
			Caption = caption;
			AsCommand = StandIn.Make<Command>(this);
			AsButton = StandIn.Make<CommandBarButton>(this);
		}

		// Command

		public void Delete()
		{
			m_table.CommandList.Remove(this);
			foreach (Bar bar in m_table.Bars)
			{
				bar.Buttons.RemoveAll(delegate(Cmd button) { return button == this; });
			}
		}

		// The button goes to the given 1-based position of the bar
		public object AddControl(object Owner, int Position)
		{
			List<Cmd> buttons = m_table.FindBar(Owner).Buttons;
			buttons.Insert(Math.Max(0, Math.Min(Position - 1, buttons.Count)), this);
			return AsButton;
		}

		// CommandBarButton

		public MsoButtonStyle Style
		{
			get { return m_style; }
			set { m_style = value; }
		}
	}

	internal class AddInEntry
	{
		private string m_progId;

		public AddInEntry(string progId)
		{
			m_progId = progId;
		}

		public string ProgID
		{
			get { return m_progId; }
		}
	}
}
