// Stand-in for the Unity engine's view of the device: Screen (the simulated screen that Camera sees), Resolution,
// SystemInfo, LayerMask (the layer names), GUI (immediate-mode buttons: no pointer, so never pressed) and WWW's
// URL escaping. There is no display, input device or network behind them.
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public struct Resolution
    {
        internal Resolution(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public static class Screen
    {
        /// <summary>The display modes of the simulated monitor (a 1920x1080 one), smallest first as Unity lists them.</summary>
        private static readonly Resolution[] _modes =
        {
            new Resolution(800, 600), new Resolution(1024, 768), new Resolution(1280, 720), new Resolution(1280, 800),
            new Resolution(1280, 1024), new Resolution(1366, 768), new Resolution(1440, 900), new Resolution(1600, 900),
            new Resolution(1680, 1050), new Resolution(1920, 1080),
        };

        /// <summary>In pixels: the screen the camera sees.</summary>
        public static int width => Camera.screenWidth;

        public static int height => Camera.screenHeight;

        public static Resolution[] resolutions => _modes.ToArray();

        /// <summary>Whether the game runs full screen or in a window (both look the same here).</summary>
        public static bool fullScreen { get; private set; } = true;

        /// <summary>Resizes the simulated screen and sets it full screen or windowed.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width <= 0 || height <= 0) return;
            // Unity's Screen.fullScreen also has a public setter; in this stub only SetResolution
            // changes it.
            fullScreen = fullscreen;
            Camera.screenWidth = width;
            Camera.screenHeight = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PC (" + RuntimeInformation.OSArchitecture + ")";

        public static string operatingSystem => RuntimeInformation.OSDescription;

        /// <summary>Image effects are set up as usual; with no renderer they draw nothing.</summary>
        public static bool supportsImageEffects => true;
    }

    public struct LayerMask
    {
        /// <summary>The engine's built-in layer names; the project's own layers are project settings, not known here.</summary>
        public static string LayerToName(int layer)
        {
            switch (layer)
            {
                case 0: return "Default";
                case 1: return "TransparentFX";
                case 2: return "Ignore Raycast";
                case 4: return "Water";
                case 5: return "UI";
                default: return "";
            }
        }
    }

    public static class GUI
    {
        /// <summary>Draws a button and tells whether it was clicked this frame: there is no pointer, so never.</summary>
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class WWW
    {
        /// <summary>Escapes a string for a URL, a space as '+', as Unity's WWW does.</summary>
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}
