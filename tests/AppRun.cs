using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

// Runs the app as a user would: the server stand-in on the test's own data, then the start program
// with a script of touches; what the start printed is the screen, what the server printed is its log.
public sealed class AppRun : IDisposable
{
    static readonly string Root = FindRoot();
    readonly Process server;
    readonly StringBuilder log = new StringBuilder();
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "apptest-" + Guid.NewGuid().ToString("N"));
    public readonly int Port;
    // The first start's terms agreed and the splash tapped away: the home tab shows.
    public const string Home = "wait 2; click Canvas/ProtolPage/AgreeBtns/Agree; click Canvas/Splash; wait 1; ";
    // Then signed in with WeChat from the "my" tab (the ShareSDK stand-in's user, openId wx_openid_standin).
    public const string SignedIn = Home + "click Canvas/HomePage/Tabs/Myself; wait 0.5; click Canvas/HomePage/Login/Content/NoLogin; wait 2; ";

    // The base data every test starts from (tests/data.json), for the test to change before the server loads it.
    public static JsonData Data()
    {
        return JsonMapper.ToObject(File.ReadAllText(Path.Combine(Root, "tests", "data.json")));
    }

    public static JsonData Row(string json)
    {
        return JsonMapper.ToObject(json);
    }

    // The base data with the sign-in stand-in's user (id 1, openId wx_openid_standin) holding money (cents).
    public static JsonData WithUser(long money)
    {
        JsonData data = Data();
        JsonData user = Row("{\"id\":1,\"uuid\":100001,\"openId\":\"wx_openid_standin\",\"unionId\":\"wx_unionid_standin\",\"nickname\":\"钓友小王\",\"headIconPath\":\"\",\"phoneNum\":\"\",\"loginType\":\"wechat\",\"createTime\":1767225600000}");
        user["money"] = money;
        data["users"].Add(user);
        return data;
    }

    public AppRun(JsonData data)
    {
        Directory.CreateDirectory(Dir);
        string file = Path.Combine(Dir, "data.json");
        File.WriteAllText(file, data.ToJson());
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = Mono("stubs/AppServer/bin/Debug/net48/AppServer.exe", Port + " " + file);
        server.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        for (int i = 0; i < 100 && !ServerLog.Contains("listening"); i++) Thread.Sleep(100);
    }

    public string ServerLog { get { lock (log) return log.ToString(); } }

    // The screens a start printed, one per `show`.
    public static string[] Screens(string output)
    {
        return output.Split(new[] { "--\n" }, StringSplitOptions.None);
    }

    // One start of the app (same phone storage each time); returns what it printed.
    public string Start(string commands, string clipboard = "", string gallery = "")
    {
        var app = Mono("start/bin/Debug/net48/Start.exe", "", p =>
        {
            p.EnvironmentVariables["APP_SERVER"] = "http://127.0.0.1:" + Port;
            p.EnvironmentVariables["APP_DATA_DIR"] = Dir;
            p.EnvironmentVariables["CLIPBOARD"] = clipboard;
            p.EnvironmentVariables["GALLERY_IMAGE"] = gallery;
        });
        var output = new StringBuilder();
        app.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        app.BeginOutputReadLine();
        app.BeginErrorReadLine();
        app.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
        app.StandardInput.Close();
        if (!app.WaitForExit(120000)) app.Kill();
        app.WaitForExit();
        lock (output) return output.ToString();
    }

    static Process Mono(string exe, string args, Action<ProcessStartInfo> env = null)
    {
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, exe) + "\" " + args)
        {
            UseShellExecute = false, RedirectStandardInput = true,
            RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8
        };
        if (env != null) env(info);
        return Process.Start(info);
    }

    static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "App.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    public void Dispose()
    {
        try { server.Kill(); } catch (InvalidOperationException) { }
        Directory.Delete(Dir, true);
    }
}
