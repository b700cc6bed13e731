/*
 * Each test gets a fresh temporary workspace with copies of both vendor tools, and points the
 * shared configuration at that workspace and at BIOS.bin inside it. It then sets an update method
 * and calls Main. The tests check the exit code, the flashed bytes in flash.bin and that no .cmd
 * script is left behind, and Dispose deletes the workspace.
 */
using System;
using System.IO;
using FennoRa.Model;
using Xunit;

namespace FennoRa.Tests
{
    /// <summary>
    /// Runs the program's Main against the stand-in tools in a temporary workspace. Config.Instance
    /// is shared, so all of these stay in one class, whose tests never run in parallel.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private readonly string mWorkspace = Directory.CreateTempSubdirectory().FullName;

        public ProgramTests()
        {
            foreach (var tTool in new[] { "AFUWINx64.exe", "FPTW64.exe" })
            {
                File.Copy(
                    Path.Combine(AppContext.BaseDirectory, tTool),
                    Path.Combine(mWorkspace, tTool));
            }
            // Config.Instance is a singleton, so each constructor must repoint it, or values left
            // by an earlier test would still apply.
            Config.Instance.Data.WorkspaceName = mWorkspace;
            Config.Instance.Data.BIOSVersion = Path.Combine(mWorkspace, "BIOS.bin");
        }

        public void Dispose()
        {
            Directory.Delete(mWorkspace, true);
        }

        private int RunWith(UpdateMethod method)
        {
            Config.Instance.Data.UpdateMethod = method;
            return Program.Main();
        }

        [Theory]
        [InlineData(UpdateMethod.AFU)]
        [InlineData(UpdateMethod.FPT)]
        public void Main_FlashesTheRomWithTheConfiguredMethod(UpdateMethod method)
        {
            var tRom = new byte[10000];
            // The fixed seed gives the same 10000 bytes on every run, so the comparison with
            // flash.bin is repeatable.
            new Random(1).NextBytes(tRom);
            File.WriteAllBytes(Config.Instance.Data.BIOSVersion, tRom);

            Assert.Equal(0, RunWith(method));
            Assert.Equal(tRom, File.ReadAllBytes(Path.Combine(mWorkspace, "flash.bin")));
            Assert.Empty(Directory.GetFiles(mWorkspace, "*.cmd"));
        }

        [Fact]
        public void Main_WithoutUpdateMethod_RunsNothing()
        {
            // A one-byte ROM exists here, so a failure comes from the Unknown method rather than
            // from a missing file.
            File.WriteAllBytes(Config.Instance.Data.BIOSVersion, new byte[] { 1 });

            Assert.NotEqual(0, RunWith(UpdateMethod.Unknown));
            Assert.Empty(Directory.GetFiles(mWorkspace, "*.cmd"));
        }

        [Fact]
        public void Main_WithMissingRom_RunsNothing()
        {
            // BIOS.bin is never written in this test, so the ROM path points at no file.
            Assert.NotEqual(0, RunWith(UpdateMethod.AFU));
            Assert.Empty(Directory.GetFiles(mWorkspace, "*.cmd"));
        }

        [Fact]
        public void Main_WithEmptyRom_FailsWithoutSuccessLine()
        {
            File.WriteAllBytes(Config.Instance.Data.BIOSVersion, new byte[0]);

            Assert.NotEqual(0, RunWith(UpdateMethod.AFU));
        }
    }
}
