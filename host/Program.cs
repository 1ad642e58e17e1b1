// The start: builds the scene's root objects with the program's components, then runs the engine stand-in's
// player loop, driven by commands on standard input (see README). Nothing else.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scene.Build(Array.IndexOf(args, "--web") >= 0 ? MainConfig.WebInterface : MainConfig.MasterPC);
        Engine.RunSeconds(5); // the start: the first models load and the login panel comes up
        string line;
        while (!Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try
            {
                Commands.Run(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine("[Error] " + e);
            }
        }
        Application.Quit();
        Engine.Step();
        return 0;
    }
}
