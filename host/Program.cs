using System;

/// <summary>
/// The start: boots the game as Unity would, then reads one command a line from standard input
/// until "quit" or the end of input (see Game.Run for the commands).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Game.Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Game.Run(line);
		}
	}
}
