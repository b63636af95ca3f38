/*
 * A modal dialog that asks for new credentials after a server refuses them. The caller sets
 * server, username and password before ShowDialog, because Load copies them into the controls.
 * Retry's click handler copies the typed text back before the form closes with Retry, while Ignore
 * and Cancel leave the fields as the caller set them.
 */
using System;
using System.Windows.Forms;

namespace ZalriNia.CameraStatusReport {
	/// <summary>
	/// Shown when a server refuses the user name or password. Retry hands the typed credentials
	/// back in username and password, Ignore reports the failure and Cancel stops the scan.
	/// </summary>
	public class ConnectionError : Form {

		public string server = "";
		public string username = "";
		public string password = "";

		public ConnectionError() {
			InitializeComponent();
		}

		private void ConnectionError_Load(Object sender, EventArgs e) {
			labelServer.Text = server;
			txtUserName.Text = username;
			txtPassword.Text = password;
		}

		private void btnRetry_Click(Object sender, EventArgs e) {
			username = txtUserName.Text;
			password = txtPassword.Text;
		}

		private System.Windows.Forms.Label labelServer;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button btnRetry;
		private System.Windows.Forms.Button btnIgnore;
		private System.Windows.Forms.Button btnCancel;

		private void InitializeComponent() {
			this.labelServer = new System.Windows.Forms.Label();
			this.labelUserName = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnRetry = new System.Windows.Forms.Button();
			this.btnIgnore = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelServer
			// 
			this.labelServer.Location = new System.Drawing.Point(12, 9);
			this.labelServer.Name = "labelServer";
			this.labelServer.Size = new System.Drawing.Size(360, 60);
			// 
			// labelUserName
			// 
			this.labelUserName.Location = new System.Drawing.Point(12, 78);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.Size = new System.Drawing.Size(82, 20);
			this.labelUserName.Text = "User name:";
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(12, 106);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(82, 20);
			this.labelPassword.Text = "Password:";
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(100, 75);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(272, 20);
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(100, 103);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(272, 20);
			this.txtPassword.UseSystemPasswordChar = true;
			// 
			// btnRetry
			// 
			this.btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btnRetry.Location = new System.Drawing.Point(110, 140);
			this.btnRetry.Name = "btnRetry";
			this.btnRetry.Size = new System.Drawing.Size(80, 25);
			this.btnRetry.Text = "Retry";
			this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
			// 
			// btnIgnore
			// 
			this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.btnIgnore.Location = new System.Drawing.Point(201, 140);
			this.btnIgnore.Name = "btnIgnore";
			this.btnIgnore.Size = new System.Drawing.Size(80, 25);
			this.btnIgnore.Text = "Ignore";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(292, 140);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.Text = "Cancel";
			// 
			// ConnectionError
			// 
			this.AcceptButton = this.btnRetry;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 177);
			this.Controls.Add(this.labelServer);
			this.Controls.Add(this.labelUserName);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.btnRetry);
			this.Controls.Add(this.btnIgnore);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectionError";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connection error";
			this.Load += new System.EventHandler(this.ConnectionError_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
