// Stand-ins for the analytics and sharing plug-ins: nothing is sent; each event or post is printed.
using System;

public enum GoogleAnalyticsHitType { EVENT }

public static class GoogleAnalytics
{
	public static readonly GoogleAnalyticsClient Client = new GoogleAnalyticsClient();
}

public class GoogleAnalyticsClient
{
	private string category, action, label;
	public void CreateHit(GoogleAnalyticsHitType type) { category = action = label = null; }
	public void SetEventCategory(string value) { category = value; }
	public void SetEventAction(string value) { action = value; }
	public void SetEventLabel(string value) { label = value; }
	public void Send() { Console.WriteLine("[analytics] " + category + " / " + action + " / " + label); }
}

public static class SocialConnector
{
	public enum ServiceType { Twitter, Line }

	public static void PostMessage(ServiceType type, string text, string url, string imagePath)
	{
		Console.WriteLine("[post " + type + "] " + text.Replace("\n", " ") + " | " + url + " | " + imagePath
			+ (System.IO.File.Exists(imagePath) ? "" : " (missing)"));
	}
}
