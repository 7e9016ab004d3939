// Starts the game as Unity would, in the loading scene, then takes the player's input a line at a
// time (see Host.Do). PlayerPrefs are kept in game.prefs in the working folder.
using System;
using UnityEngine;

PlayerPrefs.FilePath = "game.prefs";
PlayerPrefs.Load();
Host.RealTime = true;
Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    Host.Do(line, Console.Out);
    PlayerPrefs.Save();
}
PlayerPrefs.Save();
