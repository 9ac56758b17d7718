/*
 * Tests feature-report writes and reads through Functions against the interfaces that StandIn.Plug
 * lists. xUnit builds a new instance for each test, so the constructor re-plugs a working mouse
 * and an interface that refuses reports, then rescans, before every test. A failure comes back as
 * false from SetFeature and as 255 in the first byte from GetFeature.
 */
using MainPage;
using Xunit;

namespace PritaTix.Tests
{
    public class FeatureReportTests
    {
        const string Refusing = @"\\?\hid#vid_28da&pid_3101&mi_01&col02#7&3b5e&0&0001" + StandIn.Guid;

        public FeatureReportTests()
        {
            StandIn.Plug(
                StandIn.Line(StandIn.Mouse, "28da", "3101", "3501", 9),
                StandIn.Line(Refusing, "28da", "3101", "3501", 9, refuses: true));
            HIDFunction.ListForHidDevice();
        }

        [Fact]
        public void ReportSetOnTheMouseComesBack()
        {
            byte[] report = { 0x00, 0xC4, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            Assert.True(Functions.SetFeature(report, StandIn.Mouse, 9));
            // The read must return the same nine bytes that were just set, including the report ID
            // byte.
            Assert.Equal(report, Functions.GetFeature(0, StandIn.Mouse, 9));
        }

        [Fact]
        public void MacroReadFromTheMouseKeepsItsNameWithinItsField()
        {
            // Profile 1, button 2 starts at 3376: the echoing stand-in gives 48 as the name's length.
            EEPROM.EEPROMAddress.Profile1Macro2 = new byte[40];
            EEPROM.EEPROMAddress.ProfileMacro2 = new byte[40];
            Define.MouseDevice = StandIn.Mouse;

            string[] macro = Functions.V2GetMacro(0, 1);

            Assert.Equal(17, macro[0].Length);
            Assert.Equal('\u3231', macro[0][0]);
        }

        [Fact]
        public void RefusingInterfaceFailsBothCalls()
        {
            Assert.False(Functions.SetFeature(new byte[9], Refusing, 9));
            // Only the first byte is checked here, whereas an empty path yields exactly the
            // one-byte array { 255 }.
            Assert.Equal(255, Functions.GetFeature(0, Refusing, 9)[0]);
        }

        [Fact]
        public void EmptyPathFailsBothCalls()
        {
            Assert.False(Functions.SetFeature(new byte[9], "", 9));
            Assert.Equal(new byte[] { 255 }, Functions.GetFeature(0, "", 9));
        }
    }
}
