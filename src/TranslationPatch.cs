/*
 * Gives the settings screens of three other mods Chinese text when RimWorld starts. For each mod
 * class found by its full type name, a Harmony prefix makes the settings-category getter return a
 * translated key. A transpiler then swaps exact string literals in its options-drawing method for
 * Chinese text. PatchMod stores each target method's data in the static dictionaries on Patches
 * before patching it, because the shared prefix and transpiler find their data by the original
 * method they run for. A mod that is not loaded is skipped silently. An exception stops all
 * remaining patches and is logged as one error.
 */
using HarmonyLib;
using RimWorld;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Verse;

namespace OutlandGenesTranslation
{
    /// <summary>
    /// RimWorld runs this class's static constructor once during startup, and the constructor does
    /// all the patching.
    /// </summary>
    [StaticConstructorOnStartup]
    public static class TranslationPatch
    {
        static TranslationPatch()
        {
            try
            {
                // One Harmony instance, identified by this id, applies the patches for all three
                // mods.
                var harmony = new Harmony("OutlandGenesTranslation");

                // ============================================================
                // Outland - Genetics (OutlandGenesMod)
                // ============================================================
                PatchMod(harmony,
                    "OutlandGenes.OutlandGenesMod",
                    "Outland - Genetics",
                    new Dictionary<string, string>
                    {
                        { "You will need to restart the game for most of these settings to take effect.", "你需要重启游戏才能使大部分设置生效。" },

                        { "Enable Restored Content", "启用已移除内容" },
                        { "If enabled allows the following cut content that still remains in the code to be restored. You can tweak what exactly is restored with the options below. They all have clear reasons for being cut, generally lackluster and easily avoided or just overpowered, so they are disabled by default.", "恢复仍保留在代码中的已移除内容，可通过下方选项调整。默认禁用。" },
                        { "- Passion Genes", "- 激情基因" },
                        { "These genes allow manipulation of pawn passions, either removing the passion entirely or increasing it one level.", "操控居民的激情，可以完全移除或提升一级。" },
                        { "- Addiction Genes", "- 成瘾基因" },
                        { "On top of the existing genes for addictions, these add a sensitivity variant that makes it easier for pawns with the gene to become addicts.", "添加敏感变体，使携带该基因的居民更容易成瘾。" },
                        { "- Ressurection Gene", "- 复活基因" },
                        { "Adds a gene allowing Hemogenic pawns to resurrect others at a cost of hemogen.", "允许血族居民以消耗血质为代价复活他人。" },
                        { "- Patch Sanguophage", "- 血族补丁" },
                        { "Patches the above Ressurection gene onto Sanguophages, seems that they were intended to have it.", "将上述复活基因补丁到血族身上。" },
                        { "Extended Impids", "扩展炎魔" },
                        { "Patches the Impid Xenotype to have additional horn variation as well as giving them a tail and chance of having wings.", "为炎魔异种添加额外的角变化、尾巴和翅膀。" },
                        { "Less Beards Yttakin", "减少毛兽胡须" },
                        { "Removes the gene from Yttakin that forces them to have a beard.", "移除强制毛兽长出胡须的基因。" },
                        { "No Beards Yttakin", "禁止毛兽胡须" },
                        { "Adds the gene to Yttakin preventing them from ever having a beard.", "为毛兽添加阻止长胡须的基因。" },
                        { "Vanilla Skin Color Edits", "原版肤色调整" },
                        { "Makes some small changes to vanilla skin colors so they are organised among the added ones appropriately, and makes the yellows fit their name better.", "调整原版肤色使其与新增肤色排列得当。" },
                        { "Earned Ascension Gain Multiplier: ", "获取升华经验倍率：" },
                    });

                // ============================================================
                // Outland - Core (OutlandMod)
                // ============================================================
                PatchMod(harmony,
                    "Outland.OutlandMod",
                    "Outland - Core",
                    new Dictionary<string, string>
                    {
                        { "Some settings may require a game restart to take effect.", "部分设置可能需要重启游戏才能生效。" },
                        { "Bones", "骨骼" },
                        { "Harvest Multiplier: ", "收获倍率：" },

                        { "Crafting", "制作" },
                        { "Add Smithy recipes to Forge", "将锻造台配方添加至熔炉" },
                        { "If enabled, adds all recipes from the vanilla Smithing bench to the Outland Forge.", "启用后，将原版锻造台的所有配方添加到外域熔炉中。" },
                        { "Bone Factor Settings: ", "骨骼系数设置：" },
                        { "Pawn has bones: 1.00x", "居民有骨骼：1.00x" },
                        { "Pawn has no bones: 0.00x", "居民无骨骼：0.00x" },
                    });

                // ============================================================
                // Outland - Terrain (OutlandTerrainMod)
                // ============================================================
                PatchMod(harmony,
                    "OutlandTerrain.OutlandTerrainMod",
                    "Outland - Terrain",
                    new Dictionary<string, string>
                    {
                        { "Changing settings requires a restart, the adjustments have to be performed during startup.", "更改设置需要重启游戏，调整将在启动时生效。" },

                        { "Grassy Terrain", "草地地形" },
                        { "If enabled (default) this turns mossy terrain, soil and rich soil into grassy textures, some biomes of course don't look right with grass and so you can disable it with this. Verdanix's Majestic Trees already does this function and both would need to be disabled for terrain to be not grassy.", "启用后（默认），将苔藓地面、土壤和肥沃土壤转换为草地纹理。某些生态群系不适合草地外观，可通过此选项禁用。Verdanix的Majestic Trees已包含此功能，两者都需禁用才能恢复非草地地形。" },
                        { "Static Water", "静态水面" },
                        { "If enabled (default), this will load static textures for the water terrains, if disabled this leaves water to use the vanilla shaders and textures.", "启用后（默认），将为水面地形加载静态纹理。禁用后，水面将使用原版的着色器和纹理。" },
                        { "Stone Recolours", "石材重新着色" },
                        { "If enabled (default) this simply recolours the vanilla stones, if disabled it'll leave them as they are.", "启用后（默认），将对原版石材进行重新着色。禁用后，石材将保持原样。" },
                        { "Terrain Smears", "地形涂抹" },
                        { "If enabled (default) this replaces the ugly terrain smears most visible on sand with a transparent texture, essentially removing them.", "启用后（默认），将用透明纹理替换沙地上明显的地形涂抹，实际上将其移除。" },
                        { "Looking for the extra terrains? Those are now a separate mod! You can find it by checking the Outland series collection at the top of the Workshop page for this mod.", "在寻找额外地形？这些已经独立为一个模组了！你可以在此模组的创意工坊页面顶部的Outland系列合集中找到它。" },
                    });

                // This runs even when some mods were skipped because their type was not found, so
                // it does not mean all three were patched.
                Log.Message("[OutlandCHS] Settings translation patches applied OK");
            }
            catch (Exception ex)
            {
                // One catch wraps every PatchMod call, so an exception while patching the first
                // mod also skips the other two.
                Log.Error("[OutlandCHS] Failed: " + ex);
            }
        }

        /// <summary>
        /// Does nothing for a mod that is missing. It patches the category getter and the options
        /// method independently, so a mod lacking one of them still gets the other.
        /// </summary>
        private static void PatchMod(
            Harmony harmony,
            string modTypeName,
            string settingsCategoryKey,
            Dictionary<string, string> replacements)
        {
            // Returns null when no loaded assembly has a type with this full name, which is the
            // normal case when that mod is not installed.
            Type modType = AccessTools.TypeByName(modTypeName);
            if (modType == null)
            {
                return;
            }

            // Patch SettingsCategory getter to return translated key
            var categoryGetter = AccessTools.Property(modType, "SettingsCategory")?.GetGetMethod();
            // The null-conditional above makes a type without a SettingsCategory property land
            // here as null instead of throwing.
            if (categoryGetter != null)
            {
                // Keyed by the getter itself, so each mod's getter maps to its own key. Calling
                // again for the same type would overwrite the entry.
                Patches.settingsCategoryKeys[categoryGetter] = settingsCategoryKey;
                harmony.Patch(categoryGetter,
                    prefix: new HarmonyMethod(typeof(Patches), nameof(Patches.SettingsCategory_Prefix)));
            }

            // Patch DoOptionsCategoryContents to replace string literals with translations
            var doOptions = AccessTools.Method(modTypeName + ":DoOptionsCategoryContents");
            // If the type has no DoOptionsCategoryContents method, only the category title is
            // patched.
            if (doOptions != null)
            {
                // This must be stored before harmony.Patch. Harmony runs the transpiler during
                // that call, and the transpiler finds its replacements only through this entry.
                Patches.translationOverrides[doOptions] = replacements;
                harmony.Patch(doOptions,
                    transpiler: new HarmonyMethod(typeof(Patches), nameof(Patches.Transpile_Settings)));
            }
        }
    }

    /// <summary>
    /// Holds the shared patch methods and the per-method data they read. The data is filled by
    /// TranslationPatch before each patch is applied.
    /// </summary>
    public static class Patches
    {
        /// <summary>
        /// Maps each patched SettingsCategory getter to the key it should translate.
        /// </summary>
        public static Dictionary<MethodBase, string> settingsCategoryKeys = new Dictionary<MethodBase, string>();
        /// <summary>
        /// Maps each patched options method to its English-literal-to-Chinese table.
        /// </summary>
        public static Dictionary<MethodBase, Dictionary<string, string>> translationOverrides = new Dictionary<MethodBase, Dictionary<string, string>>();

        /// <summary>
        /// Harmony supplies the method being patched and a reference to its return value. Returning
        /// false skips the mod's own getter, so the title comes only from the translated key. For
        /// example, a call to Outland.OutlandMod's getter yields "Outland - Core".Translate().
        /// </summary>
        public static bool SettingsCategory_Prefix(MethodBase __originalMethod, ref string __result)
        {
            if (settingsCategoryKeys.TryGetValue(__originalMethod, out string key))
            {
                __result = key.Translate();
                return false;
            }
            // A getter with no registered key runs unchanged.
            return true;
        }

        /// <summary>
        /// Returns the original instruction stream with only some string constants changed. A
        /// literal is replaced only when it equals a dictionary key exactly. For example, "Harvest
        /// Multiplier: " matches only if the method loads that exact string, trailing space
        /// included.
        /// </summary>
        public static IEnumerable<CodeInstruction> Transpile_Settings(IEnumerable<CodeInstruction> instructions, MethodBase __originalMethod)
        {
            // An unregistered method is passed through instruction for instruction.
            if (!translationOverrides.TryGetValue(__originalMethod, out var replacements))
            {
                foreach (var inst in instructions)
                    yield return inst;
                yield break;
            }

            foreach (var inst in instructions)
            {
                // Only ldstr instructions carry a string constant as their operand, so all other
                // opcodes are left alone.
                if (inst.opcode == OpCodes.Ldstr)
                {
                    string literal = inst.operand as string;
                    if (literal != null && replacements.TryGetValue(literal, out string translation))
                    {
                        // The operand is changed on the existing instruction rather than replacing
                        // it, so any labels or exception blocks attached to it stay in place.
                        inst.operand = translation;
                    }
                }
                // Every instruction is yielded once and in its original order, so the method's
                // structure and branch targets are unchanged.
                yield return inst;
            }
        }
    }
}
