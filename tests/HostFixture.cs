using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// engine state is static: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	// a fresh persistent folder and engine, then the host started (LevelScene loaded)
	public static void Begin()
	{
		string dir = Path.Combine(Path.GetTempPath(), "rtltd-tests-" + Environment.ProcessId);
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineLoop.Reset();
		Host.Start();
	}

	// runs the commands; returns everything printed while they ran
	public static string Run(params string[] commands)
	{
		TextWriter before = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands)
				Host.Run(command);
		}
		finally
		{
			Console.SetOut(before);
		}
		return output.ToString();
	}
}

// runs a host command inside the next frame's Update, where Unity's event system sends its clicks
public class CommandInUpdate : MonoBehaviour
{
	public string Command;

	void Update()
	{
		Host.Run(Command);
		Destroy(gameObject);
	}
}
