using System.Collections;
using System.IO;
using UnityEngine;

namespace Shell
{
    /// <summary>
    /// The game's start, created by the engine: it makes the log folder that Logger writes into,
    /// and runs the coroutines of classes that are not MonoBehaviours, such as Http.
    /// </summary>
    public class Framework : MonoBehaviour
    {
        static Framework _instance;

        void Awake()
        {
            _instance = this;
            Directory.CreateDirectory(FileMgr.GetCachePath() + "/log");
        }

        static public Coroutine Coroutine(IEnumerator routine)
        {
            return _instance.StartCoroutine(routine);
        }
    }
}
