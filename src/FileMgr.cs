using UnityEngine;

namespace Shell
{
    public class FileMgr
    {
        /// <summary>
        /// The writable folder that the game keeps its files in, such as the log folder.
        /// </summary>
        static public string GetCachePath()
        {
            return Application.persistentDataPath;
        }
    }
}
