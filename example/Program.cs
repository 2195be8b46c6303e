// Starts the game and plays what comes on standard input, a line each:
//   hold S             touch, hold S seconds, release
//   wait S             let S seconds pass
//   click NAME [ARG]   the showing button bound to the handler NAME
// After each line it prints what the screen shows. The saves are kept in the file named by
// SKATEFLIP_SAVES, or in the user's local application data.
using System;
using System.Globalization;
using UnityEngine;

string saves = Environment.GetEnvironmentVariable("SKATEFLIP_SAVES");
Game.Start(string.IsNullOrEmpty(saves) ? Host.SavesFile : saves);
Game.Step(Game.FrameStep);
Console.WriteLine(Game.Status());

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#")) continue;
    Console.WriteLine("> " + line.Trim());
    float seconds = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : 0;
    switch (words[0])
    {
        case "hold":
            Game.Hold(seconds);
            break;
        case "wait":
            Game.Step(seconds);
            break;
        case "click" when words.Length > 1:
            if (!Game.Click(words[1], words.Length > 2 ? words[2] : null))
                Console.WriteLine("no button " + words[1] + " shows");
            break;
        default:
            Console.WriteLine("lines: hold S | wait S | click NAME [ARG]");
            break;
    }
    Console.WriteLine(Game.Status());
}
