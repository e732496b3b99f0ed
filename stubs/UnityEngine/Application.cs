// Stands in for UnityEngine.Application (the Unity engine, which these machines lack).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "Saves");

        public static event Func<bool> wantsToQuit;

        /// True when no handler says no.
        internal static bool Quit()
        {
            bool quit = true;
            if (wantsToQuit != null)
                foreach (Func<bool> ask in wantsToQuit.GetInvocationList())
                    quit &= ask();
            return quit;
        }

        internal static void ResetQuit() { wantsToQuit = null; }
    }
}
