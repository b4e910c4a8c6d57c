// Stand-in for the sign-in and games service (not its SDK): sign-in succeeds on a later frame;
// scores, achievements and the service's own screens are printed instead of sent or shown.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static bool signedIn;

        public static PlayGamesPlatform Instance { get; private set; }

        public static void Activate() { Instance = Instance ?? new PlayGamesPlatform(); }

        public void Authenticate(Action<bool> callback)
        {
            Engine.Post(() =>
            {
                signedIn = true;
                callback(true);
            });
        }

        public bool IsAuthenticated() { return signedIn; }

        public void SignOut() { signedIn = false; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn) Debug.Log("Score " + score + " reported to " + board);
            callback(signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn) Debug.Log("Achievement " + achievementID + " at " + progress + "%");
            callback(signedIn);
        }

        public void ShowLeaderboardUI() { Debug.Log("Leaderboards shown"); }

        public void ShowAchievementsUI() { Debug.Log("Achievements shown"); }

        internal static void Reset()
        {
            signedIn = false;
            Instance = null;
        }
    }
}
