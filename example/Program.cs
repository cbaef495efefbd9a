// The start: the host's part of the game (Unity would load the scenes and run the frame loop).
// Usage: Example <server base URL> <save folder>; then one action a line on standard input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: Example <server base URL, e.g. http://localhost:5123/> <save folder>");
			return 2;
		}
		Start.Begin(args[0], args[1]);
		string line;
		while (!Start.Quit && (line = Console.ReadLine()) != null)
			Start.Do(line);
		return 0;
	}
}
