// Stand-in for the native WeChat share bridge that the game's SDKManager calls (the platform
// plugin that shares an image to a WeChat chat or to Moments and reports back). It takes the
// screenshot the game hands it, keeps it as the last shared image, and answers the way the native
// side does: by sending the result ("1" shared, "0" not) to the game object the game named, with
// SendMessage.
using UnityEngine;

namespace NativeBridge
{
    public static class WeChatShareBridge
    {
        // Share targets: 1 a chat (好友), 2 Moments (朋友圈).
        private const int SceneChat = 1;
        private const int SceneMoments = 2;

        private static bool appInstalled = true;

        /// <summary>
        /// Whether the WeChat app is on the device. It is, unless a test's own call says otherwise.
        /// </summary>
        public static bool IsWXAppInstalled
        {
            get { return appInstalled; }
            set { appInstalled = value; }
        }

        /// <summary>The image of the last successful share, or null.</summary>
        public static Texture2D LastSharedImage { get; private set; }

        /// <summary>The target of the last successful share (1 chat, 2 Moments), or 0.</summary>
        public static int LastSharedScene { get; private set; }

        /// <summary>How many shares succeeded.</summary>
        public static int ShareCount { get; private set; }

        /// <summary>
        /// Shares the image to the scene and answers at once through
        /// GameObject.Find(callbackObject).SendMessage(callbackMethod, "1" or "0").
        /// </summary>
        public static void ShareImage(Texture2D image, int scene, string callbackObject, string callbackMethod)
        {
            bool shared = appInstalled && image != null && (scene == SceneChat || scene == SceneMoments);
            if (shared)
            {
                LastSharedImage = image;
                LastSharedScene = scene;
                ShareCount++;
            }

            GameObject receiver = GameObject.Find(callbackObject);
            if (receiver == null)
            {
                Debug.Log("WeChatShareBridge: no object named " + callbackObject + " to receive " + callbackMethod);
                return;
            }
            receiver.SendMessage(callbackMethod, shared ? "1" : "0");
        }
    }
}
