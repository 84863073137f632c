using System;
using System.IO;

/// <summary>
/// dotnet run --project example [-- --data DIR] [SCRIPT]: starts the game at the title screen and
/// runs the commands of SCRIPT, or of standard input, one a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string data = "save", script = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else script = args[i];
		}
		Host host = new Host(data);
		host.Start();
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while (!host.Quit && (line = input.ReadLine()) != null) host.Run(line);
	}
}
