// Stand-in for the game host: loads the mods on its command line, runs their start-up step, then
// shows each mod's settings screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Verse;

namespace RimWorld
{
    public static class Program
    {
        public static void Main(string[] modAssemblyPaths)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            var mods = modAssemblyPaths.Select(Assembly.LoadFrom).ToList();
            var types = mods.SelectMany(mod => mod.GetTypes()).ToList();

            RunStartupConstructors(types);

            foreach (var type in types)
            {
                var category = type.GetProperty("SettingsCategory");
                var doOptions = type.GetMethod("DoOptionsCategoryContents");
                if (category == null || doOptions == null)
                {
                    continue;
                }
                var mod = Activator.CreateInstance(type);
                Console.WriteLine("== " + category.GetValue(mod) + " ==");
                doOptions.Invoke(mod, null);
            }
        }

        /// <summary>
        /// The host's start-up step: each class marked [StaticConstructorOnStartup] has its static
        /// constructor run once.
        /// </summary>
        public static void RunStartupConstructors(IEnumerable<Type> types)
        {
            foreach (var type in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute), false)))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }
    }
}
