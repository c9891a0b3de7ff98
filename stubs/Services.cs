// Stand-ins for outside services: the offers SDK (Muneris), the analytics, leaderboard and
// achievement services behind ReportClass, and the device gallery plug-in (EtceteraAndroid).
// Nothing is sent anywhere: each call is printed and kept in Engine.Log.
using UnityEngine;

public static class Muneris
{
	public static void CompleteAction(string action) => Engine.Print("action " + action);
}

public static class ReportClass
{
	public static void FlurryLogEvent(string name) => Engine.Print("event " + name);
	public static void ReportScore(string board, int score) => Engine.Print("score " + board + " " + score);
	public static void ReportAchievement(string id) => Engine.Print("achievement " + id);
}

public static class EtceteraAndroid
{
	public static void saveImageToGallery(string path, string title) => Engine.Print("gallery " + title + " " + path);
}
