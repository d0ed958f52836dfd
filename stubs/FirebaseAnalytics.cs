// Stand-in for Firebase Analytics (Firebase.Analytics): LogEvent writes the event to standard
// error instead of sending it.
using System;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventLevelStart = "level_start";
		public const string EventLevelEnd = "level_end";

		public static void LogEvent(string name, string parameterName, string parameterValue) =>
			Console.Error.WriteLine("analytics: " + name + " " + parameterName + "=" + parameterValue);
	}
}
