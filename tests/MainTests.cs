/*
 * Drives the Main window through Ui.Run in two tests. In the first, the locale line of the servers
 * file must set both thread cultures. In the second, one server goes through the Add, Edit and
 * Delete dialogs while Describe checks the shared Servers.ServerConfigs against the list view.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalriNia.CameraStatusReport;

namespace Tests {
	public class MainTests {

		[Fact]
		public void StartTakesTheCultureFromTheKitsLocale() {
			Ui.Run("locale | 1031\n",
				Ui.On<Main>(main => {
					Assert.Equal(1031, Thread.CurrentThread.CurrentUICulture.LCID);
					Assert.Equal(1031, Thread.CurrentThread.CurrentCulture.LCID);
				}),
				Ui.Close());
		}

		[Fact]
		public void ServersAreAddedEditedCheckedAndDeleted() {
			// ServerConfigs is static and outlives each test, so it is emptied before the first
			// dialog opens.
			Servers.ServerConfigs.Clear();
			ListView list = null;
			Ui.Run("",
				Ui.On<Main>(main => {
					list = Ui.Find<ListView>(main, "listServers");
					Ui.Click(main, "btnAdd");
				}),
				Ui.On<AddHost>(add => {
					// Host is left empty and 65536 is one past 65535, so OK must report both
					// faults in one message and keep the dialog open.
					add.txtPort.Text = "65536";
					Ui.Click(add, "btnOK");
				}),
				Ui.Box("Host must not be empty.\n- Port must be a whole number from 1 to 65535.", "OK"),
				Ui.On<AddHost>(add => Application.OpenForms.Count == 2, add => {
					add.txtName.Text = "Hall";
					add.txtHost.Text = "dvr1";
					add.txtPort.Text = "8000";
					add.txtUserName.Text = "admin";
					add.txtPassword.Text = "secret";
					Ui.Click(add, "btnOK");
				}),
				Ui.On<Main>(main => Application.OpenForms.Count == 1, main => {
					Assert.Equal("Hall dvr1 8000 admin True", Describe(0));
					Assert.True(list.Items[0].Checked);
					// Unchecking the list item must update the stored config at once, without any
					// dialog.
					list.Items[0].Checked = false;
					Assert.False(Servers.ServerConfigs[0].Check);
					list.Items[0].Selected = true;
					Ui.Click(main, "btnEdit");
				}),
				Ui.On<AddHost>(edit => {
					Assert.Equal("Edit Server", edit.Text);
					Assert.Equal("dvr1", edit.txtHost.Text);
					Assert.Equal("secret", edit.txtPassword.Text);
					edit.txtHost.Text = "dvr2";
					// An empty port is accepted on edit and shows as a double space in Describe,
					// as in "Hall dvr2  admin False".
					edit.txtPort.Text = "";
					Ui.Click(edit, "btnOK");
				}),
				Ui.On<Main>(main => Application.OpenForms.Count == 1, main => {
					Assert.Equal("Hall dvr2  admin False", Describe(0));
					Assert.Equal("dvr2", list.Items[0].SubItems[1].Text);
					Ui.Click(main, "btnDelete");
				}),
				Ui.Box("delete this server?", "Yes"),
				Ui.On<Main>(main => Application.OpenForms.Count == 1, main => {
					Assert.Empty(Servers.ServerConfigs);
					Assert.Empty(list.Items);
				}),
				Ui.Close());
		}

		private static string Describe(int index) {
			ServerConfig itm = Servers.ServerConfigs[index];
			return string.Join(" ", itm.Name, itm.Host, itm.Port, itm.UserName, itm.Check);
		}
	}
}
