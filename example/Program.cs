/*
 * Opens the main menu, then runs each input line as a command until input ends.
 */
using System;

Scenes.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
	Scenes.Do(line);
}
