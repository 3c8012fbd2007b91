// Stand-in for the anti-addiction SDK (AntiAddiction.StandAlone.AntiAddiction), the real-name and
// play-time service the game asks before it enters. A plain stand-in that lets the code run: the
// player is an adult with no limit, so checkState answers 1040 (may enter) through the callback
// given to init. It is reached only behind the licence check.
using System;

namespace AntiAddiction.StandAlone
{
    public static class AntiAddiction
    {
        // Result codes the game handles (Main.onAntiAddictionCallback): 1040 enter, 1030 play-time
        // limit reached, 1050 curfew. The stand-in gives 1040 only.
        private const int CodeEnter = 1040;
        // User type before any check, and of an adult player.
        private const int UserTypeUnknown = -1;
        private const int UserTypeAdult = 1;

        private static Action<int, string> callback;
        private static int userType = UserTypeUnknown;
        private static bool counting;

        public static void init(Action<int, string> resultCallback)
        {
            callback = resultCallback;
        }

        /// <summary>
        /// Answers at once, on the caller's thread, through the init callback.
        /// </summary>
        public static void checkState()
        {
            if (callback == null)
            {
                throw new InvalidOperationException("AntiAddiction.init must be called before checkState.");
            }
            userType = UserTypeAdult;
            counting = true;
            callback(CodeEnter, "OK");
        }

        /// <summary>
        /// Whether play time is being counted (after checkState, between onResume and onStop).
        /// </summary>
        public static bool IsCounting
        {
            get { return counting; }
        }

        public static int getUserType()
        {
            return userType;
        }

        /// <summary>
        /// The app goes to the background: play time stops counting until onResume.
        /// </summary>
        public static void onStop()
        {
            counting = false;
        }

        public static void onResume()
        {
            counting = userType != UserTypeUnknown;
        }
    }
}
