/*
 * Sends each message to the Unity console at the matching level and appends it to a per-day text
 * file under FileMgr.GetCachePath()/log, prefixed with the local time as HH-MM-SS.mmm.
 */
using UnityEngine;
using System;
using System.IO;

namespace Shell
{
    public class Logger
    {
        public static void Log(string str)
        {
            Debug.Log(str);
            LogToFile(str);
        }

        public static void LogWarning(string str)
        {
            Debug.LogWarning(str);
            LogToFile(str);
        }

        public static void LogError(string str)
        {
            Debug.LogError(str);
            LogToFile(str);
        }

        private static void LogToFile(string str)
        {
            DateTime dt = DateTime.Now;

            // Month and day are not zero-padded. File.AppendText creates the file but not the log
            // folder, which must already exist.
            string path = string.Format("/log/{0}-{1}-{2}.txt", dt.Year, dt.Month, dt.Day);
            string ct = string.Format("{0:D2}-{1:D2}-{2:D2}.{3:D3}  ", dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
            string file = FileMgr.GetCachePath() + path;
            using (StreamWriter sw = File.AppendText(file))
            {
                sw.WriteLine(ct + str);
            }
        }
    }
}
