using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using Extensibility;
using Microsoft.Win32;
using VisualStudio;
using Xunit;

// The settings, Context and the forms are static and want one thread
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VSAid.Tests
{
	/// <summary>
	/// A solution folder made for one test, the Visual Studio stand-in over it, and the add-in
	/// connected to it as the host connects it.
	/// </summary>
	internal class Host : IDisposable
	{
		public static readonly string[] SampleFiles = { "Core/Timer.h", "Core/Timer.cpp", "Core/Timer.inl", "Core/Timer.rc", "Core/Util/Deep/Clock.h", "App/Main.cpp" };
		public readonly string Folder;
		public readonly Dte Dte;
		public readonly Connect Connect;
		private static Array s_custom = new object[] { };
		private static Exception s_failure;
		private static List<Timer> s_timers = new List<Timer>();

		public Host(params string[] files)
		{
			ClearRegistry();
			Folder = Path.Combine(Path.GetTempPath(), "VSAidTests", "Sln" + Guid.NewGuid().ToString("N").Substring(0, 8));
			foreach (string file in files.Length == 0 ? SampleFiles : files)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Folder, file)));
				File.WriteAllText(Path.Combine(Folder, file), "// " + file + "\n");
			}
			Dte = new Dte(Folder);
			Connect = new Connect();
			Connect.OnConnection(Dte.Proxy, ext_ConnectMode.ext_cm_Startup, MakeAddIn(), ref s_custom);
		}

		public static AddIn MakeAddIn()
		{
			return StandIn.Make<AddIn>(new AddInEntry("VSAid2010.Connect"));
		}

		public static void ClearRegistry()
		{
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\TorvaNor\VSAid 2010", false);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\TorvaNor\VSAid", false);
		}

		public void Dispose()
		{
			Settings.LoggingEnabled = false;
			ClearRegistry();
			Directory.Delete(Folder, true);
		}

		public void Open(string file)
		{
			Dte.ItemOperations.OpenFile(Path.Combine(Folder, file), Constants.vsViewKindPrimary);
		}

		// The active document, relative to the solution folder
		public string Active
		{
			get { return Dte.Active == null ? null : Dte.Active.FilePath.Substring(Folder.Length + 1); }
		}

		public bool Enabled(string id)
		{
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object text = null;
			Connect.QueryStatus("VSAid2010.Connect." + id, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Assert.True((status & vsCommandStatus.vsCommandStatusSupported) != 0);
			return (status & vsCommandStatus.vsCommandStatusEnabled) != 0;
		}

		// Runs the command as the host does, only when it is enabled
		public void Exec(string id)
		{
			Assert.True(Enabled(id), id + " is disabled");
			object input = null;
			object output = null;
			bool handled = false;
			s_failure = null;
			Connect.Exec("VSAid2010.Connect." + id, vsCommandExecOption.vsCommandExecOptionDoDefault, ref input, ref output, ref handled);
			foreach (Timer timer in s_timers)
			{
				timer.Dispose();
			}
			s_timers.Clear();
			Assert.True(handled);
			if (s_failure != null)
			{
				throw new Exception("A dialog step failed", s_failure);
			}
		}

		// When a form of the named type opens, runs the step on it; a failing step closes the forms
		public static void Drive(string formType, Action<Form> step)
		{
			Timer timer = new Timer();
			s_timers.Add(timer);
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.GetType().Name == formType && form.Visible)
					{
						timer.Stop();
						try
						{
							step(form);
						}
						catch (Exception e)
						{
							s_failure = e;
							foreach (Form open in new List<Form>(OpenForms()))
							{
								open.Close();
							}
						}
						return;
					}
				}
			};
			timer.Start();
		}

		// Fails the command's run when the form is still open after the step that should close it
		public static void MustClose(string formType)
		{
			Drive(formType, delegate(Form form)
			{
				throw new Exception(formType + " is still open");
			});
		}

		private static IEnumerable<Form> OpenForms()
		{
			foreach (Form form in Application.OpenForms)
			{
				yield return form;
			}
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true)[0];
		}

		// Lets the form's timers and messages run for a while
		public static void Pump(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		// Raises a key press or mouse release on a control, as the user makes it
		public static void Key(Control control, Keys key)
		{
			Raise(control, "OnKeyDown", new KeyEventArgs(key));
		}

		public static void RightClick(ListView list, ListViewItem item)
		{
			Raise(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, item.Bounds.X + 20, item.Bounds.Y + item.Bounds.Height / 2, 0));
		}

		private static void Raise(Control control, string handler, EventArgs e)
		{
			typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		public static string Status(Form form)
		{
			return Find<StatusStrip>(form, "m_statusStrip").Items[0].Text;
		}

		public static ContextMenuStrip ItemMenu(Form form)
		{
			return (ContextMenuStrip)form.GetType().GetProperty("ItemContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form, null);
		}
	}
}
