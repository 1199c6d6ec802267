/*
 * These tests drive Http against a local HttpListener. Each test optionally starts a task that
 * answers exactly one request, builds and sends a request, then pumps frames until the request's
 * routine ends. After that it checks the callback record and, where it matters, what the server
 * received. The constructor adds a Framework so that Http's routines have a MonoBehaviour to run
 * on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Shell;
using UnityEngine;
using Xunit;

// The stand-in's routines are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HttpTests : IDisposable
{
    HttpListener _listener = new HttpListener();
    string _url;
    List<string> _results = new List<string>();

    public HttpTests()
    {
        new GameObject().AddComponent<Framework>();
        // Binding to port 0 makes the system choose a free port. The socket is then closed so that
        // HttpListener can take that port.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        _url = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/api/";
        tcp.Stop();
        _listener.Prefixes.Add(_url);
        _listener.Start();
    }

    public void Dispose()
    {
        // Abort makes a pending GetContext in a server task end instead of blocking after the
        // test.
        _listener.Abort();
    }

    // Answers one request with the status and body, and hands on the request's query and body.
    Task<(string query, string body)> Answer(int status, string body)
    {
        return Task.Run(() =>
        {
            var ctx = _listener.GetContext();
            string seen = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            // The query is rebuilt from the decoded QueryString, so the escaped "a+b" comes back
            // as "a b".
            string query = string.Join("&", Array.ConvertAll(ctx.Request.QueryString.AllKeys, k => k + "=" + ctx.Request.QueryString[k]));
            ctx.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            return (query, seen);
        });
    }

    void Callback(bool ok, string text)
    {
        _results.Add(ok + "," + text);
    }

    static void RunFrames()
    {
        while (MonoBehaviour.RunFrame())
        {
            Thread.Sleep(5);
        }
    }

    [Fact]
    public async Task GetSendsSignedParamsAndCallsBackOnce()
    {
        var server = Answer(200, "{\"ok\":1}");
        Http.Create(_url, true).Param("uid", 7).Param("name", "a b").AutoSign(true).Do(Callback);
        RunFrames();

        // The expected sign is the lowercase hex MD5 of the text "a+b7": the escaped name value
        // followed by the uid value.
        string sign = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("a+b7"))).ToLowerInvariant();
        Assert.Equal("uid=7&name=a b&sign=" + sign, (await server).query);
        Assert.Equal(new[] { "True,{\"ok\":1}" }, _results);
    }

    [Fact]
    public async Task PostSendsParamsAsForm()
    {
        var server = Answer(200, "done");
        Http.Create(_url, false).Param("uid", 7).Param("name", "a b").Do(Callback);
        RunFrames();

        // A form-urlencoded body encodes the space in "a b" as '+'.
        Assert.Equal("uid=7&name=a+b", (await server).body);
        Assert.Equal(new[] { "True,done" }, _results);
    }

    [Fact]
    public void NotFoundReportsItsError()
    {
        Answer(404, "");
        Http.Create(_url, true).Do(Callback);
        RunFrames();

        // With an empty 404 body, the callback gets false and the error text in place of the body.
        Assert.Equal(new[] { "False,404 Not Found" }, _results);
    }

    [Fact]
    public void StopBeforeTheAnswerGivesNoCallback()
    {
        var http = Http.Create(_url, true).Do(Callback);
        // Stopping right after Do means the callback never runs, even though the routine is
        // stepped by RunFrames.
        http.Stop();
        RunFrames();

        Assert.Empty(_results);
    }

    [Fact]
    public void NoAnswerTimesOutAfterFifteenSeconds()
    {
        float start = Time.unscaledTime;
        // No Answer task is started, so the server never replies and only Http's timeout ends the
        // routine. The upper bound of 20 seconds leaves room for frame sleeps.
        Http.Create(_url, true).Do(Callback);
        RunFrames();

        Assert.Equal(new[] { "False,timeout" }, _results);
        Assert.InRange(Time.unscaledTime - start, 15f, 20f);
    }
}
