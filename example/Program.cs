using System;
using UnityEngine;

// Starts the game at Init, then runs one typed command a line until quit or the end of input.
Scenes.RegisterAll();
Engine.Start("Init");
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Commands.Run(line);
}
if (!Engine.QuitRequested)
{
    Application.Quit();
}
