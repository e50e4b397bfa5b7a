// Stand-in for an outside mod: only the settings members that the translation mod patches.
using System;
using System.Runtime.CompilerServices;

namespace Outland
{
    public class OutlandMod
    {
        // Not inlined, so callers always reach the Harmony-patched body.
        public string SettingsCategory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Outland Core Settings"; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoOptionsCategoryContents()
        {
            Console.WriteLine("Bones");
            Console.WriteLine("Harvest Multiplier: ");
            Console.WriteLine("Crafting");
            // Differs from the table's key by its trailing space, so it must stay English.
            Console.WriteLine("Bone Factor Settings:");
        }
    }
}
