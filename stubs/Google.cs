// Stand-in for the Google Analytics plugin: records each call in Google.analytics.log.
using System.Collections.Generic;

public static class Google
{
	public static class analytics
	{
		public static List<string> log = new List<string>();
		public static void logPageView(string s) => log.Add("pageView: " + s);
		public static void logButtonEvent(string s) => log.Add("button: " + s);
		public static void logEventAction(string s) => log.Add("action: " + s);
	}
}
