/*
 * The start: plays the engine's part for the app. It creates the first scene's roots from their views
 * (src/Resources/Scene/), runs the frame loop, and carries out the user's touches read from standard
 * input, one command a line: show, click PATH, type PATH TEXT, drag PATH DY, key back, wait SECONDS, quit.
 * PATH is a path as `show` prints it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // The scene's roots: the UI with the home page, the waiting overlay's holder and the login holders.
    static readonly string[] Roots = { "Canvas", "ResidentObj", "WechatOperate", "AppleLogin" };

    public static void Boot()
    {
        foreach (string name in Roots)
        {
            GameObject root = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/" + name));
            root.name = name;
        }
    }

    public static int Main()
    {
        Console.OutputEncoding = new System.Text.UTF8Encoding(false);
        var commands = new Queue<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lock (commands) commands.Enqueue(line);
            lock (commands) commands.Enqueue("quit");
        });
        reader.IsBackground = true;
        reader.Start();
        Boot();
        while (!EngineLoop.QuitRequested)
        {
            string command = null;
            lock (commands) if (commands.Count > 0) command = commands.Dequeue();
            if (command != null && !Run(command)) break;
            EngineLoop.Frame();
            Thread.Sleep(10);
        }
        Console.Out.Flush();
        return 0;
    }

    // Carries out one command on the frame thread; false ends the program.
    public static bool Run(string command)
    {
        string[] words = command.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "show":
                Console.Write(ScreenText.Render());
                Console.WriteLine("--");
                break;
            case "click":
                Touch(rest, go => ScreenText.Click(go));
                break;
            case "type":
                int space = rest.IndexOf(' ');
                string text = space < 0 ? "" : rest.Substring(space + 1);
                Touch(space < 0 ? rest : rest.Substring(0, space), go => ScreenText.Type(go, text));
                break;
            case "drag":
                int last = rest.LastIndexOf(' ');
                Touch(rest.Substring(0, last), go => ScreenText.Drag(go, float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture)));
                break;
            case "key":
                Input.SimulateKeyDown(KeyCode.Escape);
                break;
            case "wait":
                EngineLoop.RunFor(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        return true;
    }

    static void Touch(string path, Action<GameObject> action)
    {
        GameObject go = ScreenText.Find(path);
        if (go == null) Console.WriteLine("not on screen: " + path);
        else action(go);
    }
}
