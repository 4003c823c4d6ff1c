// The start: opens the game's main menu and plays the commands read from standard input.
using System;

Scenes.Start();
Console.WriteLine("commands: tap NAME, press, drag DX DY, release, wait SECONDS, show, quit");
string line;
while ((line = Console.ReadLine()) != null && Scenes.Run(line)) { }
