// A stand-in for the Unity engine: the application's folder and clock, from this machine.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// A writable per-user folder, made if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                string path = Path.Combine(root, "Shell");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Time
    {
        static readonly Stopwatch _clock = Stopwatch.StartNew();

        /// <summary>
        /// Real seconds since the clock was first read.
        /// </summary>
        public static float unscaledTime
        {
            get { return (float)_clock.Elapsed.TotalSeconds; }
        }
    }
}
