/*
 * Calls Form1's parsing and comparison methods directly on a form opened for an AG on COM3, and
 * asserts their results case by case. Strip and Parse wrap StripCommand and
 * ParseByteArrayForResponse. Each call gets a new clsOutputInfoForCommand, while lsOut gathers the
 * messages of all calls in one test. Tunit reaches the private GetUpdatedTUNITSetting by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    /// <summary>
    /// The rules the upgrade and the manual operations rest on: reply layouts, value ranges, comparisons, the TUNIT mapping, the
    /// settings file import and the settings comparison.
    /// </summary>
    public class RulesTests : IDisposable
    {
        private readonly Form1 f;
        private List<string> lsOut = new List<string>();

        public RulesTests()
        {
            Devices.Use(Devices.AG("COM3"));
            f = Form1Driver.Open(ProductSelected.AG_TRANSMITTER_ONLY, "COM3");
        }

        public void Dispose()
        {
            Form1Driver.Close(f);
        }

        /// <summary>
        /// Returns command, status and response in that order; boolOK is the return value
        /// StripCommand must give.
        /// </summary>
        private string[] Strip(clsCommand cCmd, string sTx, string sRx, bool boolWrite, bool boolOK = true)
        {
            clsOutputInfoForCommand cInfo = new clsOutputInfoForCommand(cCmd);
            Assert.Equal(boolOK, f.StripCommand(ref cInfo, sTx, sRx, cCmd, boolWrite, ref lsOut, out string sCommand, out string sStatus, out string sResponse));
            return new[] { sCommand, sStatus, sResponse };
        }

        [Fact]
        public void StripCommand_ReadsEachReplyLayout()
        {
            // Trace: read 210 with reply 210112.5 gives command 210, status 1 and value 12.5.
            Assert.Equal(new[] { "210", "1", "12.5" }, Strip(new clsCommand { Name = "q1", ReadCommand = "210" }, "210", "210112.5", false));
            // Type "ry" has no status character, so everything after F91 is the value.
            Assert.Equal(new[] { "F91", "", "CP-14276_04.09" }, Strip(new clsCommand { Name = "version.upper", ReadCommand = "F91", Type = "ry" }, "F91", "F91CP-14276_04.09", false));
            // The sent 207 is write command 20 plus value 7, and reply 2017 splits into 20, status
            // 1 and 7.
            Assert.Equal(new[] { "20", "1", "7" }, Strip(new clsCommand { Name = "q1", WriteCommand = "20" }, "207", "2017", true));
            // For config the status is the last character, after the value A1B2.
            Assert.Equal(new[] { "2D", "1", "A1B2" }, Strip(new clsCommand { Name = "config", ReadCommand = "2D0" }, "2D0", "2DA1B21", false));
            // A pdamp write echo keeps all of 3A00 as the command, with no status or value.
            Assert.Equal(new[] { "3A00", "", "" }, Strip(new clsCommand { Name = "pdamp", WriteCommand = "3A" }, "3A00", "3A00", true));
            Assert.Equal(new[] { "3B", "", "12" }, Strip(new clsCommand { Name = "pdamp", ReadCommand = "3B0" }, "3B0", "3B12", false));
            // A tunit write keeps 303 as the command, and the trailing 1 is the status.
            Assert.Equal(new[] { "303", "1", "" }, Strip(new clsCommand { Name = "tunit", WriteCommand = "30" }, "303", "3031", true));
            Assert.Equal(new[] { "31", "", "3" }, Strip(new clsCommand { Name = "tunit", ReadCommand = "310" }, "310", "313", false));
            // For lcd the status 1 comes before the value 0.
            Assert.Equal(new[] { "3E", "1", "0" }, Strip(new clsCommand { Name = "lcd", ReadCommand = "3E0" }, "3E0", "3E01", false));
            // Replies with no status and value, or shorter than the read command, must make
            // StripCommand return false.
            Strip(new clsCommand { Name = "lcd", ReadCommand = "3E0" }, "3E0", "3E0", false, false);
            Strip(new clsCommand { Name = "q1", ReadCommand = "210" }, "210", "21", false, false);
        }

        private string Parse(clsCommand cCmd, string sRx, out Form1.SensorStatus eStatus)
        {
            clsOutputInfoForCommand cInfo = new clsOutputInfoForCommand(cCmd);
            eStatus = Form1.SensorStatus.UNKNOWN;
            string sValue = "";
            byte[] baRx = UTIL.StringToByteArray(sRx);
            f.ParseByteArrayForResponse(ref cInfo, cCmd, baRx, cCmd.ByteArrayReadToSend, false, ref eStatus, ref sValue, ref lsOut);
            return sValue;
        }

        [Fact]
        public void ParseByteArrayForResponse_TrimsTrailingNuls_AndFailsOnBadSensorStatusNulsOrUnreadableReplies()
        {
            var cSerial = new clsCommand { Name = "serial.lower", ReadCommand = "5A0" };
            Assert.Equal("250904837", Parse(cSerial, "\u00025A01250904837\u0003\0\0", out Form1.SensorStatus eStatus));
            Assert.Equal(Form1.SensorStatus.OK, eStatus);
            // Status 0 gives COMMS_FAILURE and an empty value.
            Assert.Equal("", Parse(cSerial, "\u00025A00250904837\u0003", out eStatus));
            Assert.Equal(Form1.SensorStatus.COMMS_FAILURE, eStatus);
            // Two NULs inside the value fail. A single NUL is kept in the value, and the status is
            // OK.
            Assert.Equal("", Parse(new clsCommand { Name = "version.lower", ReadCommand = "F81" }, "\u0002F811CP\0\0\u0003", out eStatus));
            Assert.Equal(Form1.SensorStatus.COMMS_FAILURE, eStatus);
            Assert.Equal("CP\0", Parse(new clsCommand { Name = "version.lower", ReadCommand = "F81" }, "\u0002F811CP\0\u0003", out eStatus));
            Assert.Equal(Form1.SensorStatus.OK, eStatus);
            // A reply too short to hold a status, or one whose lcd status is 2, leaves the status
            // UNKNOWN.
            Parse(new clsCommand { Name = "q1", ReadCommand = "210" }, "\u000221\u0003", out eStatus);
            Assert.Equal(Form1.SensorStatus.UNKNOWN, eStatus);
            Parse(new clsCommand { Name = "lcd", ReadCommand = "3E0" }, "\u00023E21\u0003", out eStatus);
            Assert.Equal(Form1.SensorStatus.UNKNOWN, eStatus);
        }

        [Fact]
        public void IsFieldBetweenMinAndMax_TakesBothBoundsAndTreatsZeroZeroAsNoLimit()
        {
            var cCmd = new clsCommand { Name = "q1", ValueMin = "0", ValueMax = "100" };
            // Both bounds are inclusive. A command with neither bound set accepts any text, and a
            // null command is refused.
            Assert.True(f.IsFieldBetweenMinAndMax(cCmd, "100", out _));
            Assert.True(f.IsFieldBetweenMinAndMax(cCmd, "0", out _));
            Assert.False(f.IsFieldBetweenMinAndMax(cCmd, "100.01", out _));
            Assert.False(f.IsFieldBetweenMinAndMax(cCmd, "-1", out _));
            Assert.True(f.IsFieldBetweenMinAndMax(new clsCommand { Name = "config" }, "A1B2", out _));
            Assert.False(f.IsFieldBetweenMinAndMax(null, "1", out _));
        }

        [Fact]
        public void CompareValues_TunitWithinOne_DecimalByValue_OthersByText()
        {
            var cTunit = new clsCommand { Name = "tunit" };
            // For tunit, values one apart count as equal: 3 and 4 are EQUAL, 3 and 5 are not, and
            // text that is not a number is compared as a string.
            Assert.Equal(SettingComparisonResult.EQUAL, Form1.CompareValues(cTunit, "3", "4", ref lsOut, null));
            Assert.Equal(SettingComparisonResult.UNEQUAL_STRING, Form1.CompareValues(cTunit, "3", "5", ref lsOut, null));
            Assert.Equal(SettingComparisonResult.UNEQUAL_STRING, Form1.CompareValues(cTunit, "3", "x", ref lsOut, null));
            // Type "d" compares values as decimals, so 1.0 equals 1.00, while a command with no
            // type compares them as text.
            Assert.Equal(SettingComparisonResult.EQUAL, Form1.CompareValues(new clsCommand { Name = "q1", Type = "d" }, "1.0", "1.00", ref lsOut, null));
            Assert.Equal(SettingComparisonResult.UNEQUAL_DECIMAL, Form1.CompareValues(new clsCommand { Name = "q1", Type = "d" }, "1.0", "1.01", ref lsOut, null));
            Assert.Equal(SettingComparisonResult.UNEQUAL_STRING, Form1.CompareValues(new clsCommand { Name = "config" }, "1.0", "1.00", ref lsOut, null));
            Assert.Equal(SettingComparisonResult.UNKNOWN, Form1.CompareValues(null, "1", "1", ref lsOut, null));
        }

        private string Tunit(string sOriginal, string sUpdated, string sValue)
        {
            // The fourth argument is an out parameter, which reflection writes back into aArgs[3].
            object[] aArgs = { sOriginal, sUpdated, sValue, null };
            Assert.True((bool)typeof(Form1).GetMethod("GetUpdatedTUNITSetting", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, aArgs));
            return (string)aArgs[3];
        }

        [Fact]
        public void GetUpdatedTUNITSetting_ShiftsValuesFromSixAcrossThe408Split()
        {
            // Going from 04.09 down to 04.05 turns 7 into 6, and going back up turns 7 into 8. The
            // value 5 stays 5, and 04.09 to 04.11 keeps 7, since both versions are on the same
            // side.
            Assert.Equal("6", Tunit("CP-14276_04.09", "CP-14276_04.05", "7"));
            Assert.Equal("8", Tunit("CP-14276_04.05", "CP-14276_04.09", "7"));
            Assert.Equal("5", Tunit("CP-14276_04.05", "CP-14276_04.09", "5"));
            Assert.Equal("7", Tunit("CP-14276_04.09", "CP-14276_04.11", "7"));
        }

        [Fact]
        public void ImportDumpCSVFile_KeysByLowerCaseName_KeepsTheFirstOfDuplicates_AndSkipsShortRows()
        {
            string sFile = Path.Combine(INI.UserDocumentsAppFolder, "Import.csv");
            // Q1 is stored under q1, and the second q1 row is ignored. The two-field row is
            // skipped, and the quoted "A,B" stays one field. Keys keep file order, and each value
            // holds the fields after the name.
            File.WriteAllText(sFile, "Q1,12.5,210\nq1,13,210\nshort,1\nconfig,\"A,B\",2D0\n");
            Assert.True(f.ImportDumpCSVFile(sFile, ref lsOut, out Dictionary<string, string[]> d));
            Assert.Equal(new[] { "q1", "config" }, d.Keys);
            Assert.Equal(new[] { "12.5", "210" }, d["q1"]);
            Assert.Equal("A,B", d["config"][0]);
            // A file with no usable row makes the import return false.
            File.WriteAllText(sFile, "short,1\n");
            Assert.False(f.ImportDumpCSVFile(sFile, ref lsOut, out d));
        }

        [Fact]
        public void ConfirmSettings_PassesOnlyWhenEveryOriginalValueIsInTheNewFile()
        {
            string sOriginal = Path.Combine(INI.UserDocumentsAppFolder, "Original.csv");
            string sFinal = Path.Combine(INI.UserDocumentsAppFolder, "Final.csv");
            Type("version.upper,CP-14276_04.09,F91\nq1,12.5,210\ntunit,3,310\n", sOriginal);
            Type("version.upper,CP-14276_04.11,F91\nq1,12.50,210\ntunit,4,310\n", sFinal);
            // Loads the AG commands before the first comparison.
            f.LoadAllCommands(ProductSelected.AG_TRANSMITTER_ONLY);
            // Passes although the versions differ: 12.50 matches 12.5, and tunit 4 is within one
            // of 3.
            Assert.True(f.ConfirmSettings(sOriginal, sFinal, ref lsOut, out _));

            Type("version.upper,CP-14276_04.11,F91\nq1,12.6,210\ntunit,3,310\n", sFinal);
            // 12.6 does not match 12.5, so the check fails.
            Assert.False(f.ConfirmSettings(sOriginal, sFinal, ref lsOut, out _));

            // The final file lacks tunit and reports 03.6A. It passes only once labelVersionNew
            // shows 03.6A, a version whose commands lack tunit.
            Type("version.upper,CP-14276_03.6A,F91\nq1,12.5,210\n", sFinal);
            Assert.False(f.ConfirmSettings(sOriginal, sFinal, ref lsOut, out _));
            Form1Driver.Get<Label>(f, "labelVersionNew").Text = "CP-14276_03.6A";
            Assert.True(f.ConfirmSettings(sOriginal, sFinal, ref lsOut, out _));
        }

        /// <summary>
        /// Writes the text to the file; this is separate from the Type helper in the manual tests.
        /// </summary>
        private static void Type(string sText, string sFile)
        {
            File.WriteAllText(sFile, sText);
        }
    }
}
