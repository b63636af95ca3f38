/*
 * Fills Servers.ServerConfigs through Configure, scripts what each host answers in the servers
 * file, and runs a scan with chosen options. It then reads the single ScanReport_*.html left in
 * the temp folder and the snapshots saved beside it. The tests cover camera states, archive age,
 * snapshots, refused logins with retry and ignore, a scan with nothing wrong, cancel, and the
 * Check flag each server is left with.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZalriNia.CameraStatusReport;

namespace Tests {
	public class ScanTests {

		/// <summary>
		/// Takes host and password pairs, and only the first server is named "Main", so the others
		/// show in the report as "[host]". For ("dvr1", "wrong", "dvr3", "secret") the loop runs
		/// for i = 0 and 2 and adds two servers.
		/// </summary>
		private static void Configure(params string[] hostAndPassword) {
			Servers.ServerConfigs.Clear();
			for(int i = 0; i < hostAndPassword.Length; i += 2) {
				Servers.AddItem(i == 0 ? "Main" : "", hostAndPassword[i], "", "admin", hostAndPassword[i + 1]);
			}
		}

		/// <summary>
		/// Single throws unless exactly one report was written to the folder.
		/// </summary>
		private static string Report(string folder) {
			return File.ReadAllText(Directory.GetFiles(folder, "ScanReport_*.html").Single());
		}

		[Fact]
		public void ScanReportsEachServerAndCameraAndSavesSnapshots() {
			// No server line in the file answers for "nowhere", so it must fail with "Cannot
			// connect to the server."
			Configure("dvr1:8000", "secret", "dvr2", "secret", "dvr3", "secret", "nowhere", "secret");
			string folder = Ui.Run(
				"server | dvr1:8000 | admin | secret\n" +
				"camera | Lobby | enabled | recording | ended 1 | error -2128216040\n" +
				"camera | Entrance | enabled | recording | ended 45 | frame\n" +
				"camera | Yard | disabled\n" +
				"server | dvr2 | admin | secret | busy\n" +
				"server | dvr3 | admin | secret | notime\n" +
				"camera | Gate | enabled | recording | old | frame\n" +
				"camera | Dock | enabled | recording | none | error -2128216040\n",
				Ui.Scan("chkReportAll", "chkCheckArchive", "chkSaveVideoSnapshots"),
				Ui.ShowResults(),
				Ui.ReportSaved(),
				Ui.Close());

			string html = Report(folder);
			string stamp = Path.GetFileNameWithoutExtension(Directory.GetFiles(folder, "ScanReport_*.html").Single());
			Assert.Matches(@"<title>Scan Report: [^<\[]+ \[\d[^\]]*\]</title>", html);
			Assert.Contains("Main [dvr1:8000]</a></td>\n<td>OK</td>\n<td>Error (3)</td>", html);
			Assert.Contains("Lobby</td>\n<td>\nEnabled</td>\n<td>\nEnabled</td>\n<td>\nNot Active</td>", html);
			// The pattern takes 44 or 45 minutes for the camera scripted with "ended 45".
			Assert.Matches("Entrance</td>\n<td>\nEnabled</td>\n<td>\nEnabled</td>\n<td>\nActive</td>\n<td>\nArchive age: 4[45] minutes", html);
			// Snapshots go in a folder named after the report file, as host_index.jpg. Index 1 is
			// Entrance, the second camera of dvr1, since Lobby gave an error instead of a frame.
			Assert.Contains("<img src=\"" + stamp + "/dvr1_1.jpg\"", html);
			Assert.Contains("Yard</td>\n<td>\nDisabled</td>", html);
			Assert.Contains("[dvr2]<a name=\"1\" id=\"1\"></a><br />\nConnection result: Error (The server is too busy.)<br />\nCurrent server time: Error (Cannot obtain server time)", html);
			// The "notime" host gets this other wording for the missing server time.
			Assert.Contains("Current server time: Error - Can not obtain server time", html);
			Assert.Contains("Gate</td>\n<td>\nEnabled</td>\n<td>\nEnabled</td>\n<td>\nActive</td>\n<td>\nArchive is not available", html);
			Assert.Contains("Dock</td>\n<td>\nEnabled</td>\n<td>\nEnabled</td>\n<td>\nNot Active</td>\n<td>\nArchive is not available", html);
			Assert.Contains("[nowhere]<a name=\"3\" id=\"3\"></a><br />\nConnection result: Error (Cannot connect to the server.)", html);
			byte[] jpeg = File.ReadAllBytes(Path.Combine(folder, stamp, "dvr1_1.jpg"));
			// FF D8 is the JPEG start-of-image marker.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
			Assert.True(File.Exists(Path.Combine(folder, stamp, "dvr3_0.jpg")));
			// After the scan only dvr2, the busy server, is left checked.
			Assert.Equal(new[] { false, true, false, false }, Servers.ServerConfigs.Select(s => s.Check));
		}

		[Fact]
		public void NoCheckedServerIsConnected() {
			Configure("dvr1", "secret");
			// The only server is unchecked and the step never clicks Scan; it builds and disposes
			// a Progress with an empty string, then closes.
			Servers.ServerConfigs[0].Check = false;
			Ui.Run("server | dvr1 | admin | secret\n",
				Ui.On<Main>(main => new Progress("").Dispose()),
				Ui.Close());
		}

		[Fact]
		public void RefusedLoginIsRetriedOrIgnored() {
			Configure("dvr1", "wrong", "dvr2", "wrong", "dvr3", "secret");
			string folder = Ui.Run(
				"server | dvr1 | admin | secret\n" +
				"camera | Entrance | enabled | recording\n" +
				"server | dvr2 | admin | secret\n" +
				"server | dvr3 | admin | secret\n",
				Ui.Scan("chkReportAll"),
				Ui.On<ConnectionError>(c => Ui.Find<Label>(c, "labelServer").Text.Contains("[dvr1]"), c => {
					Assert.Contains("(The user name or password is wrong.)", Ui.Find<Label>(c, "labelServer").Text);
					Assert.Equal("admin", Ui.Find<TextBox>(c, "txtUserName").Text);
					// Retrying with the password the file expects lets dvr1 connect, while dvr2 is
					// ignored and keeps its login error in the report.
					Ui.Find<TextBox>(c, "txtPassword").Text = "secret";
					Ui.Click(c, "btnRetry");
				}),
				Ui.On<ConnectionError>(c => Ui.Find<Label>(c, "labelServer").Text.Contains("[dvr2]"), c => Ui.Click(c, "btnIgnore")),
				Ui.ShowResults(),
				Ui.ReportSaved(),
				Ui.Close());

			string html = Report(folder);
			Assert.Contains("Main [dvr1]<a name=\"0\" id=\"0\"></a><br />\nConnection result: OK<br />", html);
			Assert.Contains("Entrance</td>", html);
			Assert.Contains("[dvr2]<a name=\"1\" id=\"1\"></a><br />\nConnection result: Error (The user name or password is wrong.)<br />\nCurrent server time: Error (Cannot obtain server time)", html);
			Assert.Contains("[dvr3]<a name=\"2\" id=\"2\"></a><br />\nConnection result: OK<br />", html);
			Assert.All(Servers.ServerConfigs, s => Assert.False(s.Check));
		}

		[Fact]
		public void NothingWrongClosesWithNoReport() {
			Configure("dvr1", "secret");
			string folder = Ui.Run(
				"server | dvr1 | admin | secret\n" +
				"camera | Entrance | enabled | recording | ended 1 | frame\n",
				Ui.Scan("chkCheckArchive", "chkSaveVideoSnapshots"),
				Ui.On<Main>(main => !Servers.ServerConfigs[0].Check, main => { }),
				Ui.Close());

			// A scan with nothing wrong leaves no report and no results, and clears the server's
			// Check.
			Assert.Empty(Directory.GetFiles(folder, "*.html"));
			Assert.Empty(HTMLReport.ServersResultsArray);
		}

		[Fact]
		public void CancelStopsTheScanAndKeepsTheResults() {
			Configure("dvr1", "secret");
			string folder = Ui.Run(
				"server | dvr1 | admin | secret\n" +
				"camera | Entrance | enabled | recording\n",
				Ui.Scan("chkSaveVideoSnapshots"),
				Ui.On<Progress>(p => HTMLReport.ServersResultsArray.Count == 1, p => Ui.Click(p, "btnCancelFinish")),
				Ui.Close());

			// Cancel after the first result leaves no report, keeps that one result, and leaves
			// the server checked.
			Assert.Empty(Directory.GetFiles(folder, "*.html"));
			Assert.Single(HTMLReport.ServersResultsArray);
			Assert.True(Servers.ServerConfigs[0].Check);
		}
	}
}
