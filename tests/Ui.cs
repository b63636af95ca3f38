using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalriNia.CameraStatusReport;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>
	/// Starts the program through its entry point, as the README does, on a thread of its own, and
	/// plays the steps from a timer on that thread like a user: a step returns false to be tried
	/// again on the next tick. The last step closes the Main window, which ends the program.
	/// </summary>
	static class Ui {
		public static string Run(string servers, params Func<bool>[] steps) {
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "servers.txt"), servers);
			Environment.SetEnvironmentVariable("DVRKIT_SERVERS", Path.Combine(folder, "servers.txt"));
			HTMLReport.ServersResultsArray.Clear();
			Exception failure = null;
			int done = 0;
			Thread thread = new Thread(() => {
				Queue<Func<bool>> queue = new Queue<Func<bool>>(steps);
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
				timer.Tick += delegate {
					try {
						if(queue.Count > 0 && queue.Peek()()) {
							queue.Dequeue();
							done++;
						}
					} catch(Exception e) {
						failure = e;
						queue.Clear();
						Application.Exit();
					}
				};
				timer.Start();
				typeof(Main).Assembly.EntryPoint.Invoke(null, new object[] { new string[] { folder } });
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// A scan that has to wait for Progress's 30-second timeout is too slow.
			bool ended = thread.Join(TimeSpan.FromSeconds(25));
			if(failure != null) {
				throw new Exception("step " + (done + 1) + " failed", failure);
			}
			Assert.True(ended, "the program did not end; steps done: " + done);
			return folder;
		}

		public static T Open<T>() where T : Form {
			return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
		}

		public static T Find<T>(Control form, string name) where T : Control {
			return (T)form.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Waits for a form of type T that fits, then acts on it.
		/// </summary>
		public static Func<bool> On<T>(Func<T, bool> fits, Action<T> act) where T : Form {
			return () => {
				T form = Open<T>();
				if(form == null || !fits(form)) {
					return false;
				}
				act(form);
				return true;
			};
		}

		public static Func<bool> On<T>(Action<T> act) where T : Form {
			return On<T>(f => true, act);
		}

		/// <summary>
		/// Clicks later, from the message loop, so that a dialog it opens doesn't hold the steps.
		/// </summary>
		public static void Click(Form form, string button) {
			Button target = Find<Button>(form, button);
			form.BeginInvoke((MethodInvoker)delegate { target.PerformClick(); });
		}

		/// <summary>
		/// Waits for a message box, checks its text and answers it.
		/// </summary>
		public static Func<bool> Box(string part, string answer) {
			return On<Form>(f => f.GetType().Name == "MessageBoxForm", box => {
				string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
				Assert.Contains(part, text);
				Button button = box.Controls.OfType<Button>().First(b => b.Text == answer);
				box.BeginInvoke((MethodInvoker)delegate { button.PerformClick(); });
			});
		}

		public static Func<bool> Scan(params string[] options) {
			return On<Main>(main => {
				foreach(string option in options) {
					Find<CheckBox>(main, option).Checked = true;
				}
				Click(main, "btnScan");
			});
		}

		public static Func<bool> ShowResults() {
			return On<Progress>(p => p.bScanIsFinished, p => Click(p, "btnCancelFinish"));
		}

		/// <summary>
		/// Where no browser can be started, SaveReport says where the report is.
		/// </summary>
		public static Func<bool> ReportSaved() {
			return Box("manually", "OK");
		}

		public static Func<bool> Close() {
			return On<Main>(main => Application.OpenForms.Count == 1, main => main.Close());
		}
	}
}
