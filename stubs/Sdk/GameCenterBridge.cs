// Stand-in for the native Game Center bridge that the game's SDKManager (sign-in of the local
// player) and IOSManager (achievements) call. A plain stand-in: sign-in succeeds, and every
// achievement report is kept, in order, so that it can be read back.
using System;
using System.Collections.Generic;

namespace NativeBridge
{
    public static class GameCenterBridge
    {
        private static readonly List<string> reported = new List<string>();

        /// <summary>Whether the local player has signed in.</summary>
        public static bool IsAuthenticated { get; private set; }

        /// <summary>The achievement ids reported with 100 percent, in report order.</summary>
        public static IList<string> CompletedAchievements
        {
            get { return reported.AsReadOnly(); }
        }

        /// <summary>
        /// Signs the local player in and answers through the callback at once.
        /// </summary>
        public static void Authenticate(Action<bool> callback)
        {
            IsAuthenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        /// <summary>
        /// Reports an achievement's progress (0..100). A report of 100 completes it; an
        /// achievement is recorded once. Answers through the callback at once.
        /// </summary>
        public static void ReportProgress(string achievementId, double percent, Action<bool> callback)
        {
            bool ok = !string.IsNullOrEmpty(achievementId) && percent >= 0 && percent <= 100;
            if (ok && percent >= 100 && !reported.Contains(achievementId))
            {
                reported.Add(achievementId);
            }
            if (callback != null)
            {
                callback(ok);
            }
        }
    }
}
