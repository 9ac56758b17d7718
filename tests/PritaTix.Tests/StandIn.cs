using System;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PritaTix.Tests
{
    /// <summary>
    /// Writes the HID interfaces that the stand-in of stubs/ serves at its next scan: one line an
    /// interface, with path, vendor, product, version, feature report length, product string,
    /// manufacturer string and whether it refuses feature reports.
    /// </summary>
    static class StandIn
    {
        internal const string Guid = "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        internal const string Mouse = @"\\?\hid#vid_28da&pid_3101&mi_00#7&2a4f&0&0000" + Guid;
        internal const string MouseCol03 = @"\\?\hid#vid_28da&pid_3101&mi_01&col03#7&3b5e&0&0002" + Guid;

        static StandIn()
        {
            // .NET Framework has BIG5 built in; here the code-pages provider brings it.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        internal static string Line(string path, string vid, string pid, string version, int featureLength, string product = "Gaming Mouse", string maker = "Mouse Maker", bool refuses = false)
        {
            return string.Join("\t", path, vid, pid, version, featureLength, product, maker, refuses ? 1 : 0);
        }

        internal static void Plug(params string[] lines)
        {
            File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, "hid-devices.txt"), lines);
        }
    }
}
