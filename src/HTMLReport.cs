/*
 * Builds one HTML scan report from the server and camera results that callers add to
 * ServersResultsArray. SaveReport puts the page head and styles around the output of
 * GenerateSummaryReport and GenerateDetailedReport, then writes reportFolder/directoryName.html
 * and opens it. Both generators append to the static SummaryReport and DetailedReport strings, so
 * those must be empty before SaveReport runs. SaveReport clears them and the results list
 * afterwards. The two generators apply the same server filter and count rowNumber the same way, so
 * summary link n points at detailed anchor n.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Web;
using ZalriNia.CameraStatusReport.Properties;
using System.ComponentModel;

namespace ZalriNia.CameraStatusReport
{
public static class HTMLReport
	{
	public static string SummaryReport = "";
	public static string DetailedReport = "";
    const string HtmlSpace="&nbsp;";

	/// <summary>
	/// Filled by the scanning code before SaveReport, which empties it afterwards.
	/// </summary>
	public static List<ServerResults> ServersResultsArray=new List<ServerResults>();
    public static int ArchiveAgeLimitMinutes=30;
    public static bool ReportAll;
    public static bool CheckArchive;
    public static bool SaveVideoSnapshots;
    
	public static string GenerateSummaryReport()
		{
		var rowNumber=0;
		foreach(var serversResults in ServersResultsArray)
			{
			var ccnt=0;
			// Counts problem cameras. Because && binds tighter than ||, a camera counts when its
			// archive is older than the limit (checked only with CheckArchive), or it is disabled,
			// or recording is off, or, with SaveVideoSnapshots, an enabled recording camera has no
			// live video. For example, with the limit at 30, an age of 45 minutes counts.
			foreach(CameraResults camerasResults in serversResults.aCamerasResults)
				if((CheckArchive)&&(camerasResults.archiveAge.TotalMinutes > ArchiveAgeLimitMinutes) || !camerasResults.enabled || !camerasResults.recEnabled || !camerasResults.liveVideoActive && camerasResults.recEnabled && camerasResults.enabled && SaveVideoSnapshots)
					ccnt++;
			// Without ReportAll, only servers with problem cameras or with no cameras at all get a
			// row.
			if(ReportAll||!ReportAll&&(ccnt!=0)||!ReportAll&&(serversResults.aCamerasResults.Count==0))
				{
                // A server with no cameras shows a blank camera-status cell.
                var strErr = HtmlSpace;
				if(serversResults.aCamerasResults.Count>0)
                    strErr = (serversResults.connectionResults && ccnt==0 ? Resources.Report_Ok : Resources.Report_Error) + (ccnt!=0 ? " ("+ccnt+")" : "");
				// The row is marked errorrow when the connection failed or any camera counted.
				SummaryReport+="<tr"+(!serversResults.connectionResults||ccnt!=0 ? " class=\"errorrow\"" : "")+">\n"+
					"<td style=\"text-align:left;\"><a href=\"#"+(rowNumber++)+"\">"+HttpUtility.HtmlEncode(serversResults.name)+"</a></td>\n"+
					"<td>"+(serversResults.connectionResults ? Resources.Report_Ok : Resources.Report_Error)+"</td>\n"+
					"<td>"+strErr+"</td>\n"+
					"</tr>\n";
				}
			}
		return SummaryReport;
		}

	public static string GenerateDetailedReport(string imagesLocation)
		{
		var rowNumber=0;
		foreach(var serversResults in ServersResultsArray)
			{
			// Recounts the problem cameras so that this method lists exactly the servers the
			// summary listed.
			var ccnt=0;
			foreach(CameraResults camerasResults in serversResults.aCamerasResults)
				if((CheckArchive)&&(camerasResults.archiveAge.TotalMinutes > ArchiveAgeLimitMinutes) || !camerasResults.enabled || !camerasResults.recEnabled || !camerasResults.liveVideoActive && camerasResults.recEnabled && camerasResults.enabled && SaveVideoSnapshots)
					ccnt++;
			if(ReportAll||!ReportAll&&(ccnt!=0)||!ReportAll&&(serversResults.aCamerasResults.Count==0))
				{
				// The anchor written here is the target of the summary link with the same number.
				DetailedReport+="<h3>\n" + Resources.Report_Server + ": " + HttpUtility.HtmlEncode(serversResults.name)+"<a name=\""+rowNumber+"\" id=\""+(rowNumber++)+"\"></a><br />\n"+
					Resources.Report_ConnectionResult + ": " + (serversResults.connectionResults ? Resources.Report_Ok : Resources.Report_Error)+
					(serversResults.errorMessage!="" ? " ("+HttpUtility.HtmlEncode(serversResults.errorMessage)+")" : "")+"<br />\n"+
					Resources.Report_CurrentServerTime + ": "+HttpUtility.HtmlEncode(serversResults.errorTimeMessage=="" ? serversResults.currentTime : serversResults.errorTimeMessage)+
					"<br />\n</h3>\n";
                var strHeader = "<table class=\"camera\">\n<tr>\n<th style=\"text-align:left;\">" + HttpUtility.HtmlEncode(Resources.Report_CameraName) + "</th><th>" +
					Resources.Report_CameraStatus + "</th><th>"+Resources.Report_RecordingStatus+"</th><th>"+Resources.Report_LiveVideoActive+"</th><th>"+
					Resources.Report_MostRecentlyRecordedDataDateTime+"</th>\n</tr>\n";
				foreach(CameraResults camerasResults in serversResults.aCamerasResults)
					{
					string idleTimeMessage=HtmlSpace;
                    if (CheckArchive)
                        {
                        // A non-empty archive error replaces the age text.
                        if (camerasResults.errorArchiveAge != "")
                            idleTimeMessage = HttpUtility.HtmlEncode(camerasResults.errorArchiveAge);
                        else
                            if (camerasResults.archiveAge.TotalSeconds == 0)
                                    idleTimeMessage = Resources.Report_ArchiveAge_ZeroSecondsAgo;
                            else
                                {
                                    // Zero parts are left out. For example, 1 day, 2 hours, 0
                                    // minutes and 5 seconds gives the prefix, "1 days 2 hours 5
                                    // seconds ", and then the suffix, with the unit words taken
                                    // from the resources.
                                    idleTimeMessage = Resources.Report_ArchiveAge_Prefix;
                                    idleTimeMessage += (camerasResults.archiveAge.Days != 0 ? camerasResults.archiveAge.Days + " " + Resources.Report_Days + " " : "");
                                    idleTimeMessage += (camerasResults.archiveAge.Hours != 0 ? camerasResults.archiveAge.Hours + " " + Resources.Report_Hours + " " : "");
                                    idleTimeMessage += (camerasResults.archiveAge.Minutes != 0 ? camerasResults.archiveAge.Minutes + " " + Resources.Report_Minutes + " " : "");
                                    idleTimeMessage += (camerasResults.archiveAge.Seconds != 0 ? camerasResults.archiveAge.Seconds + " " + Resources.Report_Seconds + " " : "");
                                    idleTimeMessage += Resources.Report_ArchiveAge_Suffix;
                                }
                        }
                    else
                        idleTimeMessage = HtmlSpace;
					// Lists every camera under ReportAll; otherwise it lists only the cameras that
					// the count above treats as problems.
					if(ReportAll||!ReportAll && CheckArchive && camerasResults.archiveAge.TotalMinutes>ArchiveAgeLimitMinutes ||
						(!camerasResults.enabled || !camerasResults.recEnabled || !camerasResults.liveVideoActive && camerasResults.recEnabled && camerasResults.enabled && SaveVideoSnapshots))
						{
						DetailedReport+=strHeader+
							"<tr"+(camerasResults.archiveAge.TotalMinutes>ArchiveAgeLimitMinutes && CheckArchive || !camerasResults.enabled || !camerasResults.recEnabled || !camerasResults.liveVideoActive && camerasResults.recEnabled && camerasResults.enabled && SaveVideoSnapshots ? " class=\"errorrow\"" : "")+">\n<td style=\"text-align:left;\">\n"+
							HttpUtility.HtmlEncode(camerasResults.name)+"</td>\n<td>\n"+
							(camerasResults.enabled ? Resources.Report_Enabled : Resources.Report_Disabled)+"</td>\n<td>\n"+
							(camerasResults.enabled ? (camerasResults.recEnabled ? Resources.Report_Enabled : Resources.Report_Disabled) : HtmlSpace)+"</td>\n<td>\n"+
							(camerasResults.enabled && camerasResults.recEnabled && SaveVideoSnapshots ? (camerasResults.liveVideoActive ? Resources.Report_Active : Resources.Report_NotActive) : HtmlSpace)+"</td>\n<td>\n"+
							(camerasResults.enabled && camerasResults.recEnabled ? idleTimeMessage : HtmlSpace)+"</td>\n</tr>\n";
						strHeader="";
						// Adds a full-width row under the camera, showing either its snapshot or
						// its snapshot error.
						if(SaveVideoSnapshots && camerasResults.enabled && camerasResults.liveVideoActive)
							{
							// An empty errStr means a snapshot exists at
							// imagesLocation/fileNameStr.jpg. That relative link is resolved from
							// the saved page, so the images are looked up in a folder named
							// directoryName beside it.
							if(camerasResults.camera.errStr=="")
								DetailedReport+="<tr><td colspan=\"5\" style=\"text-align:left;padding-top:0px;padding-left:0px;padding-right:0px;\"><h3 style=\"margin-top:0px;\"><a href=\""+HttpUtility.HtmlEncode(imagesLocation)+"/"+HttpUtility.HtmlEncode(camerasResults.camera.fileNameStr)+".jpg\" target=\"_blank\"><img src=\""+HttpUtility.HtmlEncode(imagesLocation)+"/"+HttpUtility.HtmlEncode(camerasResults.camera.fileNameStr)+".jpg\" border=\"0\" /></a></h3></td></tr>\n";
							else
								DetailedReport+="<tr><td colspan=\"5\" style=\"text-align:left;padding-top:0px;padding-left:0px;padding-right:0px;\"><h3 style=\"margin-top:0px;\">&nbsp;"+HttpUtility.HtmlEncode(camerasResults.camera.errStr)+"</h3></td></tr>\n";
							}
						}
					}
			    DetailedReport+="</table>\n";
				}
			}
		return DetailedReport;
		}

	public static void SaveReport(string reportFolder, string directoryName, string dateLabel, string timeLabel)
		{
		// The page name is directoryName with .html added. directoryName is also passed below as
		// the images location.
		var filename=directoryName+".html";
		// The generators run while the right-hand side is evaluated. They append to the current
		// field values, and this assignment then replaces SummaryReport with the whole page.
		SummaryReport="<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"><html>\n<head>\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\n<title>"+
			Resources.Report_ScanReport+": "+dateLabel+" ["+timeLabel+"]"+"</title>\n<style type=\"text/css\">\n<!--\n"+
			"body {\n"+
			"font-family:Verdana, Arial, Helvetica, sans-serif;font-size:14px;\n"+
			"}\n"+
			"h1 {\n"+
			"background:#9AABBE;padding:10px;font-size:18px;color:#ffffff;\n"+
			"}\n"+
			"table {\n"+
			"border:solid 1px #878CAD;width:100%;background:#D6D8E2;\n"+
			"}\n"+
			"h3 {\n"+
			"background:#9AABBE;padding:5px;font-size:14px;color:#ffffff;margin-bottom:0px;\n"+
			"}\n"+
			"table {\n"+
			"border:solid 1px #878CAD;width:100%;background:#D6D8E2;\n"+
			"}\n"+
			"td {\n"+
			"padding:5px;font-size:10px;background:#FFFFFF;text-align:center;\n"+
			"}\n"+
			".errorrow td {\n"+
			"background-color:#FFF2F2;color:#CC0000;\n"+
			"}\n"+
			".errorrow a, .errorrow a:active{\n"+
			"color:#CC3300;\n"+
			"}\n"+
			".errorrow a:visited {\n"+
			"color:#990000;\n"+
			"}\n"+
			"table.camera th {\n"+
			"font-size:12px;\n"+
			"}\n"+
            "img {\n" +
            "max-width: 640px;\n" +
            "}\n"+
			"-->\n</style>\n"+
			"</head>\n<body>\n"+
			"<h1>"+Resources.Report_ScanReport+": "+dateLabel+" ["+timeLabel+"]"+"</h1>\n"+
			"<h2>"+Resources.Report_Summary+"</h2>"+
			"<table>\n"+
			"<tr>\n"+
			"<th style=\"text-align:left;\">"+Resources.Report_Server+"</th><th>"+Resources.Report_Status+"</th><th>"+Resources.Report_CameraStatus+"</th>\n"+
			"</tr>\n"+
			GenerateSummaryReport()+
			"</table><br />\n"+
			GenerateDetailedReport(directoryName)+
		    "</body>\n</html>";
		try
			{
			// A failed write is only reported in a message box. The state is still cleared and the
			// open is still tried.
			File.WriteAllText(reportFolder+"/"+filename,SummaryReport);
			}
		catch(Exception e)
			{
            MessageBox.Show(e.Message,Resources.Report_SaveError,MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		// The generators append to these fields and the list, so they are reset for the next scan.
		SummaryReport="";
		DetailedReport="";
		ServersResultsArray.Clear();
		try
			{
			// Opens the saved page through a file URL with the system's default handler.
			Process.Start("file://"+reportFolder+"/"+filename);
			}
		catch(Win32Exception e)
			{
			// Only a Win32Exception with this error code produces a message; other codes are
			// ignored.
			if(e.ErrorCode==-2147467259)
                MessageBox.Show(e.Message+"\n"+string.Format(Resources.Report_TryToOpenFileManually,filename),Resources.Report_OpenError,MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
