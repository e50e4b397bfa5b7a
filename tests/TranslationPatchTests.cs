using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Xunit;

namespace OutlandGenesTranslation.Tests
{
    /// <summary>
    /// TranslationPatch patches once per process, so each case starts the host stand-in under Mono
    /// with its own mod list and reads the lines it prints.
    /// </summary>
    public class TranslationPatchTests
    {
        private const string Ok = "[OutlandCHS] Settings translation patches applied OK";

        /// <summary>
        /// Built on first use and read by both full-list tests, so the host starts only once for
        /// them.
        /// </summary>
        private static readonly Lazy<string[]> AllMods = new Lazy<string[]>(() =>
            RunHost("OutlandGenesTranslation.dll", "OutlandGenes.dll", "Outland.dll", "OutlandTerrain.dll"));

        private static string[] RunHost(params string[] mods)
        {
            // Host.exe and every DLL named here are found relative to the test's base directory.
            var start = new ProcessStartInfo("mono", "Host.exe " + string.Join(" ", mods))
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                RedirectStandardOutput = true,
                StandardOutputEncoding = new UTF8Encoding(false),
                UseShellExecute = false,
            };
            using (var host = Process.Start(start))
            {
                // Reading to the end before waiting keeps a full output pipe from stalling the
                // host while the test waits on it.
                var output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                // Removing carriage returns makes lines match whether they end in CRLF or LF. The
                // final newline leaves an empty last entry.
                return output.Replace("\r", "").Split('\n');
            }
        }

        [Fact]
        public void Titles_AreTheKeysRunThroughTranslate()
        {
            var lines = AllMods.Value;
            Assert.Contains(Ok, lines);
            Assert.DoesNotContain(lines, line => line.StartsWith("[Error]"));
            // No keyed text is loaded, so Translate returns each key unchanged, and the title
            // shows the key itself.
            Assert.Contains("== Outland - Genetics ==", lines);
            Assert.Contains("== Outland - Core ==", lines);
            Assert.Contains("== Outland - Terrain ==", lines);
        }

        [Fact]
        public void Options_OnlyExactTableLiteralsBecomeChinese()
        {
            var lines = AllMods.Value;
            Assert.Contains("启用已移除内容", lines);
            Assert.Contains("骨骼", lines);
            Assert.Contains("收获倍率：", lines);
            Assert.Contains("草地地形", lines);
            // Labels with no matching entry pass through in English.
            Assert.Contains("Gene Colors", lines);
            Assert.Contains("Snow Coverage", lines);
            // The table's key has a trailing space that this label lacks.
            Assert.Contains("Bone Factor Settings:", lines);
            Assert.DoesNotContain("骨骼系数设置：", lines);
        }

        [Fact]
        public void MissingMod_IsSkippedAndTheOthersTranslated()
        {
            // Genetics and Terrain are absent, yet the success line is still expected and Core is
            // still translated.
            var lines = RunHost("OutlandGenesTranslation.dll", "Outland.dll");
            Assert.Contains(Ok, lines);
            Assert.DoesNotContain(lines, line => line.StartsWith("[Error]"));
            Assert.Contains("== Outland - Core ==", lines);
            Assert.Contains("骨骼", lines);
        }

        [Fact]
        public void MissingMember_TheOtherIsStillPatched()
        {
            // The fixture gives the Terrain key keyed text, so its title shows Translate() was used.
            var lines = RunHost("OutlandGenesTranslation.dll", "MissingMembers.dll");
            Assert.Contains(Ok, lines);
            // The host skips this class, so this label comes from the fixture's own call.
            Assert.Contains("骨骼", lines);
            Assert.Contains("== 外域 - 地形 ==", lines);
        }

        [Fact]
        public void PatchingThrows_OneErrorAndLaterModsUnpatched()
        {
            var lines = RunHost("OutlandGenesTranslation.dll", "ThrowingPatch.dll", "Outland.dll", "OutlandTerrain.dll");
            // Exactly one failure line and no success line are expected. Core and Terrain keep
            // their English title and labels.
            Assert.Single(lines, line => line.StartsWith("[Error] [OutlandCHS] Failed: "));
            Assert.DoesNotContain(Ok, lines);
            Assert.Contains("== Outland Core Settings ==", lines);
            Assert.Contains("Bones", lines);
            Assert.Contains("== Outland Terrain Settings ==", lines);
        }
    }
}
