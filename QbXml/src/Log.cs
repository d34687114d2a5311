using System;
using System.IO;

namespace Logs {
	/// <summary>
	/// Appends timestamped lines to Log.txt beside the program. Safe across threads, and never
	/// throws, since it is called from catch blocks.
	/// </summary>
	public static class Log {
		private static readonly object _lock = new();
		private static readonly string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log.txt");

		public static void Add(string message) {
			try {
				lock (_lock) {
					File.AppendAllText(_file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
				}
			} catch {
			}
		}

		public static void Add(Exception e) {
			Add(e, "");
		}

		public static void Add(Exception e, string message) {
			Add(message + e);
		}
	}
}
