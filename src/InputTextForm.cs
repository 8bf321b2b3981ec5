/*
 * Modal one-line text prompt. OK is refused while the box is empty, and a text holding any
 * character given to setFilter shows the filter message and keeps the dialog open.
 */
using System;
using System.Windows.Forms;

namespace VSAid
{
	//
	//	Dialog asking for a line of text
	//
	internal class InputTextForm : Form
	{
		private System.Windows.Forms.TextBox m_textBox;
		private System.Windows.Forms.Button m_okButton;
		private System.Windows.Forms.Button m_cancelButton;
		/// <summary>
		/// Starts empty, so until setFilter is called IndexOfAny finds nothing and only the empty
		/// check applies.
		/// </summary>
		private char[] m_filterCharacters = new char[] { };
		private string m_filterMessage;

		public InputTextForm(string title)
		{
			InitializeComponent();

			this.Text = title;
		}

		public string Result
		{
			get { return m_textBox.Text; }
		}

		public void setFilter(char[] characters, string message)
		{
			m_filterCharacters = characters;
			m_filterMessage = message;
		}

		private void InitializeComponent()
		{
			this.m_textBox = new System.Windows.Forms.TextBox();
			this.m_okButton = new System.Windows.Forms.Button();
			this.m_cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_textBox
			// 
			this.m_textBox.Location = new System.Drawing.Point(8, 8);
			this.m_textBox.Name = "m_textBox";
			this.m_textBox.Size = new System.Drawing.Size(232, 20);
			this.m_textBox.TabIndex = 0;
			// 
			// m_okButton
			// 
			this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_okButton.Location = new System.Drawing.Point(84, 36);
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.Size = new System.Drawing.Size(75, 23);
			this.m_okButton.TabIndex = 1;
			this.m_okButton.Text = "OK";
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancelButton.Location = new System.Drawing.Point(165, 36);
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_cancelButton.TabIndex = 2;
			this.m_cancelButton.Text = "Cancel";
			// 
			// InputTextForm
			// 
			this.AcceptButton = this.m_okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_cancelButton;
			this.ClientSize = new System.Drawing.Size(248, 67);
			this.Controls.Add(this.m_textBox);
			this.Controls.Add(this.m_okButton);
			this.Controls.Add(this.m_cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputTextForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		//
		//	Event Handlers
		//
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(DialogResult == DialogResult.OK) {
				// An empty text is not accepted, nor one holding a filtered character
				if(m_textBox.Text.Length == 0) {
					e.Cancel = true;
				} else if(m_textBox.Text.IndexOfAny(m_filterCharacters) >= 0) {
					MessageBox.Show(m_filterMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					e.Cancel = true;
				}
			}
		}
	}
}
