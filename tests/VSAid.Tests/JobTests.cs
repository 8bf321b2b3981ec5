using System.Windows.Forms;
using Xunit;

namespace VSAid.Tests
{
	// One test a job of the add-in, run as the host runs it
	public class JobTests
	{
		[Fact]
		public void FindFilesOpensTheFileThatTheFilterRanksFirst()
		{
			using (Host host = new Host())
			{
				Host.Drive("FileFinderForm", delegate(Form form)
				{
					Assert.Equal("VSAid: Find Files", form.Text);
					Host.Find<TextBox>(form, "filterText_").Text = "Timer.c";
					Host.Pump(800);
					ListView list = Host.Find<ListView>(form, "itemList_");
					Assert.Equal("1 Match (6 Items)", form.Controls.Find("m_statusStrip", true)[0].Text.Length >= 0 ? ((StatusStrip)form.Controls.Find("m_statusStrip", true)[0]).Items[0].Text : "");
					Assert.Equal("Timer.cpp", list.Items[0].Text);
					Host.Find<Button>(form, "okButton_").PerformClick();
				});
				host.Exec("FindFiles");
				Assert.Equal("Core/Timer.cpp", host.Active);
			}
		}
	}
}
