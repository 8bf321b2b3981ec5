using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace VSAid
{
	//
	//	Options dialog
	//
	internal class OptionsForm : Form
	{
		private System.Windows.Forms.PictureBox logo_;
		private System.Windows.Forms.ListBox extensionListBox;
		private System.Windows.Forms.TabControl optionsTab;
		private System.Windows.Forms.TabPage cycleTabPage;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label copyright_;
		private System.Windows.Forms.LinkLabel homepage_;
		private System.Windows.Forms.Button moveExtensionUpButton;
		private System.Windows.Forms.Button moveExtensionDownButton;
		private System.Windows.Forms.Button addExtensionButton;
		private System.Windows.Forms.Button removeExtensionButton;
		private System.Windows.Forms.Button defaultExtensionsButton;
		private System.Windows.Forms.Button clearExtensionsButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage findFilesTabPage;
		private System.Windows.Forms.CheckBox saveFindFilesSizesCheckBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button resetFindFilesSizesButton;
		private System.Windows.Forms.TabPage miscTabPage;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button viewLogFilesButton;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox m_closeFindFilesAfterLocateCheckBox;
		private System.Windows.Forms.CheckBox m_cycleUnmatchedFilesCheckBox;
		private System.Windows.Forms.CheckBox m_multipleFilterTermsCheckBox;
		private System.Windows.Forms.CheckBox enableLoggingCheckBox;

		public OptionsForm()
		{
			InitializeComponent();

			Assembly assembly = Assembly.GetExecutingAssembly();
			System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
			
			string title = string.Format("{0} v{1}.{2}", Info.ApplicationName, fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart);

			title += " ";

			this.Text = title + " Options";
			
			copyright_.Text = Info.Copyright;
			homepage_.Text = Info.HomePage;
			homepage_.Links.Add(0, homepage_.Text.Length, "http://" + Info.HomePage);

			ImageList imageList = new ImageList();
			imageList.TransparentColor = Color.FromArgb(0, 254, 0);
			imageList.Images.Add(Properties.Resources.CycleRelatedFilesIcon);
			imageList.Images.Add(Properties.Resources.FindFilesIcon);
			
			optionsTab.ImageList = imageList;

			cycleTabPage.ImageIndex = 0;
			findFilesTabPage.ImageIndex = 1;
			
			extensionListBox.Items.AddRange(Settings.CycleExtensions);
			
			// Find Files
			m_closeFindFilesAfterLocateCheckBox.Checked = Settings.FileFinderSettings.CloseOnLocate;
			m_multipleFilterTermsCheckBox.Checked = Settings.FileFinderSettings.MultipleFilterTerms;
			saveFindFilesSizesCheckBox.Checked = Settings.FileFinderSettings.PreserveSizes;
			resetFindFilesSizesButton.Enabled = Settings.FileFinderSettings.HasSavedSizes;
			
			// Cycle Related Files
			m_cycleUnmatchedFilesCheckBox.Checked = Settings.CycleUnmatchedFiles;
			
			// Miscellaneous
			enableLoggingCheckBox.Checked = Settings.LoggingEnabled;
			viewLogFilesButton.Enabled = Directory.Exists(Logger.LoggingFolder);
			
			updateExtensionsButtons();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.extensionListBox = new System.Windows.Forms.ListBox();
			this.moveExtensionUpButton = new System.Windows.Forms.Button();
			this.moveExtensionDownButton = new System.Windows.Forms.Button();
			this.addExtensionButton = new System.Windows.Forms.Button();
			this.removeExtensionButton = new System.Windows.Forms.Button();
			this.optionsTab = new System.Windows.Forms.TabControl();
			this.cycleTabPage = new System.Windows.Forms.TabPage();
			this.m_cycleUnmatchedFilesCheckBox = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.clearExtensionsButton = new System.Windows.Forms.Button();
			this.defaultExtensionsButton = new System.Windows.Forms.Button();
			this.findFilesTabPage = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_closeFindFilesAfterLocateCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.resetFindFilesSizesButton = new System.Windows.Forms.Button();
			this.saveFindFilesSizesCheckBox = new System.Windows.Forms.CheckBox();
			this.miscTabPage = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.viewLogFilesButton = new System.Windows.Forms.Button();
			this.enableLoggingCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.copyright_ = new System.Windows.Forms.Label();
			this.homepage_ = new System.Windows.Forms.LinkLabel();
			this.logo_ = new System.Windows.Forms.PictureBox();
			this.m_multipleFilterTermsCheckBox = new System.Windows.Forms.CheckBox();
			this.optionsTab.SuspendLayout();
			this.cycleTabPage.SuspendLayout();
			this.findFilesTabPage.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.miscTabPage.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.logo_)).BeginInit();
			this.SuspendLayout();
			// 
			// extensionListBox
			// 
			this.extensionListBox.Location = new System.Drawing.Point(8, 32);
			this.extensionListBox.Name = "extensionListBox";
			this.extensionListBox.Size = new System.Drawing.Size(264, 173);
			this.extensionListBox.TabIndex = 1;
			this.extensionListBox.SelectedIndexChanged += new System.EventHandler(this.OnExtensionSelected);
			// 
			// moveExtensionUpButton
			// 
			this.moveExtensionUpButton.Enabled = false;
			this.moveExtensionUpButton.Location = new System.Drawing.Point(280, 32);
			this.moveExtensionUpButton.Name = "moveExtensionUpButton";
			this.moveExtensionUpButton.Size = new System.Drawing.Size(75, 23);
			this.moveExtensionUpButton.TabIndex = 2;
			this.moveExtensionUpButton.Text = "Move Up";
			this.moveExtensionUpButton.Click += new System.EventHandler(this.OnMoveExtensionUp);
			// 
			// moveExtensionDownButton
			// 
			this.moveExtensionDownButton.Enabled = false;
			this.moveExtensionDownButton.Location = new System.Drawing.Point(280, 58);
			this.moveExtensionDownButton.Name = "moveExtensionDownButton";
			this.moveExtensionDownButton.Size = new System.Drawing.Size(75, 23);
			this.moveExtensionDownButton.TabIndex = 3;
			this.moveExtensionDownButton.Text = "Move Down";
			this.moveExtensionDownButton.Click += new System.EventHandler(this.OnMoveExtensionDown);
			// 
			// addExtensionButton
			// 
			this.addExtensionButton.Location = new System.Drawing.Point(280, 94);
			this.addExtensionButton.Name = "addExtensionButton";
			this.addExtensionButton.Size = new System.Drawing.Size(75, 23);
			this.addExtensionButton.TabIndex = 4;
			this.addExtensionButton.Text = "Add...";
			this.addExtensionButton.Click += new System.EventHandler(this.OnAddExtension);
			// 
			// removeExtensionButton
			// 
			this.removeExtensionButton.Enabled = false;
			this.removeExtensionButton.Location = new System.Drawing.Point(280, 120);
			this.removeExtensionButton.Name = "removeExtensionButton";
			this.removeExtensionButton.Size = new System.Drawing.Size(75, 23);
			this.removeExtensionButton.TabIndex = 5;
			this.removeExtensionButton.Text = "Remove";
			this.removeExtensionButton.Click += new System.EventHandler(this.OnRemoveExtension);
			// 
			// optionsTab
			// 
			this.optionsTab.Controls.Add(this.cycleTabPage);
			this.optionsTab.Controls.Add(this.findFilesTabPage);
			this.optionsTab.Controls.Add(this.miscTabPage);
			this.optionsTab.Location = new System.Drawing.Point(8, 10);
			this.optionsTab.Name = "optionsTab";
			this.optionsTab.SelectedIndex = 0;
			this.optionsTab.Size = new System.Drawing.Size(368, 264);
			this.optionsTab.TabIndex = 2;
			// 
			// cycleTabPage
			// 
			this.cycleTabPage.Controls.Add(this.m_cycleUnmatchedFilesCheckBox);
			this.cycleTabPage.Controls.Add(this.label1);
			this.cycleTabPage.Controls.Add(this.clearExtensionsButton);
			this.cycleTabPage.Controls.Add(this.defaultExtensionsButton);
			this.cycleTabPage.Controls.Add(this.extensionListBox);
			this.cycleTabPage.Controls.Add(this.addExtensionButton);
			this.cycleTabPage.Controls.Add(this.removeExtensionButton);
			this.cycleTabPage.Controls.Add(this.moveExtensionUpButton);
			this.cycleTabPage.Controls.Add(this.moveExtensionDownButton);
			this.cycleTabPage.ImageIndex = 0;
			this.cycleTabPage.Location = new System.Drawing.Point(4, 22);
			this.cycleTabPage.Name = "cycleTabPage";
			this.cycleTabPage.Size = new System.Drawing.Size(360, 238);
			this.cycleTabPage.TabIndex = 0;
			this.cycleTabPage.Text = "Cycle Related Files";
			this.cycleTabPage.UseVisualStyleBackColor = true;
			// 
			// m_cycleUnmatchedFilesCheckBox
			// 
			this.m_cycleUnmatchedFilesCheckBox.AutoSize = true;
			this.m_cycleUnmatchedFilesCheckBox.Location = new System.Drawing.Point(11, 211);
			this.m_cycleUnmatchedFilesCheckBox.Name = "m_cycleUnmatchedFilesCheckBox";
			this.m_cycleUnmatchedFilesCheckBox.Size = new System.Drawing.Size(228, 17);
			this.m_cycleUnmatchedFilesCheckBox.TabIndex = 8;
			this.m_cycleUnmatchedFilesCheckBox.Text = "Cycle files that have no matched extension";
			this.m_cycleUnmatchedFilesCheckBox.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Files will be cycled through according to this list of file extensions.";
			// 
			// clearExtensionsButton
			// 
			this.clearExtensionsButton.Location = new System.Drawing.Point(280, 157);
			this.clearExtensionsButton.Name = "clearExtensionsButton";
			this.clearExtensionsButton.Size = new System.Drawing.Size(75, 23);
			this.clearExtensionsButton.TabIndex = 6;
			this.clearExtensionsButton.Text = "Clear";
			this.clearExtensionsButton.Click += new System.EventHandler(this.OnClearExtensions);
			// 
			// defaultExtensionsButton
			// 
			this.defaultExtensionsButton.Location = new System.Drawing.Point(280, 183);
			this.defaultExtensionsButton.Name = "defaultExtensionsButton";
			this.defaultExtensionsButton.Size = new System.Drawing.Size(75, 23);
			this.defaultExtensionsButton.TabIndex = 7;
			this.defaultExtensionsButton.Text = "Default";
			this.defaultExtensionsButton.Click += new System.EventHandler(this.OnDefaultExtensions);
			// 
			// findFilesTabPage
			// 
			this.findFilesTabPage.Controls.Add(this.groupBox3);
			this.findFilesTabPage.Controls.Add(this.groupBox1);
			this.findFilesTabPage.Location = new System.Drawing.Point(4, 22);
			this.findFilesTabPage.Name = "findFilesTabPage";
			this.findFilesTabPage.Size = new System.Drawing.Size(360, 238);
			this.findFilesTabPage.TabIndex = 1;
			this.findFilesTabPage.Text = "Find Files";
			this.findFilesTabPage.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_multipleFilterTermsCheckBox);
			this.groupBox3.Controls.Add(this.m_closeFindFilesAfterLocateCheckBox);
			this.groupBox3.Location = new System.Drawing.Point(14, 13);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(333, 69);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Behaviour";
			// 
			// m_closeFindFilesAfterLocateCheckBox
			// 
			this.m_closeFindFilesAfterLocateCheckBox.AutoSize = true;
			this.m_closeFindFilesAfterLocateCheckBox.Location = new System.Drawing.Point(15, 21);
			this.m_closeFindFilesAfterLocateCheckBox.Name = "m_closeFindFilesAfterLocateCheckBox";
			this.m_closeFindFilesAfterLocateCheckBox.Size = new System.Drawing.Size(266, 17);
			this.m_closeFindFilesAfterLocateCheckBox.TabIndex = 0;
			this.m_closeFindFilesAfterLocateCheckBox.Text = "Close dialog following \"Locate in Solution Explorer\"";
			this.m_closeFindFilesAfterLocateCheckBox.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.resetFindFilesSizesButton);
			this.groupBox1.Controls.Add(this.saveFindFilesSizesCheckBox);
			this.groupBox1.Location = new System.Drawing.Point(14, 88);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(333, 76);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Dialog Properties";
			// 
			// resetFindFilesSizesButton
			// 
			this.resetFindFilesSizesButton.Enabled = false;
			this.resetFindFilesSizesButton.Location = new System.Drawing.Point(15, 42);
			this.resetFindFilesSizesButton.Name = "resetFindFilesSizesButton";
			this.resetFindFilesSizesButton.Size = new System.Drawing.Size(75, 23);
			this.resetFindFilesSizesButton.TabIndex = 1;
			this.resetFindFilesSizesButton.Text = "Reset Sizes";
			this.resetFindFilesSizesButton.UseVisualStyleBackColor = true;
			this.resetFindFilesSizesButton.Click += new System.EventHandler(this.OnResetFindFilesSizes);
			// 
			// saveFindFilesSizesCheckBox
			// 
			this.saveFindFilesSizesCheckBox.AutoSize = true;
			this.saveFindFilesSizesCheckBox.Location = new System.Drawing.Point(15, 20);
			this.saveFindFilesSizesCheckBox.Name = "saveFindFilesSizesCheckBox";
			this.saveFindFilesSizesCheckBox.Size = new System.Drawing.Size(220, 17);
			this.saveFindFilesSizesCheckBox.TabIndex = 0;
			this.saveFindFilesSizesCheckBox.Text = "Remember dialog size and column widths";
			this.saveFindFilesSizesCheckBox.UseVisualStyleBackColor = true;
			// 
			// miscTabPage
			// 
			this.miscTabPage.Controls.Add(this.groupBox2);
			this.miscTabPage.Location = new System.Drawing.Point(4, 22);
			this.miscTabPage.Name = "miscTabPage";
			this.miscTabPage.Size = new System.Drawing.Size(360, 238);
			this.miscTabPage.TabIndex = 2;
			this.miscTabPage.Text = "Miscellaneous";
			this.miscTabPage.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.viewLogFilesButton);
			this.groupBox2.Controls.Add(this.enableLoggingCheckBox);
			this.groupBox2.Location = new System.Drawing.Point(13, 13);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(333, 76);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Logging";
			// 
			// viewLogFilesButton
			// 
			this.viewLogFilesButton.Enabled = false;
			this.viewLogFilesButton.Location = new System.Drawing.Point(15, 42);
			this.viewLogFilesButton.Name = "viewLogFilesButton";
			this.viewLogFilesButton.Size = new System.Drawing.Size(92, 23);
			this.viewLogFilesButton.TabIndex = 1;
			this.viewLogFilesButton.Text = "View Log Files";
			this.viewLogFilesButton.UseVisualStyleBackColor = true;
			this.viewLogFilesButton.Click += new System.EventHandler(this.OnClickViewLogFiles);
			// 
			// enableLoggingCheckBox
			// 
			this.enableLoggingCheckBox.AutoSize = true;
			this.enableLoggingCheckBox.Location = new System.Drawing.Point(15, 20);
			this.enableLoggingCheckBox.Name = "enableLoggingCheckBox";
			this.enableLoggingCheckBox.Size = new System.Drawing.Size(173, 17);
			this.enableLoggingCheckBox.TabIndex = 0;
			this.enableLoggingCheckBox.Text = "Enable logging (for diagnostics)";
			this.enableLoggingCheckBox.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(224, 288);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(304, 288);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			// 
			// copyright_
			// 
			this.copyright_.Location = new System.Drawing.Point(48, 280);
			this.copyright_.Name = "copyright_";
			this.copyright_.Size = new System.Drawing.Size(150, 16);
			this.copyright_.TabIndex = 3;
			this.copyright_.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// homepage_
			// 
			this.homepage_.Location = new System.Drawing.Point(48, 296);
			this.homepage_.Name = "homepage_";
			this.homepage_.Size = new System.Drawing.Size(150, 16);
			this.homepage_.TabIndex = 4;
			this.homepage_.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.homepage_.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHomepageClicked);
			// 
			// logo_
			// 
			this.logo_.Image = ((System.Drawing.Image)(resources.GetObject("logo_.Image")));
			this.logo_.Location = new System.Drawing.Point(8, 280);
			this.logo_.Name = "logo_";
			this.logo_.Size = new System.Drawing.Size(32, 32);
			this.logo_.TabIndex = 9;
			this.logo_.TabStop = false;
			// 
			// m_multipleFilterTermsCheckBox
			// 
			this.m_multipleFilterTermsCheckBox.AutoSize = true;
			this.m_multipleFilterTermsCheckBox.Location = new System.Drawing.Point(15, 42);
			this.m_multipleFilterTermsCheckBox.Name = "m_multipleFilterTermsCheckBox";
			this.m_multipleFilterTermsCheckBox.Size = new System.Drawing.Size(279, 17);
			this.m_multipleFilterTermsCheckBox.TabIndex = 1;
			this.m_multipleFilterTermsCheckBox.Text = "Allow multiple search terms (separated by whitespace)";
			this.m_multipleFilterTermsCheckBox.UseVisualStyleBackColor = true;
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(386, 320);
			this.Controls.Add(this.copyright_);
			this.Controls.Add(this.homepage_);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.optionsTab);
			this.Controls.Add(this.logo_);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "VSAid: Options";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.optionsTab.ResumeLayout(false);
			this.cycleTabPage.ResumeLayout(false);
			this.cycleTabPage.PerformLayout();
			this.findFilesTabPage.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.miscTabPage.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.logo_)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void updateExtensionsButtons()
		{
			ListBox.SelectedIndexCollection selected = extensionListBox.SelectedIndices;

			bool enabled = selected.Count > 0;
			moveExtensionUpButton.Enabled = enabled && !selected.Contains(0);
			moveExtensionDownButton.Enabled = enabled && !selected.Contains(extensionListBox.Items.Count - 1);
			removeExtensionButton.Enabled = enabled;

			clearExtensionsButton.Enabled = extensionListBox.Items.Count > 0;
		}

		//
		//	Event Handlers
		//
		private void OnHomepageClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			int index = homepage_.Links.IndexOf(e.Link);
			homepage_.Links[index].Visited = true;

			System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
		}

		private void OnExtensionSelected(object sender, System.EventArgs e)
		{
			updateExtensionsButtons();
		}

		private void OnMoveExtensionUp(object sender, System.EventArgs e)
		{
			int index = extensionListBox.SelectedIndex;
			string value = (string)extensionListBox.Items[index];

			extensionListBox.Items.RemoveAt(index);
			extensionListBox.Items.Insert(index - 1, value);

			extensionListBox.SelectedIndex = index - 1;
		}
		
		private void OnMoveExtensionDown(object sender, System.EventArgs e)
		{
			int index = extensionListBox.SelectedIndex;
			string value = (string)extensionListBox.Items[index];

			extensionListBox.Items.RemoveAt(index);
			extensionListBox.Items.Insert(index + 1, value);

			extensionListBox.SelectedIndex = index + 1;
		}

		private void OnAddExtension(object sender, System.EventArgs e)
		{
			InputTextForm addExtensionForm = new InputTextForm("Add File Extension");
			addExtensionForm.setFilter(new char[] { '\\', '/', ':', '*', '?', '\"', '<', '>', '|' }, "A file name cannot contain any of the following characters:\n\n\t\\ / : * ? \" < > |");
            
			if(addExtensionForm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				extensionListBox.Items.Add(addExtensionForm.Result);

				if(extensionListBox.SelectedIndices.Count == 0) {
					extensionListBox.SelectedIndex = extensionListBox.Items.Count - 1;
				}
			}
			addExtensionForm.Dispose();
			
			updateExtensionsButtons();
		}
		
		private void OnRemoveExtension(object sender, System.EventArgs e)
		{
			int lastIndex = -1;
			
			foreach(int index in new System.Collections.ArrayList(extensionListBox.SelectedIndices)) {
				extensionListBox.Items.RemoveAt(index);
				lastIndex = index;
			}

			extensionListBox.ClearSelected();
			
			// Restore selection
			if(lastIndex >= 0 && extensionListBox.Items.Count > 0) {
				extensionListBox.SelectedIndex = Math.Min(lastIndex, extensionListBox.Items.Count - 1);
			}
			
			updateExtensionsButtons();
		}

		private void OnClearExtensions(object sender, System.EventArgs e)
		{
			extensionListBox.Items.Clear();
			
			updateExtensionsButtons();
		}

		private void OnDefaultExtensions(object sender, System.EventArgs e)
		{
			extensionListBox.Items.Clear();
			extensionListBox.Items.AddRange(Settings.DefaultCycleExtensions);
			
			updateExtensionsButtons();
		}
		
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(DialogResult == DialogResult.OK) {
				bool valid = true;
				
				if(extensionListBox.Items.Count == 0) {
					string message = "The list of file extensions for the Cycle Related Files\n";
					message += "command is empty.\n\n";
					message += "Would you like to accept these settings anyway?";
					valid =	MessageBox.Show(message, "Continue Without File Extensions?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
				}
				
				if(valid) {
					string[] extensions = new string[extensionListBox.Items.Count];
					extensionListBox.Items.CopyTo(extensions, 0);
					Settings.CycleExtensions = extensions;
					Settings.CycleUnmatchedFiles = m_cycleUnmatchedFilesCheckBox.Checked;
					Settings.FileFinderSettings.CloseOnLocate = m_closeFindFilesAfterLocateCheckBox.Checked;
					Settings.FileFinderSettings.MultipleFilterTerms = m_multipleFilterTermsCheckBox.Checked;
					Settings.FileFinderSettings.PreserveSizes = saveFindFilesSizesCheckBox.Checked;
					Settings.LoggingEnabled = enableLoggingCheckBox.Checked;
					Settings.Save();
				} else {
					e.Cancel = true;
				}
			}
		}

		private void OnResetFindFilesSizes(object sender, System.EventArgs e)
		{
			Settings.FileFinderSettings.ResetSizes();
			resetFindFilesSizesButton.Enabled = false;
		}

        private void OnClickViewLogFiles(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", Logger.LoggingFolder);
        }
	}
}
