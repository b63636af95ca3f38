/*
 * A modal dialog that gathers a server's name, host, port, user name and password. The caller
 * fills the public text boxes before ShowDialog and reads them after it returns OK. Only
 * btnOK_Click sets OK, and Enter reaches it because btnOK is the AcceptButton; Cancel and Escape
 * close with Cancel through btnCancel's DialogResult.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ZalriNia.CameraStatusReport.Properties;

namespace ZalriNia.CameraStatusReport {
	/// <summary>
	/// The server dialog. The caller fills and reads the text boxes.
	/// </summary>
	public class AddHost : Form {

		public AddHost() {
			InitializeComponent();
		}

		/// <summary>
		/// Closes with OK only when the host is given and the port is empty or a whole number from
		/// 1 to 65535. Otherwise it lists what is wrong and stays open.
		/// </summary>
		private void btnOK_Click(Object sender, EventArgs e) {
			string errors = "";
			Int32 port;

			// Host is trimmed only for this test; the text is kept as typed.
			if(txtHost.Text.Trim() == "") {
				errors += "\n- Host must not be empty.";
			}
			// NumberStyles.None refuses signs, spaces and separators, so "+80" fails, "0" and
			// "70000" parse but miss the range, and "8080" passes.
			if(txtPort.Text != "" && !(Int32.TryParse(txtPort.Text, NumberStyles.None, CultureInfo.InvariantCulture, out port) && port >= 1 && port <= 65535)) {
				errors += "\n- Port must be a whole number from 1 to 65535.";
			}

			if(errors != "") {
				MessageBox.Show(Resources.AddHost_ValidationErrors + errors, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			} else {
				// btnOK has no DialogResult of its own, so setting it here is what closes the
				// form.
				this.DialogResult = DialogResult.OK;
			}
		}

		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelHost;
		private System.Windows.Forms.Label labelPort;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.Label labelPassword;
		public System.Windows.Forms.TextBox txtName;
		public System.Windows.Forms.TextBox txtHost;
		public System.Windows.Forms.TextBox txtPort;
		public System.Windows.Forms.TextBox txtUserName;
		public System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private void InitializeComponent() {
			this.labelName = new System.Windows.Forms.Label();
			this.labelHost = new System.Windows.Forms.Label();
			this.labelPort = new System.Windows.Forms.Label();
			this.labelUserName = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtHost = new System.Windows.Forms.TextBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(82, 20);
			this.labelName.Text = "Name:";
			// 
			// labelHost
			// 
			this.labelHost.Location = new System.Drawing.Point(12, 43);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(82, 20);
			this.labelHost.Text = "Host:";
			// 
			// labelPort
			// 
			this.labelPort.Location = new System.Drawing.Point(12, 71);
			this.labelPort.Name = "labelPort";
			this.labelPort.Size = new System.Drawing.Size(82, 20);
			this.labelPort.Text = "Port:";
			// 
			// labelUserName
			// 
			this.labelUserName.Location = new System.Drawing.Point(12, 99);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.Size = new System.Drawing.Size(82, 20);
			this.labelUserName.Text = "User name:";
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(12, 127);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(82, 20);
			this.labelPassword.Text = "Password:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(100, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(222, 20);
			// 
			// txtHost
			// 
			this.txtHost.Location = new System.Drawing.Point(100, 40);
			this.txtHost.Name = "txtHost";
			this.txtHost.Size = new System.Drawing.Size(222, 20);
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(100, 68);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(80, 20);
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(100, 96);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(222, 20);
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(100, 124);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(222, 20);
			this.txtPassword.UseSystemPasswordChar = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(156, 160);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 25);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(242, 160);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.Text = "Cancel";
			// 
			// AddHost
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(334, 197);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelHost);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.labelUserName);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtHost);
			this.Controls.Add(this.txtPort);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddHost";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Server";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
