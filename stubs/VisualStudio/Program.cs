// Stand-in for Visual Studio: the host program. It loads the add-in over a solution folder as
// Visual Studio does, then reads lines from standard input as a user works:
//   open PATH   opens a document
//   exec NAME   runs a command (FindFiles, CycleRelatedFiles, ...) when it is enabled
//   tree        prints Solution Explorer
using System;
using System.IO;
using System.Runtime.InteropServices;
using EnvDTE;
using Extensibility;

namespace VisualStudio
{
	internal class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length != 1 || !Directory.Exists(args[0]))
			{
				Console.Error.WriteLine("Usage: VisualStudio.exe SOLUTION_FOLDER");
				return 1;
			}

			Dte dte = new Dte(args[0]);
			string progId = ((ProgIdAttribute)Attribute.GetCustomAttribute(typeof(VSAid.Connect), typeof(ProgIdAttribute))).Value;
			AddIn addIn = StandIn.Make<AddIn>(new AddInEntry(progId));
			VSAid.Connect connect = new VSAid.Connect();
			Array custom = new object[] { };
			connect.OnConnection(dte.Proxy, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
			connect.OnStartupComplete(ref custom);
			dte.CommandTable.Print(Console.Out);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string word = line.Trim().Split(' ')[0];
				string rest = line.Trim().Substring(word.Length).Trim();
				if (word == "open")
				{
					try
					{
						dte.ItemOperations.OpenFile(Path.GetFullPath(rest), Constants.vsViewKindPrimary);
					}
					catch (Exception e)
					{
						Console.WriteLine("Cannot open: " + e.Message);
					}
				}
				else if (word == "exec")
				{
					string name = progId + "." + rest;
					vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
					object text = null;
					connect.QueryStatus(name, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
					if ((status & vsCommandStatus.vsCommandStatusEnabled) != 0)
					{
						object input = null;
						object output = null;
						bool handled = false;
						connect.Exec(name, vsCommandExecOption.vsCommandExecOptionDoDefault, ref input, ref output, ref handled);
						Console.WriteLine("Ran " + rest);
					}
					else
					{
						Console.WriteLine(rest + " is disabled");
					}
				}
				else if (word == "tree")
				{
					dte.SolutionExplorer.Print(Console.Out);
				}
				else if (word.Length > 0)
				{
					Console.WriteLine("Unknown: " + word);
				}
				dte.PrintDocuments(Console.Out);
			}

			connect.OnBeginShutdown(ref custom);
			connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			return 0;
		}
	}
}
