/*
 * Logger.Log appends to a daily file under the log folder, which Framework's Awake creates. The
 * file name uses unpadded year, month and day, such as 2024-3-7.txt. Each line starts with a time
 * stamp, then two spaces, then the text.
 */
using System;
using System.IO;
using Shell;
using UnityEngine;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void LogWritesTheLineAfterItsTimeIntoTodaysFile()
    {
        new GameObject().AddComponent<Framework>();
        string line = "logger test " + Guid.NewGuid();
        Logger.Log(line);

        DateTime dt = DateTime.Now;
        string file = Application.persistentDataPath + string.Format("/log/{0}-{1}-{2}.txt", dt.Year, dt.Month, dt.Day);
        string[] lines = File.ReadAllLines(file);
        Assert.Matches(@"^\d\d-\d\d-\d\d\.\d\d\d  " + line + "$", lines[lines.Length - 1]);
    }
}
