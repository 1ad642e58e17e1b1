// Test helper: a fresh scene built by the host, with its own data folder, and the back-end stand-in.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    /// <summary>Resets the engine and the program's singletons, then builds the scene as the host does.</summary>
    public static void Build(MainConfig config = MainConfig.MasterPC)
    {
        Backend.Start();
        Environment.SetEnvironmentVariable("ANATOMY_DATA", Directory.CreateTempSubdirectory("anatomy").FullName);
        Engine.Reset();
        AssetRegistry.Clear();
        var program = typeof(MainRoot).Assembly;
        foreach (var type in program.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType != type || type.IsValueType || field.IsLiteral || field.IsInitOnly) continue;
                // a scene object's singleton goes with its object; a plain one starts afresh, as at start-up
                bool plain = !typeof(UnityEngine.Object).IsAssignableFrom(type);
                field.SetValue(null, plain ? Activator.CreateInstance(type, true) : null);
            }
        }
        Scene.Build(config);
    }

    /// <summary>Builds the scene and runs the start until the first models are loaded.</summary>
    public static void Start(MainConfig config = MainConfig.MasterPC)
    {
        Build(config);
        Engine.RunSeconds(5);
    }

    public static void Run(string command) => Commands.Run(command, TextWriter.Null);

    public static string Show(string path)
    {
        var screen = new StringWriter();
        Commands.Run("show " + path, screen);
        return screen.ToString();
    }

    /// <summary>What the program printed (its Debug log) while the action ran.</summary>
    public static string Logged(Action action)
    {
        var saved = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(saved);
        }
        return log.ToString();
    }

    public static GameObject Find(string path) => Engine.Find(path);

    public static T Get<T>(string path) where T : Component => Engine.Find(path).GetComponent<T>();
}

/// <summary>The back-end stand-in (stubs/Server), started once for the test run on a free port.</summary>
public static class Backend
{
    static Process server;
    public static string Url { get; private set; }

    public static void Start()
    {
        if (server != null) return;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = $"http://127.0.0.1:{port}/";
        Environment.SetEnvironmentVariable("ANATOMY_SERVER", Url);
        var dll = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "stubs", "Server", "bin",
            Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/'))), "net10.0", "AnatomyServer.dll");
        server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}")
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        });
        Output = new List<string>();
        server.OutputDataReceived += (_, e) => { if (e.Data != null) lock (Output) Output.Add(e.Data); };
        server.BeginOutputReadLine();
        AppDomain.CurrentDomain.ProcessExit += (_, _) => server.Kill();
        using var client = new HttpClient();
        for (int i = 0; i < 600 && !server.HasExited; i++)
        {
            try
            {
                client.GetAsync(Url).Wait();
                return;
            }
            catch (AggregateException)
            {
                Thread.Sleep(100);
            }
        }
        throw new InvalidOperationException("the back-end stand-in did not start: " + dll + "\n" + string.Join("\n", Output));
    }

    /// <summary>What the back-end stand-in printed (the SMS and captcha codes it "sends", its requests).</summary>
    public static List<string> Output { get; private set; }

    /// <summary>The last code the back-end printed on a line that contains the text.</summary>
    public static string LastCode(string text)
    {
        lock (Output) return Output.Last(line => line.Contains(text)).Split(' ').Last();
    }
}
