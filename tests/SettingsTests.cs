/*
 * Checks Program.LoadApplicationSettings. With no file it writes the current values as six keyed
 * lines, and with a file it applies the LL, LR, LC, MT, CN and ED lines in any order, skipping
 * unknown lines. Parallel test runs are disabled for the whole assembly because these tests share
 * Program's static fields and config path.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SGPI.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void MissingFileGetsDefaultsAndKeyedLinesSetTheFields()
        {
            Program.ConfigPath = Path.GetTempFileName();
            File.Delete(Program.ConfigPath);
            Program.LeftLightT = Program.RightLightT = Program.CenterLightT = 9900;
            Program.EnableEditMode = Program.EnableAdvancedMotor = Program.EnableAdvancedCond = false;
            Program.LoadApplicationSettings();
            Assert.Equal(new[] { "LL9900", "LC9900", "LR9900", "ED0", "MT0", "CN0" }, File.ReadAllLines(Program.ConfigPath));

            // The lines are out of order and ED7 counts as true. The lines X and ZZ5 must be
            // ignored without an error.
            File.WriteAllLines(Program.ConfigPath, new[] { "LL100", "LR200", "LC300", "MT0", "CN1", "ED7", "X", "ZZ5" });
            Program.LoadApplicationSettings();
            Assert.Equal(new[] { 100, 200, 300 }, new[] { Program.LeftLightT, Program.RightLightT, Program.CenterLightT });
            Assert.False(Program.EnableAdvancedMotor);
            Assert.True(Program.EnableAdvancedCond);
            Assert.True(Program.EnableEditMode);
        }
    }
}
