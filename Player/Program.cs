// The start: dotnet run --project Player [-- --data DIR], then one command a line on standard input.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[i + 1];
        }
        Host host = Host.Boot(data);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            Console.Write(host.Execute(line));
        }
        Application.Quit();
        return 0;
    }
}
