// Stand-in for an outside mod: only the settings members that the translation mod patches.
using System;
using System.Runtime.CompilerServices;

namespace OutlandGenes
{
    public class OutlandGenesMod
    {
        // Not inlined, so callers always reach the Harmony-patched body.
        public string SettingsCategory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Outland Genetics Settings"; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoOptionsCategoryContents()
        {
            Console.WriteLine("Enable Restored Content");
            Console.WriteLine("Extended Impids");
            Console.WriteLine("Earned Ascension Gain Multiplier: ");
            Console.WriteLine("Gene Colors");
        }
    }
}
