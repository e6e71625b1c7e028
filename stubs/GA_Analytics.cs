// Stand-in for the game's analytics service: each event is logged, nothing is sent.
using UnityEngine;

public static class GA_Analytics
{
    public static void LogEvent(string category, string action, int value) => Debug.Log("Analytics: " + category + ", " + action + ", " + value);

    public static void LogScreen(string screen) => Debug.Log("Analytics screen: " + screen);

    public static void GamePlayStart(int level) => Debug.Log("Analytics: level " + level + " started");

    public static void GamePlayComplete(int level) => Debug.Log("Analytics: level " + level + " complete");

    public static void GamePlayFail(int level) => Debug.Log("Analytics: level " + level + " failed");
}
