/*
 * Checks that the build embeds the firmware image as 16 blocks of 2048 bytes (32768 in all), and
 * that the WPF resources hold the mx780 BAML and four button images.
 */
using System.Collections;
using System.Linq;
using System.Resources;
using Xunit;

namespace PritaTix.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void FirmwareImageFillsSixteenBlocksOf2048Bytes()
        {
            Assert.Equal(16 * 2048, GAMINGAPP.Properties.Resources.GM35_20160512_R1.Length);
        }

        [Fact]
        public void WindowArtIsAmongTheWpfResources()
        {
            var assembly = typeof(MainPage.HIDFunction).Assembly;
            // WPF compiles XAML and images into the assembly's .g.resources with lower-case keys,
            // which is why the names are compared in lower case.
            using var reader = new ResourceReader(assembly.GetManifestResourceStream("PritaTix.g.resources"));
            var names = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();

            Assert.Contains("mx780.baml", names);
            foreach (string art in new[] { "btm_n", "btm_d", "cls_n", "cls_d" })
                Assert.Contains("resources/" + art + ".png", names);
        }
    }
}
