/*
 * Scans the checked servers in Servers.ServerConfigs one at a time through the client kit control,
 * and appends one ServerResults entry per server to HTMLReport.ServersResultsArray. The
 * constructor calls Start, which connects to the first checked server; after that, the kit events
 * drive the scan. OnServerConnected inspects the cameras and may start live view for snapshots.
 * OnSample, OnNotification or the 30-second Timeout mark those cameras done, and the server is
 * disconnected once none remain. OnServerDisconnected then moves to the next checked server or
 * calls Finish. The handlers share the static connection state, camList and iCurrServerID, and
 * they treat the last report entry as the current server's.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using ZalriNia.CameraStatusReport.Properties;

namespace ZalriNia.CameraStatusReport {
	public class Progress : Form {

		/// <summary>
		/// Zero is the status the kit events report on success; any other value is turned into text
		/// with GetExceptionDescription.
		/// </summary>
		private static Int64 RES_SUCCESS = 0L;
		/// <summary>
		/// When a server disconnects without ever connecting and reports this status, ErrorMessage
		/// asks the user for new credentials instead of logging a failure.
		/// </summary>
		private static Int64 AUTHENTIFICATION_ERROR = -2128216062L;
		/// <summary>
		/// The kit gives status codes as signed 32-bit values, so this one is negative like
		/// AUTHENTIFICATION_ERROR.
		/// </summary>
		private static Int64 TOO_BUSY = -2130313190L;

		/// <summary>
		/// Only one kit server object exists at a time: ConnectToServer removes the previous one,
		/// and Finish and the cancel button remove it too.
		/// </summary>
		private static DVRClientKitModule.ICkServer currServer = null;
		/// <summary>
		/// Reset for each new server object so that OnServerDisconnected handles only that server's
		/// first disconnect event.
		/// </summary>
		private static Boolean currServerDone = false;
		/// <summary>
		/// Set only when OnServerConnected got a success status, and cleared on disconnect. It
		/// decides whether a disconnect ends a scanned server or a failed connection.
		/// </summary>
		private static Boolean bConnected = false;

		/// <summary>
		/// Index into Servers.ServerConfigs of the server being scanned, or -1 for none;
		/// AddReportEntry and ErrorMessage index the list with it.
		/// </summary>
		private Int32 iCurrServerID = -1;

		/// <summary>
		/// Cameras on the current server that wait for a snapshot; cleared on every successful
		/// connect.
		/// </summary>
		private static System.Collections.ArrayList camList = new System.Collections.ArrayList();
		/// <summary>
		/// Indexes of servers whose disconnect status was anything other than TOO_BUSY.
		/// </summary>
		public System.Collections.ArrayList arrUncheckServers = new System.Collections.ArrayList();

		/// <summary>
		/// Also names the subfolder of reportFolder where SaveFile writes snapshots.
		/// </summary>
		public string sReportStamp = "";
		public string sReportDateLabel = "";
		public string sReportTimeLabel = "";

		public Boolean bError;
		public Boolean bCamError;
		public Boolean bScanIsFinished;

		private string reportFolder = "";
		public Progress(string reportFolder) {
			AH.Log.Debug(this, "Begin");

			InitializeComponent();
			DateTime dateTime = DateTime.Now;
			this.reportFolder = reportFolder;
			// Year, month, day and hour are not padded, while minute and second are zero-padded,
			// so a time of 9:05:07 ends the stamp with "_9-05-07".
			this.sReportStamp = "ScanReport_" + dateTime.Year + "_" + dateTime.Month + "_" + dateTime.Day + "_" +
			(dateTime.Hour) + "-" + ((dateTime.Minute < 10) ? "0" + dateTime.Minute : dateTime.Minute.ToString()) + "-" 
			+ ((dateTime.Second < 10) ? "0" + dateTime.Second : dateTime.Second.ToString());
			this.sReportDateLabel = dateTime.ToLongDateString();
			this.sReportTimeLabel = dateTime.ToLongTimeString();
			// The scan begins during construction; everything after the first Connect call runs in
			// the kit event handlers.
			Start();

			AH.Log.Debug(this, "End");
		}

		/**
		 * Connects to the first server
		 */
		public void Start() {
			AH.Log.Debug(this, "Begin");
			
			iCurrServerID = -1;
			bConnected = false;
			currServer = null;

			// If no server is checked, no connection starts here.
			ServerConfig itm = GetFirstServer();
			if(itm != null) {
				ConnectToServer(itm);
			}

			AH.Log.Debug(this, "End");
		}

		/**
		 * Connects to supplied server
		 */
		private void ConnectToServer(ServerConfig itm) {
			AH.Log.Debug(this, "Begin");

			// The old server object is removed before a new one is made, which also covers a Retry
			// from ErrorMessage on the same server.
			if(currServer != null) {
				oCDVRClientKit.RemoveServer(currServer);
			}

			//  Create new server object.
			currServer = oCDVRClientKit.CreateServer("");
			currServerDone = false;

			//  Set server address, user name and password.
			currServer.Host = itm.Host;

			// The port is appended as "host:port"; OnServerConnected cuts the host at ':' again
			// when it builds snapshot file names.
			if(itm.Port != "") {
				currServer.Host += ":" + itm.Port;
			}

			currServer.UserName = itm.UserName;
			currServer.UserPassword = itm.Password;

			//  Update progress bar.
			UpdateProgressBar(itm);

			//  Connect to server.
			currServer.Connect();

			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// Runs when the 30000 ms timer ticks while snapshots are still pending. Each pending
		/// camera gets its live view stopped, an error text if it has none yet, and the done mark.
		/// The error is copied into the matching enabled camera of the last report entry. The
		/// disconnect then lets OnServerDisconnected move on.
		/// </summary>
		private void Timeout(Object sender, EventArgs e) {
			AH.Log.Debug(this, "Begin");
			
			timeoutTimer.Stop();

			if(isCamsLeft()) {
				foreach(CamItem cam in camList) {
					if(!cam.bDone) {
						cam.mediaDev.StopLiveView();

						if(cam.errStr == "") {
							cam.errStr = "Unknown error. Image from camera can not be obtained.";
						}

						cam.bDone = true;

						ServerResults serverRes = HTMLReport.ServersResultsArray[HTMLReport.ServersResultsArray.Count - 1];
						foreach(CameraResults camRes in serverRes.aCamerasResults) {
							// Matching uses the device title plus the enabled flag, unlike
							// OnSample and OnNotification, which compare the device objects.
							if(camRes.enabled && camRes.name == cam.mediaDev.Title) {
								camRes.errorOnSample = cam.errStr;
								break;
							}
						}
					}
				}
			}

			if(currServer != null) {
				currServer.Disconnect();
			}

			AH.Log.Debug(this, "End");
		}

		/**
		 * Used to update progress bar
		 */
		private void UpdateProgressBar(ServerConfig itm) {
			AH.Log.Debug(this, "Begin");

			//  Check server item.
			if(itm != null) {
				string serName = "";
				if(itm.Name != "") {
					serName = itm.Name + " [";
				} else {
					serName = "[";
				}
				currentServer.Text = serName + itm.Host + "]";
				currentCamera.Text = "none";
			}

			// The step uses integer division: with 3 checked servers each call adds 25 / 3 = 8.
			// Finish sets the bar to 100 whatever it has reached.
			progressBar1.Increment(25 / Servers.ServersCheckCount());

			AH.Log.Debug(this, "End");
		}

		/**
		 *  get server from first - not scanned 
		 */
		private ServerConfig GetFirstServer() {
			// Returns the first checked config and records its index in iCurrServerID; returns
			// null and leaves -1 if none is checked.
			ServerConfig itm = null;
			for(Int32 i = 0; i < Servers.ServerConfigs.Count; i++) {
				itm = Servers.ServerConfigs[i];
				if(itm.Check == true) {
					iCurrServerID = i;
					break;
				}
				// Cleared on each pass so that a loop with no checked entry ends with null.
				itm = null;
			}

			AH.Log.Debug(this, "Result: " + itm);
			return itm;
		}

		/**
		 *  get next - not scanned 
		 */
		private ServerConfig GetNextServer() {
			ServerConfig itm = null;

			// Searches only after the current index; with no current server, it returns null.
			if(iCurrServerID != -1) {
				for(Int32 i = iCurrServerID + 1; i < Servers.ServerConfigs.Count; i++) {
					itm = Servers.ServerConfigs[i];
					if(itm.Check == true) {
						iCurrServerID = i;
						break;
					}
					itm = null;
				}
			}

			// Reaching the end sets the index back to -1, so later calls also return null until
			// Start runs again.
			if(itm == null) {
				iCurrServerID = -1;
			}

			AH.Log.Debug(this, "Result: " + itm);
			return itm;
		}

		/**
		 * Stops scanning
		 */
		private void Finish() {
			AH.Log.Debug(this, "Begin");

			// Also disposes the camera labels. The form stays open only when there is something to
			// show.
			oCDVRClientKit.RemoveServer(currServer);
			currServer = null;

			progressBar1.Value = 100;
			labelCurrentCamera.Dispose();
			labelCurrentServer.Dispose();
			currentCamera.Dispose();
			currentServer.Text = "Scan process is finished";
			this.UseWaitCursor = false;

			// With any server or camera error, or with ReportAll, the button turns into "Show
			// results" and returns OK when pressed. Otherwise the form closes at once with No.
			if(bError || HTMLReport.ReportAll || bCamError) {
				btnCancelFinish.Text = "Show results";
				btnCancelFinish.DialogResult = DialogResult.OK;
				bScanIsFinished = true;
				Console.Beep();
			} else {
				this.DialogResult = DialogResult.No;
			}

			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// Shows the ConnectionError dialog for the server at index. Cancel ends the scan with a
		/// Cancel result. Retry reconnects with the entered credentials. Ignore logs a failed entry
		/// and moves to the next server.
		/// </summary>
		private void ErrorMessage(Int32 index, string errStr) {
			AH.Log.Debug(this, "Begin");

			ServerConfig itm = Servers.ServerConfigs[index];

			if(itm != null) {
				ConnectionError connError = new ConnectionError();

				connError.server = itm.Name != "" ? itm.Name + " [" : "[";
				connError.server = connError.server + itm.Host + "]";
				connError.server = connError.server + "\n\n(" + errStr + ")";
				connError.username = itm.UserName;
				// The password field starts empty, so the user has to type it again to retry.
				connError.password = "";

				DialogResult drError = connError.ShowDialog();

				if(drError == DialogResult.Cancel) {
					this.bScanIsFinished = false;
					this.DialogResult = DialogResult.Cancel;
				} else if(drError == DialogResult.Retry) {
					// The retry config is not stored in Servers.ServerConfigs, and iCurrServerID
					// is unchanged, so the report and GetNextServer still refer to the original
					// entry.
					ServerConfig svr
						= new ServerConfig(itm.Name, itm.Host, itm.Port, connError.username, connError.password, true);
					ConnectToServer(svr);
				} else if(drError == DialogResult.Ignore) {
					bError = true;

					// new DateTime() is only a placeholder time; the time-error text marks it as
					// unknown.
					AddReportEntry(false, errStr, new DateTime(),"Error (Cannot obtain server time)", new System.Collections.Generic.List<CameraResults>());

					itm = GetNextServer();
					if(itm != null) {
						ConnectToServer(itm);
					} else {
						Finish();
					}
				}
			}

			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// Builds the report entry for a server that connected successfully. A non-success status
		/// does nothing here and is handled by the disconnect event.
		/// </summary>
		private void oCDVRClientKit_OnServerConnected(System.Object sender, AxDVRClientKitModule._DVRClientKitEvents_OnServerConnectedEvent e) {
			AH.Log.Debug(this, "Begin");

			try {
				DVRClientKitModule.ICkServer server = e.pServer as DVRClientKitModule.ICkServer;

				camList.Clear();
				UpdateProgressBar(null);

				Int64 status = e.nStatus;
				if(status == RES_SUCCESS) {
					System.Collections.Generic.List<CameraResults> camResList = new System.Collections.Generic.List<CameraResults>();
					CameraResults camRes = null;

					DateTime currTime = server.GetServerUTCTime();
					string timeError = "";
					// A year of 1 means the default DateTime came back, so the server time is
					// treated as unavailable and stays unconverted.
					if(currTime.Year != 1) {
						currTime = server.ConvertUTCTimeToServerTime(currTime);
					} else {
						timeError = "Error - Can not obtain server time";
					}

					// Set before the cameras are read, so any later disconnect counts as the end
					// of a scanned server.
					bConnected = true;
					Array aMediaDevs = (Array)server.GetMediaDevices();
					for(Int32 i = 0; i < aMediaDevs.GetLongLength(0); i++) {
						string errorHtmlOut = "";
						DVRClientKitModule.ICkMediaDevice mediaDev = aMediaDevs.GetValue(i) as DVRClientKitModule.ICkMediaDevice;
						if(mediaDev != null) {
							string camName = mediaDev.Title;

							Boolean camEnable = mediaDev.Enabled;
							Boolean recEnable = false;

							TimeSpan archiveAge = new TimeSpan();
							if(camEnable) {
								recEnable = mediaDev.RecordingEnabled;
								if(recEnable) {
									if(HTMLReport.CheckArchive) {
										DVRClientKitModule.ICkStoredStream lastStream = mediaDev.GetLastStoredStream();

										if(lastStream != null) {
											DateTime startTime;
											DateTime endTime;

											lastStream.GetBoundaries(out startTime, out endTime);

											endTime = server.ConvertUTCTimeToServerTime(endTime);
											// Age of the newest archive. Example: server time
											// 12:00 and stream end 11:40 give 20 minutes, which is
											// checked against ArchiveAgeLimitMinutes below.
											archiveAge = currTime.Subtract(endTime);
											// Boundaries before the year 2000 are reported as no
											// archive, yet the computed age is kept.
											if(startTime.Year < 2000 || endTime.Year < 2000) {
												errorHtmlOut = "Archive is not available";
											}
										} else {
											errorHtmlOut = "Archive is not available";
										}
									}

									if(HTMLReport.SaveVideoSnapshots) {
										CamItem newCam = new CamItem(mediaDev);
										// The file name is the host without its port plus the
										// device index, so "srv:9000" with device 2 becomes
										// "srv_2".
										Int32 portPos = server.Host.IndexOf(':');
										if(portPos != -1) {
											newCam.fileNameStr = server.Host.Substring(0, portPos);
										} else {
											newCam.fileNameStr = server.Host;
										}
										newCam.fileNameStr += "_" + i;
										camList.Add(newCam);

										// The snapshot arrives later through OnSample, or the
										// camera is settled by OnNotification or Timeout.
										mediaDev.StartLiveView();
									}
								} else {
									// A recording-disabled camera is logged as a camera error. It
									// is given no archive check and no snapshot.
									bCamError = true;
								}
							} else {
								bCamError = true;
							}

							currentCamera.Text = camName;
							camRes = new CameraResults(camName, camEnable, recEnable, false, archiveAge, mediaDev, errorHtmlOut);
							camResList.Add(camRes);

							// archiveAge stays zero unless the archive check ran, so this test
							// only raises bError when CheckArchive is on.
							if(archiveAge.TotalMinutes > HTMLReport.ArchiveAgeLimitMinutes && HTMLReport.CheckArchive) {
								bError = true;
							}
						}
					}

					UpdateProgressBar(null);
					// The entry is appended before the timer starts, so OnSample, OnNotification
					// and Timeout find this server's results as the last entry.
					AddReportEntry(true, "", currTime, timeError, camResList);

					// The timer runs only while snapshots are pending; otherwise the server is
					// disconnected at once, which leads to the next server.
					if(HTMLReport.SaveVideoSnapshots && isCamsLeft()) {
						timeoutTimer.Start();
					} else {
						server.Disconnect();
					}
				}
			} catch(Exception ex) {
				AH.Log.Error(this, ex);
			}

			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// Builds the display name from the config at iCurrServerID, which must be a valid index
		/// when this is called.
		/// </summary>
		private void AddReportEntry(Boolean conRes, string errorMessage, DateTime date, string timeError, System.Collections.Generic.List<CameraResults> camerasResults) {
			AH.Log.Debug(this, "Begin");

			ServerConfig itm = Servers.ServerConfigs[iCurrServerID];
			string serName = "";
			if(itm.Name != "") {
				serName = itm.Name + " [";
			} else {
				serName = "[";
			}
			ServerResults serRes = new ServerResults(serName + itm.Host + "]", conRes, errorMessage,
				date.ToLongTimeString(), timeError, camerasResults);
			HTMLReport.ServersResultsArray.Add(serRes);
		
			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// For a pending camera, decodes the sample to JPEG and saves it. It then stops live view
		/// and links the camera to its report result.
		/// </summary>
		private void oCDVRClientKit_OnSample(System.Object sender, AxDVRClientKitModule._DVRClientKitEvents_OnSampleEvent e) {
			AH.Log.Debug(this, "Begin");

			try {
				foreach(CamItem cam in camList) {
					if(cam.mediaDev == e.pMediaDevice) {
						if(!cam.bDone) {
							Object bitmap;
							Object theta = new Object();
							uint length;

							oCDVRClientKit.DecodeKeySampleToJpeg(e.pSample, theta, out bitmap, out length);

							// A null bitmap leaves the camera pending, so it waits for a later
							// sample or the timeout.
							if(null != bitmap) {
								cam.bDone = true;

								//  Save image to .jpeg file.
								SaveFile(cam.fileNameStr, bitmap as byte[]);

								e.pMediaDevice.StopLiveView();

								ServerResults serverRes = HTMLReport.ServersResultsArray[HTMLReport.ServersResultsArray.Count - 1];

								CameraResults camRes = null;

								foreach(CameraResults camResult in serverRes.aCamerasResults) {
									if(camResult.mediaDev == cam.mediaDev) {
										camRes = camResult;
										camRes.liveVideoActive = true;
										camRes.mediaDev = cam.mediaDev;
										camRes.camera = cam;
										break;
									}
								}

								// The last pending camera stops the timer and disconnects, so the
								// scan moves on without waiting the full 30 seconds.
								if(!isCamsLeft()) {
									timeoutTimer.Stop();
									currServer.Disconnect();
								}
							}
						}
					}
				}
			} catch(Exception ex) {
				AH.Log.Error(this, ex);
			}

			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// True if any camera in camList is not done; an empty list gives false.
		/// </summary>
		private Boolean isCamsLeft() {
			Boolean camsLeft = false;

			foreach(CamItem cam in camList) {
				if(!cam.bDone) {
					camsLeft = true;
					break;
				}
			}

			AH.Log.Debug(this, "Result: " + camsLeft);
			return camsLeft;
		}

		/// <summary>
		/// A kit notification for a camera in camList records the description of its code as that
		/// camera's error and marks it done. The wait on that camera ends without a snapshot.
		/// </summary>
		private void oCDVRClientKit_OnNotification(System.Object sender, AxDVRClientKitModule._DVRClientKitEvents_OnNotificationEvent e) {
			AH.Log.Debug(this, "Begin");

			try {
				foreach(CamItem cam in camList) {
					if(cam.mediaDev == e.pCkMediaDevice) {
						ServerResults serverRes = HTMLReport.ServersResultsArray[HTMLReport.ServersResultsArray.Count - 1];

						CameraResults camRes = null;

						foreach(CameraResults camResult in serverRes.aCamerasResults) {
							if(camResult.mediaDev == cam.mediaDev) {
								camRes = camResult;
								break;
							}
						}

						cam.errStr = oCDVRClientKit.GetExceptionDescription(e.nCode) + "\n";
						camRes.mediaDev = cam.mediaDev;
						camRes.camera = cam;
						cam.bDone = true;

						if(!isCamsLeft()) {
							timeoutTimer.Stop();
							currServer.Disconnect();
						}
						break;
					}
				}
			} catch(Exception ex) {
				AH.Log.Error(this, ex);
			}

			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// Moves the scan forward after any disconnect: a normal end, a failed connection or a
		/// drop.
		/// </summary>
		private void oCDVRClientKit_OnServerDisconnected(Object sender, AxDVRClientKitModule._DVRClientKitEvents_OnServerDisconnectedEvent e) {
			AH.Log.Debug(this, "Begin");

			try {
				Int64 status = e.nConnectionResult;
				String errStr = "";
				ServerConfig itm;

				// Events whose server has no host are ignored.
				if(e.pServer.Host == null) {
					return;
				}

				// Only the first disconnect of the current server object is handled; later ones
				// return here.
				if(currServerDone) {
					return;
				}

				currServerDone = true;
				// A server can drop while snapshots are awaited, and its timeout must not reach the
				// next server.
				timeoutTimer.Stop();

				UpdateProgressBar(null);

				// An error text is built only for a non-success status; a clean disconnect leaves
				// it empty.
				if(status != RES_SUCCESS) {
					errStr = oCDVRClientKit.GetExceptionDescription((Int32)status);
				}

				if(status != TOO_BUSY) {
					if(iCurrServerID != -1) {
						arrUncheckServers.Add(iCurrServerID);
					}
				}

				// A server that connected was already logged by OnServerConnected, so the scan
				// just moves on.
				if(bConnected) {
					bConnected = false;
					itm = GetNextServer();

					if(itm != null) {
						ConnectToServer(itm);
					} else {
						Finish();
					}
				} else {
					// Any other failure logs an entry with no cameras and sets bError before the
					// scan moves on.
					if(status == AUTHENTIFICATION_ERROR) {
						ErrorMessage(iCurrServerID, errStr);
					} else {
						UpdateProgressBar(null);

                        bError = true;
                        AddReportEntry(false, errStr, new DateTime(), "Error (Cannot obtain server time)", new System.Collections.Generic.List<CameraResults>());

                        itm = GetNextServer();
                        if(itm != null) {
                            ConnectToServer(itm);
                        } else {
                            Finish();
                        }
					}
				}
			} catch(Exception ex) {
				AH.Log.Error(this, ex);
			}

			AH.Log.Debug(this, "End");
		}

		/// <summary>
		/// Removes the live server object. The form then closes with the button's DialogResult,
		/// which is Cancel during the scan and OK after Finish.
		/// </summary>
		private void btnCancelFinish_Click(Object sender, EventArgs e) {
			if(currServer != null) {
				oCDVRClientKit.RemoveServer(currServer);
				currServer = null;
			}
		}

		/// <summary>
		/// Writes one snapshot as reportFolder/sReportStamp/fileName.jpg and creates the folder on
		/// first use. If the folder cannot be made, a message box is shown and the image is
		/// skipped.
		/// </summary>
		private void SaveFile(String fileName, Byte[] image) {
			AH.Log.Debug(this, "Begin");

			try {
				if(!System.IO.Directory.Exists(reportFolder + "/" + this.sReportStamp)) {
					System.IO.Directory.CreateDirectory(reportFolder + "/" + this.sReportStamp);
				}
			} catch(Exception) {
				System.Windows.Forms.MessageBox.Show("Cannot create \"" + reportFolder + "/" + this.sReportStamp + "\" folder!",
					"Report Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// File.Create replaces any existing file with the same name.
			using(System.IO.FileStream fs = System.IO.File.Create(reportFolder + "/" + this.sReportStamp +
				"/" + fileName + ".jpg")) {
				fs.Write(image, 0, image.Length);
			}

			AH.Log.Debug(this, "End");
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancelFinish;
		private System.Windows.Forms.Label labelCurrentServer;
		private System.Windows.Forms.Label labelCurrentCamera;
		private System.Windows.Forms.Label currentServer;
		private System.Windows.Forms.Label currentCamera;
		/// <summary>
		/// Public so that code outside the form can reach the kit control; all four of its events
		/// are wired in InitializeComponent.
		/// </summary>
		public AxDVRClientKitModule.AxCDVRClientKit oCDVRClientKit;
		private AxDVRClientTools.AxCScreen axCScreen;
		/// <summary>
		/// Ticks after 30000 ms and calls Timeout; it is started only by OnServerConnected.
		/// </summary>
		private System.Windows.Forms.Timer timeoutTimer;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires the kit events and the timer to their handlers. The constructor runs this before
		/// Start, because the handlers and labels must exist before the first event.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			CustomComponentResourceManager resources = new CustomComponentResourceManager(typeof(Progress));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancelFinish = new System.Windows.Forms.Button();
			this.labelCurrentServer = new System.Windows.Forms.Label();
			this.labelCurrentCamera = new System.Windows.Forms.Label();
			this.currentServer = new System.Windows.Forms.Label();
			this.currentCamera = new System.Windows.Forms.Label();
			this.oCDVRClientKit = new AxDVRClientKitModule.AxCDVRClientKit();
			this.axCScreen = new AxDVRClientTools.AxCScreen();
			this.timeoutTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.oCDVRClientKit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axCScreen)).BeginInit();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.UseWaitCursor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.UseWaitCursor = true;
			// 
			// btnCancelFinish
			// 
			this.btnCancelFinish.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancelFinish, "btnCancelFinish");
			this.btnCancelFinish.Name = "btnCancelFinish";
			this.btnCancelFinish.UseVisualStyleBackColor = true;
			this.btnCancelFinish.UseWaitCursor = true;
			this.btnCancelFinish.Click += new System.EventHandler(this.btnCancelFinish_Click);
			// 
			// labelCurrentServer
			// 
			resources.ApplyResources(this.labelCurrentServer, "labelCurrentServer");
			this.labelCurrentServer.Name = "labelCurrentServer";
			this.labelCurrentServer.UseWaitCursor = true;
			// 
			// labelCurrentCamera
			// 
			resources.ApplyResources(this.labelCurrentCamera, "labelCurrentCamera");
			this.labelCurrentCamera.Name = "labelCurrentCamera";
			this.labelCurrentCamera.UseWaitCursor = true;
			// 
			// currentServer
			// 
			resources.ApplyResources(this.currentServer, "currentServer");
			this.currentServer.Name = "currentServer";
			this.currentServer.UseWaitCursor = true;
			// 
			// currentCamera
			// 
			resources.ApplyResources(this.currentCamera, "currentCamera");
			this.currentCamera.Name = "currentCamera";
			this.currentCamera.UseWaitCursor = true;
			// 
			// oCDVRClientKit
			// 
			resources.ApplyResources(this.oCDVRClientKit, "oCDVRClientKit");
			this.oCDVRClientKit.Name = "oCDVRClientKit";
			this.oCDVRClientKit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("oCDVRClientKit.OcxState")));
			this.oCDVRClientKit.UseWaitCursor = true;
			this.oCDVRClientKit.OnServerDisconnected += new AxDVRClientKitModule._DVRClientKitEvents_OnServerDisconnectedEventHandler(this.oCDVRClientKit_OnServerDisconnected);
			this.oCDVRClientKit.OnNotification += new AxDVRClientKitModule._DVRClientKitEvents_OnNotificationEventHandler(this.oCDVRClientKit_OnNotification);
			this.oCDVRClientKit.OnServerConnected += new AxDVRClientKitModule._DVRClientKitEvents_OnServerConnectedEventHandler(this.oCDVRClientKit_OnServerConnected);
			this.oCDVRClientKit.OnSample += new AxDVRClientKitModule._DVRClientKitEvents_OnSampleEventHandler(this.oCDVRClientKit_OnSample);
			// 
			// axCScreen
			// 
			resources.ApplyResources(this.axCScreen, "axCScreen");
			this.axCScreen.Name = "axCScreen";
			this.axCScreen.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCScreen.OcxState")));
			this.axCScreen.UseWaitCursor = true;
			// 
			// timeoutTimer
			// 
			this.timeoutTimer.Interval = 30000;
			this.timeoutTimer.Tick += new System.EventHandler(this.Timeout);
			// 
			// Progress
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancelFinish;
			this.Controls.Add(this.axCScreen);
			this.Controls.Add(this.oCDVRClientKit);
			this.Controls.Add(this.currentCamera);
			this.Controls.Add(this.currentServer);
			this.Controls.Add(this.labelCurrentCamera);
			this.Controls.Add(this.labelCurrentServer);
			this.Controls.Add(this.btnCancelFinish);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Progress";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.UseWaitCursor = true;
			((System.ComponentModel.ISupportInitialize)(this.oCDVRClientKit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axCScreen)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
