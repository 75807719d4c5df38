using System;

// Reads the host's commands from standard input, one per line, until quit or end of input.
public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Host.Run(line))
				break;
		}
	}
}
