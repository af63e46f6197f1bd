using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: does the engine's part - registers the scenes, loads Boot, runs the frames and
    /// feeds the commands typed on standard input, one a line, until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Game.Start();
            string line;
            while (!Host.HasQuit && (line = Console.ReadLine()) != null)
                Game.Command(line);
        }
    }
}
