// Stand-in for the game host: only the types that the translation mod calls.
using System;
using System.Collections.Generic;

namespace Verse
{
    /// <summary>
    /// Marks a class whose static constructor the host runs once at start-up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticConstructorOnStartupAttribute : Attribute
    {
    }

    public static class Log
    {
        public static void Message(string text)
        {
            Console.WriteLine(text);
        }

        public static void Error(string text)
        {
            Console.WriteLine("[Error] " + text);
        }
    }

    public static class Translator
    {
        /// <summary>
        /// The host's keyed text, by key. Empty here, as no language file is loaded.
        /// </summary>
        public static Dictionary<string, string> Keyed = new Dictionary<string, string>();

        // A key with no text comes back as itself, as the host shows it.
        public static string Translate(this string key)
        {
            return Keyed.TryGetValue(key, out var text) ? text : key;
        }
    }
}
