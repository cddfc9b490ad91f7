/*
 * Checks two startup rules: which add-on folders the startup info lists, and how App picks a
 * preferred device from the command-line arguments.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using NationalInstruments.InteractivePXI;
using Xunit;

namespace NationalInstruments.iPXI.Tests
{
    public class StartupTests
    {
        [Fact]
        public void ComponentPathsKeepTheFrameworkFolderAndAddTheAddonsWithSubfolders()
        {
            var folder = Path.GetDirectoryName(typeof(App).Assembly.Location);

            var locations = new StandaloneApplicationStartupInfo().ComponentPaths.ToList();

            Assert.Equal(new[] { Path.Combine(folder, "Components"), Path.Combine(folder, "Addons") }, locations.Select(location => location.Path));
            Assert.True(locations[1].IncludeSubfolders);
        }

        /// <summary>
        /// The cases expect matching to ignore case and dashes. "--DEVICE:PXI1Slot2" gives
        /// "PXI1Slot2", the first matching argument wins, and no match gives an empty string.
        /// </summary>
        [Theory]
        [InlineData(new[] { "-x", "--DEVICE:PXI1Slot2" }, "PXI1Slot2")]
        [InlineData(new[] { "device:first", "device:second" }, "first")]
        [InlineData(new[] { "-x", "PXI1Slot2" }, "")]
        public void PreferredDeviceIsTheRestOfTheFirstArgumentHoldingTheDeviceToken(string[] args, string expected)
        {
            // The method is private, so it is reached by reflection; if it is renamed, GetMethod
            // returns null and the call throws.
            var getPreferredDevice = typeof(App).GetMethod("GetPreferredDevice", BindingFlags.NonPublic | BindingFlags.Static);

            Assert.Equal(expected, getPreferredDevice.Invoke(null, new object[] { args }));
        }
    }
}
