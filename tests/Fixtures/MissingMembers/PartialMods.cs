// Test fixture: target mods that each lack one of the two members that the translation mod patches.
using System;
using System.Runtime.CompilerServices;
using Verse;

namespace Outland
{
    public class OutlandMod
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoOptionsCategoryContents()
        {
            Console.WriteLine("Bones");
        }
    }
}

namespace OutlandTerrain
{
    public class OutlandTerrainMod
    {
        public string SettingsCategory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Outland Terrain Settings"; }
        }
    }
}

namespace MissingMembers
{
    // The host's settings screen skips a class lacking either member, so this shows what each has.
    // Loaded after the translation mod, it starts after the patches are in place.
    [StaticConstructorOnStartup]
    public static class ShowPartialMods
    {
        static ShowPartialMods()
        {
            new Outland.OutlandMod().DoOptionsCategoryContents();
            Translator.Keyed["Outland - Terrain"] = "外域 - 地形";
            Console.WriteLine("== " + new OutlandTerrain.OutlandTerrainMod().SettingsCategory + " ==");
        }
    }
}
