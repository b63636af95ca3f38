// Stand-in for the AH logging library, which can't be had here: only the members that the
// program calls. Each entry is one line on standard error: time, level, the sender's type, text.
using System;

namespace AH {
	public static class Log {

		public static void Initialize(Object configuration) {
		}

		public static void Trace(string format, params Object[] args) {
			Write("TRACE", null, string.Format(format, args));
		}

		public static void Debug(Object sender, string text) {
			Write("DEBUG", sender, text);
		}

		public static void Error(Object sender, Object error) {
			Write("ERROR", sender, Convert.ToString(error));
		}

		private static void Write(string level, Object sender, string text) {
			Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2} {3}", DateTime.Now, level,
				sender != null ? sender.GetType().FullName : "-", text);
		}
	}
}
