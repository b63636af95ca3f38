/*
 * Holds the shared server list that the scan walks. AddItem always adds a checked entry, and
 * ServersCheckCount returns the divisor for the progress bar step.
 */
using System;
using System.Collections.Generic;

namespace ZalriNia.CameraStatusReport {
    public static class Servers {

		public static List<ServerConfig> ServerConfigs = new List<ServerConfig>();

		public static void AddItem(string name, string hostname, string port, string username, string password) {
			ServerConfigs.Add(new ServerConfig(name, hostname, port, username, password, true));
		}

		public static Int32 ServersCheckCount() {
			Int32 count = 0;
			foreach(ServerConfig item in ServerConfigs) {
				if(item.Check) {
					count++;
				}
			}
			return count;
		}
	}
}
