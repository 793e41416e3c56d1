using System;
using UnityEngine;

// Plays Unity's part: builds the scene, runs its first frame, then one typed command a line.
SceneBuilder.Build();
Engine.Tick(1 / 60f);
var commands = new Commands();
string line;
while (!commands.Done && (line = Console.ReadLine()) != null)
	Console.Write(commands.Run(line));
