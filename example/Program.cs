/*
 * Main builds the Framework object first, then runs one of two modes chosen from the arguments,
 * and returns 1 after printing the usage line when neither mode starts. Area mode reads tiles from
 * a JSON file and builds the league area meshes at once. HTTP mode only starts a request. The
 * frame loop then steps running routines until none is left, so the process stays alive until the
 * request's callback has run.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Shell
{
    /// <summary>
    /// Plays the engine's part, which makes the Framework and runs a frame about every 16 ms while
    /// a routine runs, and the caller's, on the user's input. Every line goes through Logger.
    /// </summary>
    public class Program
    {
        const string Usage = "usage: area FILE | http GET|POST URL [key=value ...]";

        static int Main(string[] args)
        {
            // Framework's Awake runs inside AddComponent, setting the instance that
            // Framework.Coroutine starts routines on and making the log folder, so this must come
            // before any logging or request.
            new GameObject("Framework").AddComponent<Framework>();

            bool started = false;
            // The file is only checked for existence here; a missing file falls through to the
            // usage line.
            if (args.Length == 2 && args[0] == "area" && File.Exists(args[1]))
            {
                started = Area(args[1]);
            }
            else if (args.Length >= 3 && args[0] == "http" && (args[1] == "GET" || args[1] == "POST"))
            {
                started = Request(args);
            }

            if (!started)
            {
                Logger.Log(Usage);
                return 1;
            }

            // Each call steps every running routine once, with about 16 ms between frames, and the
            // loop ends as soon as no routine is left.
            while (MonoBehaviour.RunFrame())
            {
                Thread.Sleep(16);
            }
            return 0;
        }

        static bool Area(string file)
        {
            JsonNodeRead root = new JsonNodeRead(File.ReadAllText(file));
            List<Vector2> tiles = new List<Vector2>();
            foreach (var tile in root.GetList("tiles"))
            {
                // A tile without x or y gets 0 for it, so {"x":2} becomes (2, 0).
                tiles.Add(new Vector2(tile.Int("x", 0), tile.Int("y", 0)));
            }

            SLeagueArea area = new SLeagueArea();
            area.Init(root.Int("type", 0));
            Transform parent = new GameObject("League").transform;
            // Each loop of the area becomes one child of parent with its own MeshFilter, which is
            // how the lines below count loops.
            area.SetAreaList(tiles, parent, new Material());

            Logger.Log("loops: " + parent.childCount);
            for (int i = 0; i < parent.childCount; i++)
            {
                Mesh mesh = parent.GetChild(i).gameObject.GetComponent<MeshFilter>().mesh;
                // The triangle count divides the index array by three, so 96 indices report 32
                // triangles.
                Logger.Log(string.Format("loop {0}: {1} vertices, {2} triangles", i, mesh.vertices.Length, mesh.triangles.Length / 3));
            }
            return true;
        }

        static bool Request(string[] args)
        {
            bool isGet = args[1] == "GET";
            Http http = Http.Create(args[2], isGet);
            for (int i = 3; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                // eq is -1 when there is no '=' and 0 when the key is empty, as in "=x". Either
                // one aborts with false, so no request is sent and the usage line is printed.
                if (eq < 1)
                {
                    return false;
                }
                // Only the first '=' splits, so "q=a=b" gives key "q" and value "a=b".
                http.Param(args[i].Substring(0, eq), args[i].Substring(eq + 1));
            }

            http.AutoSign(isGet).Do((ok, text) =>
            {
                Logger.Log(ok + " " + text);
                Json json = new Json();
                // The reply is dumped only when it parses as JSON; plain text such as "Not Found"
                // makes Init fail and is logged just once.
                if (json.Init(text))
                {
                    Logger.Log(json.Dump());
                }
            });
            return true;
        }
    }
}
