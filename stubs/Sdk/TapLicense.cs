// Stand-in for the TapTap licence SDK (com.taptap.license.v2.TapLicense), which checks that the
// player owns the game before it starts. This is a licence check and it stays in force: the
// stand-in always refuses. The success callback is never stored and never called, and no key,
// setting, date or hook makes it pass, so the game waits at its "验证游戏中" loading screen.
using System;

namespace com.taptap.license.v2
{
    public class TapLicense
    {
        public static readonly TapLicense INSTANCE = new TapLicense();

        private TapLicense()
        {
        }

        /// <summary>
        /// Refuses: onLicensed is dropped unused.
        /// </summary>
        public void checkLicense(Action onLicensed)
        {
            UnityEngine.Debug.Log("TapLicense: the licence is not verified; the game stays at the licence check.");
        }
    }
}
