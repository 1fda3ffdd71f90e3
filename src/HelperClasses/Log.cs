/*
 * Writes the game's diagnostic messages to the console, each with the time it was written.
 */
using System;

namespace Seltano.HelperClasses
{
    public static class Log
    {
        public static void Write(string message)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + message);
        }
    }
}
