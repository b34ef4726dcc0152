using System;
using UnityEngine;

namespace SlotHost
{
    /// <summary>The start: boots FirstScene and runs the commands read from standard input.</summary>
    public static class Program
    {
        public static int Main()
        {
            Host.Start();
            string line;
            while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Host.Run(line)) break;
            }
            PlayerPrefs.Save();
            return 0;
        }
    }
}
