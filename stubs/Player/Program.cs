// Stand-in for the host program: builds the Loading scene, then reads the player's commands from
// standard input until `quit` or its end. Game time passes only in `wait`. Everything the game
// prints (logs, sounds, Android calls, opened URLs) comes out on standard output.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("Loading");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Engine.Print("> " + line);
			if (!Commands.Run(line)) break;
		}
	}
}
