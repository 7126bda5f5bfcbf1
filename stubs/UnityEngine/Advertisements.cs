// Stand-in for the Unity Ads service: no network; Initialize keeps the game id, Show prints.
using System;

namespace UnityEngine.Advertisements;

public static class Advertisement
{
    static string gameId;

    public static void Initialize(string gameId, bool testMode) => Advertisement.gameId = gameId;

    public static void Show(string placementId, object options) => Console.WriteLine("ad shown for game " + gameId);
}
