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
			try
			{
				if (!Host.Run(line))
					break;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
	}
}
