// Stand-in for UnityEngine.Application (the Unity engine, which these machines lack).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
    }
}
