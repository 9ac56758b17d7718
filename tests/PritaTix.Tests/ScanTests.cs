/*
 * Tests ListForHidDevice against interface lists written by StandIn.Plug, which replaces the whole
 * list on each call. The scan returns nine parallel ArrayLists: the mouse path and the col03 path,
 * their feature report lengths, the product and manufacturer strings, and vendor, product and
 * version as hex text. Interfaces with another vendor or product id are left out, and a col03
 * interface alone, with no mouse, leaves every list empty.
 */
using System.Collections;
using System.Linq;
using MainPage;
using Xunit;

namespace PritaTix.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// Each ArrayList becomes an object[] so that xUnit compares the lists element by element.
        /// </summary>
        static object[][] Scan()
        {
            return HIDFunction.ListForHidDevice().Select(list => list.Cast<object>().ToArray()).ToArray();
        }

        [Fact]
        public void NormalModeMouseIsFoundAndOtherInterfacesAreDropped()
        {
            // Dropped here: vendor 12cf, vendor 046d with the right product id, product 2000, and
            // a col01 interface with no feature report.
            StandIn.Plug(
                StandIn.Line(@"\\?\hid#vid_12cf&pid_0306&mi_00#7&1c2d&0&0000" + StandIn.Guid, "12cf", "0306", "0100", 9),
                StandIn.Line(StandIn.Mouse, "28da", "3101", "3501", 9),
                StandIn.Line(@"\\?\hid#vid_046d&pid_3101&mi_00#7&4d6c&0&0000" + StandIn.Guid, "046d", "3101", "3501", 9),
                StandIn.Line(@"\\?\hid#vid_28da&pid_2000&mi_00#7&5e7b&0&0000" + StandIn.Guid, "28da", "2000", "3501", 9),
                StandIn.Line(@"\\?\hid#vid_28da&pid_3101&mi_01&col01#7&3b5e&0&0000" + StandIn.Guid, "28da", "3101", "3501", 0),
                StandIn.Line(StandIn.MouseCol03, "28da", "3101", "3501", 2053));

            object[][] found = Scan();

            // Index 0 holds the mi_00 path; the col03 path goes to 1, and their lengths 9 and 2053
            // go to 2 and 3.
            Assert.Equal(new object[] { StandIn.Mouse }, found[0]);
            Assert.Equal(new object[] { StandIn.MouseCol03 }, found[1]);
            Assert.Equal(new object[] { (ushort)9 }, found[2]);
            Assert.Equal(new object[] { (ushort)2053 }, found[3]);
            Assert.Equal(new object[] { "Gaming Mouse" }, found[4]);
            Assert.Equal(new object[] { "Mouse Maker" }, found[5]);
            // The vendor is plugged as 28da but comes back in upper case.
            Assert.Equal(new object[] { "28DA" }, found[6]);
            Assert.Equal(new object[] { "3101" }, found[7]);
            Assert.Equal(new object[] { "3501" }, found[8]);
        }

        [Fact]
        public void BootLoaderMouseIsFoundAs3500WithTheBasicName()
        {
            // Version 3500 with an empty product string makes the scan report Define.BasicMouse as
            // the name.
            StandIn.Plug(
                StandIn.Line(StandIn.Mouse, "28da", "3101", "3500", 9, product: ""),
                StandIn.Line(StandIn.MouseCol03, "28da", "3101", "3500", 2053, product: ""));

            object[][] found = Scan();

            Assert.Equal(new object[] { StandIn.Mouse }, found[0]);
            Assert.Equal(new object[] { StandIn.MouseCol03 }, found[1]);
            Assert.Equal(new object[] { Define.BasicMouse }, found[4]);
            Assert.Equal(new object[] { "3500" }, found[8]);
        }

        [Fact]
        public void KeyboardPathIsPairedOnlyWithAMouse()
        {
            StandIn.Plug(
                StandIn.Line(StandIn.Mouse, "28da", "3101", "3501", 9),
                StandIn.Line(@"\\?\hid#vid_28da&pid_3101&mi_01&col01#7&3b5e&0&0000" + StandIn.Guid, "28da", "3101", "3501", 9),
                StandIn.Line(@"\\?\hid#vid_28da&pid_3101&mi_01&col02#7&3b5e&0&0001" + StandIn.Guid, "28da", "3101", "3501", 9),
                StandIn.Line(StandIn.MouseCol03, "28da", "3101", "3501", 2053));

            object[][] found = Scan();

            // Even with col01 and col02 present and both reporting 9 bytes, slot 1 still takes the
            // col03 path and its 2053-byte length.
            Assert.Equal(new object[] { StandIn.MouseCol03 }, found[1]);
            Assert.Equal(new object[] { (ushort)2053 }, found[3]);

            // Keyboard-side interfaces alone: no mouse to pair them with.
            StandIn.Plug(StandIn.Line(StandIn.MouseCol03, "28da", "3101", "3501", 2053));

            // Assert.All with Assert.Empty checks every one of the nine lists.
            Assert.All(Scan(), Assert.Empty);
        }

        [Fact]
        public void NoInterfacesGiveNineEmptyLists()
        {
            // Plugging no lines still gives nine lists, so any of them can be indexed after an
            // empty scan.
            StandIn.Plug();

            ArrayList[] found = HIDFunction.ListForHidDevice();

            Assert.Equal(9, found.Length);
            Assert.All(found, Assert.Empty);
        }
    }
}
