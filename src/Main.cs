/*
 * The main window keeps listServers in step with Servers.ServerConfigs, and each item's Tag holds
 * its ServerConfig, so checking, editing and deleting act on the shared objects. Adding appends to
 * both lists and deleting removes from both, which keeps item i matched to entry i. A scan copies
 * the options into HTMLReport's static fields and runs Progress as a modal dialog. The dialog's
 * result then decides whether the results are saved, dropped or kept, and which servers are
 * unchecked by index.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZalriNia.CameraStatusReport.Properties;

namespace ZalriNia.CameraStatusReport {
	/// <summary>
	/// The list of servers to scan, the report options and the scan itself. Item i of the list
	/// shows Servers.ServerConfigs[i], so the indices in Progress.arrUncheckServers fit both.
	/// </summary>
	public class Main : Form {

		private string reportFolder = "";

		/// <summary>
		/// An empty reportFolder falls back to the working directory. It is resolved once here, so
		/// a later change of working directory doesn't move the reports.
		/// </summary>
		public Main(string reportFolder) {
			AH.Log.Debug(this, "Begin");

			InitializeComponent();
			// Kept as a full path, because the report is opened as "file://" + folder + file.
			this.reportFolder = Path.GetFullPath(reportFolder != "" ? reportFolder : ".");
			foreach(ServerConfig itm in Servers.ServerConfigs) {
				AddListItem(itm);
			}

			AH.Log.Debug(this, "End");
		}

		private void AddListItem(ServerConfig itm) {
			// The four empty strings create SubItems[0] to [3] before ShowServer writes them;
			// SubItems[0] is the item's own text.
			ListViewItem item = new ListViewItem(new string[] { "", "", "", "" });
			ShowServer(item, itm);
			listServers.Items.Add(item);
		}

		/// <summary>
		/// Everything but the password is shown.
		/// </summary>
		private void ShowServer(ListViewItem item, ServerConfig itm) {
			item.Tag = itm;
			item.SubItems[0].Text = itm.Name;
			item.SubItems[1].Text = itm.Host;
			item.SubItems[2].Text = itm.Port;
			item.SubItems[3].Text = itm.UserName;
			item.Checked = itm.Check;
		}

		/// <summary>
		/// The cast relies on every item getting its Tag from ShowServer through AddListItem.
		/// </summary>
		private void listServers_ItemChecked(Object sender, ItemCheckedEventArgs e) {
			((ServerConfig)e.Item.Tag).Check = e.Item.Checked;
		}

		private void btnAdd_Click(Object sender, EventArgs e) {
			using(AddHost addHost = new AddHost()) {
				if(addHost.ShowDialog(this) == DialogResult.OK) {
					Servers.AddItem(addHost.txtName.Text, addHost.txtHost.Text, addHost.txtPort.Text,
						addHost.txtUserName.Text, addHost.txtPassword.Text);
					// The list item is built from the last entry of ServerConfigs, so item i stays
					// matched to ServerConfigs[i] only while the new server lands at the end.
					AddListItem(Servers.ServerConfigs[Servers.ServerConfigs.Count - 1]);
				}
			}
		}

		/// <summary>
		/// Changes the selected server in place; its Check stays as it is.
		/// </summary>
		private void btnEdit_Click(Object sender, EventArgs e) {
			// MultiSelect is false, so at most one item is selected; without a selection nothing
			// happens.
			if(listServers.SelectedItems.Count > 0) {
				ListViewItem item = listServers.SelectedItems[0];
				ServerConfig itm = (ServerConfig)item.Tag;
				using(AddHost addHost = new AddHost()) {
					addHost.Text = Resources.Main_EditServer;
					addHost.txtName.Text = itm.Name;
					addHost.txtHost.Text = itm.Host;
					addHost.txtPort.Text = itm.Port;
					addHost.txtUserName.Text = itm.UserName;
					// The password is loaded masked, so pressing OK without touching it keeps the
					// old one.
					addHost.txtPassword.Text = itm.Password;
					if(addHost.ShowDialog(this) == DialogResult.OK) {
						itm.Name = addHost.txtName.Text;
						itm.Host = addHost.txtHost.Text;
						itm.Port = addHost.txtPort.Text;
						itm.UserName = addHost.txtUserName.Text;
						itm.Password = addHost.txtPassword.Text;
						ShowServer(item, itm);
					}
				}
			}
		}

		private void btnDelete_Click(Object sender, EventArgs e) {
			if(listServers.SelectedItems.Count > 0 && MessageBox.Show(Resources.Main_ConfirmDelete, this.Text,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				ListViewItem item = listServers.SelectedItems[0];
				// Both removals are by reference and keep the remaining items aligned by index.
				Servers.ServerConfigs.Remove((ServerConfig)item.Tag);
				listServers.Items.Remove(item);
			}
		}

		/// <summary>
		/// OK ("Show results") saves and opens the report. No (nothing to report) drops the
		/// results, and Cancel keeps them for the next report. The scanned servers are unchecked
		/// after any result; the busy ones stay checked.
		/// </summary>
		private void btnScan_Click(Object sender, EventArgs e) {
			AH.Log.Debug(this, "Begin");

			// Progress divides by the number of checked servers.
			if(Servers.ServersCheckCount() > 0) {
				HTMLReport.ReportAll = chkReportAll.Checked;
				HTMLReport.CheckArchive = chkCheckArchive.Checked;
				// The control allows 0 to 100000 with a default of 30, so the cast to int is
				// exact.
				HTMLReport.ArchiveAgeLimitMinutes = (int)numArchiveAgeLimit.Value;
				HTMLReport.SaveVideoSnapshots = chkSaveVideoSnapshots.Checked;

				using(Progress progress = new Progress(reportFolder)) {
					DialogResult result = progress.ShowDialog(this);
					if(result == DialogResult.OK) {
						HTMLReport.SaveReport(reportFolder, progress.sReportStamp, progress.sReportDateLabel, progress.sReportTimeLabel);
					} else if(result == DialogResult.No) {
						// Cancel falls through both branches, and ServersResultsArray keeps its
						// results for the next report.
						HTMLReport.ServersResultsArray.Clear();
					}
					// listServers_ItemChecked unchecks the ServerConfig too.
					foreach(Int32 index in progress.arrUncheckServers) {
						listServers.Items[index].Checked = false;
					}
				}
			}

			AH.Log.Debug(this, "End");
		}

		private System.Windows.Forms.ListView listServers;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnHost;
		private System.Windows.Forms.ColumnHeader columnPort;
		private System.Windows.Forms.ColumnHeader columnUserName;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnScan;
		private System.Windows.Forms.CheckBox chkReportAll;
		private System.Windows.Forms.CheckBox chkCheckArchive;
		private System.Windows.Forms.NumericUpDown numArchiveAgeLimit;
		private System.Windows.Forms.CheckBox chkSaveVideoSnapshots;

		private void InitializeComponent() {
			this.listServers = new System.Windows.Forms.ListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnHost = new System.Windows.Forms.ColumnHeader();
			this.columnPort = new System.Windows.Forms.ColumnHeader();
			this.columnUserName = new System.Windows.Forms.ColumnHeader();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnScan = new System.Windows.Forms.Button();
			this.chkReportAll = new System.Windows.Forms.CheckBox();
			this.chkCheckArchive = new System.Windows.Forms.CheckBox();
			this.numArchiveAgeLimit = new System.Windows.Forms.NumericUpDown();
			this.chkSaveVideoSnapshots = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numArchiveAgeLimit)).BeginInit();
			this.SuspendLayout();
			// 
			// listServers
			// 
			this.listServers.CheckBoxes = true;
			this.listServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnName, this.columnHost, this.columnPort, this.columnUserName });
			this.listServers.FullRowSelect = true;
			this.listServers.HideSelection = false;
			this.listServers.Location = new System.Drawing.Point(12, 12);
			this.listServers.MultiSelect = false;
			this.listServers.Name = "listServers";
			this.listServers.Size = new System.Drawing.Size(460, 200);
			this.listServers.View = System.Windows.Forms.View.Details;
			this.listServers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listServers_ItemChecked);
			// 
			// columnName
			// 
			this.columnName.Text = "Name";
			this.columnName.Width = 140;
			// 
			// columnHost
			// 
			this.columnHost.Text = "Host";
			this.columnHost.Width = 140;
			// 
			// columnPort
			// 
			this.columnPort.Text = "Port";
			this.columnPort.Width = 60;
			// 
			// columnUserName
			// 
			this.columnUserName.Text = "User name";
			this.columnUserName.Width = 100;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(484, 12);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(88, 25);
			this.btnAdd.Text = "Add...";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(484, 43);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(88, 25);
			this.btnEdit.Text = "Edit...";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(484, 74);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(88, 25);
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnScan
			// 
			this.btnScan.Location = new System.Drawing.Point(484, 187);
			this.btnScan.Name = "btnScan";
			this.btnScan.Size = new System.Drawing.Size(88, 25);
			this.btnScan.Text = "Scan";
			this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
			// 
			// chkReportAll
			// 
			this.chkReportAll.Location = new System.Drawing.Point(12, 222);
			this.chkReportAll.Name = "chkReportAll";
			this.chkReportAll.Size = new System.Drawing.Size(220, 20);
			this.chkReportAll.Text = "Report all cameras";
			// 
			// chkCheckArchive
			// 
			this.chkCheckArchive.Location = new System.Drawing.Point(12, 246);
			this.chkCheckArchive.Name = "chkCheckArchive";
			this.chkCheckArchive.Size = new System.Drawing.Size(220, 20);
			this.chkCheckArchive.Text = "Check archive, age limit (minutes):";
			// 
			// numArchiveAgeLimit
			// 
			this.numArchiveAgeLimit.Location = new System.Drawing.Point(238, 246);
			this.numArchiveAgeLimit.Maximum = new decimal(100000);
			this.numArchiveAgeLimit.Name = "numArchiveAgeLimit";
			this.numArchiveAgeLimit.Size = new System.Drawing.Size(70, 20);
			this.numArchiveAgeLimit.Value = new decimal(30);
			// 
			// chkSaveVideoSnapshots
			// 
			this.chkSaveVideoSnapshots.Location = new System.Drawing.Point(12, 270);
			this.chkSaveVideoSnapshots.Name = "chkSaveVideoSnapshots";
			this.chkSaveVideoSnapshots.Size = new System.Drawing.Size(220, 20);
			this.chkSaveVideoSnapshots.Text = "Save video snapshots";
			// 
			// Main
			// 
			this.ClientSize = new System.Drawing.Size(584, 302);
			this.Controls.Add(this.listServers);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnScan);
			this.Controls.Add(this.chkReportAll);
			this.Controls.Add(this.chkCheckArchive);
			this.Controls.Add(this.numArchiveAgeLimit);
			this.Controls.Add(this.chkSaveVideoSnapshots);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Main";
			this.Text = "Camera Status Report";
			((System.ComponentModel.ISupportInitialize)(this.numArchiveAgeLimit)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
