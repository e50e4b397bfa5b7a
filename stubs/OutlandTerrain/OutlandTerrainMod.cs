// Stand-in for an outside mod: only the settings members that the translation mod patches.
using System;
using System.Runtime.CompilerServices;

namespace OutlandTerrain
{
    public class OutlandTerrainMod
    {
        // Not inlined, so callers always reach the Harmony-patched body.
        public string SettingsCategory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Outland Terrain Settings"; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoOptionsCategoryContents()
        {
            Console.WriteLine("Grassy Terrain");
            Console.WriteLine("Static Water");
            Console.WriteLine("Snow Coverage");
        }
    }
}
