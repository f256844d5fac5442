// Stand-in for the MarksAssets.FullscreenWebGL plug-in: a page that supports full screen; requests enter or leave it at once.
using System;

namespace MarksAssets.FullscreenWebGL
{
    public static class FullscreenWebGL
    {
        public enum status { OK, Error }
        public enum navigationUI { auto, hide, show }

        static bool fullscreen, subscribed;

        /// <summary>Raised on each change of full screen once subscribeToFullscreenchangedEvent has run.</summary>
        public static event Action onfullscreenchange;

        public static bool isFullscreenSupported() => true;
        public static bool isFullscreen() => fullscreen;
        public static void subscribeToFullscreenchangedEvent() => subscribed = true;
        public static void requestFullscreen(Action<status> callback, navigationUI navigationUI) => Change(true, callback);
        public static void exitFullscreen(Action<status> callback) => Change(false, callback);

        static void Change(bool on, Action<status> callback)
        {
            bool changed = fullscreen != on;
            fullscreen = on;
            callback?.Invoke(status.OK);
            if (changed && subscribed) onfullscreenchange?.Invoke();
        }
    }
}
