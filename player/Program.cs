using System;
using UnityEngine;

// Plays the game from typed commands: tap WORD, back, wait SECONDS.
Player.Start();
Console.Write(Player.Screen());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	try {
		Player.Command(line);
	} catch (Exception e) {
		Console.WriteLine("error: " + e.Message);
	}
	Console.Write(Player.Screen());
}
