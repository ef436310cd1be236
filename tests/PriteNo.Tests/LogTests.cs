/*
 * Checks where Log sends text and how LOGFILE writes the application log. Each Log test builds a
 * Log over a new ListBox. It then asserts what the console, log and report queues and the list box
 * hold after Out, OutFileOnly, OutImmediate or OutAndClear. The file tests clear LOGFILE's private
 * static mbHaveChecked flag by reflection, then resize or replace the real log file to force the
 * rollover and failure cases. The assembly-wide attribute turns off parallel test runs, so tests
 * that share that file, the user folders and static flags run one at a time.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Output;
using PriteNo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriteNo.Tests
{
    public class LogTests
    {
        /// <summary>
        /// Hands the created ListBox back through lb so a test can check what Log put in its Items.
        /// </summary>
        private static Log NewLog(out ListBox lb)
        {
            lb = new ListBox();
            return new Log(ref lb);
        }

        [Fact]
        public void Out_QueuesEachKindByItsLevel()
        {
            Log cLog = NewLog(out ListBox lb);
            // The embedded NUL is expected back as a dash in both the console queue and the log
            // queue.
            cLog.Out("message\0text");
            // A BYTES entry is expected in the log queue but not on the console.
            cLog.Out("02 46", eLogInfoType.BYTES);
            // With errors set to SCREEN_ONLY, this line reaches the console queue and not the log
            // queue. On the next line, NONE for messages keeps the text out of every queue.
            cLog.Out("screen only", eLogInfoType.ERROR, new clsLogLevel(eErrorsOut: eLogInfoOutput.SCREEN_ONLY));
            cLog.Out("nowhere", eLogInfoType.MESSAGE, new clsLogLevel(eMessagesOut: eLogInfoOutput.NONE));

            Assert.Equal(new[] { "message-text", "screen only" }, cLog.ConsoleListFull);
            Assert.Equal(2, cLog.LogListFull.Count);
            // Log entries carry a prefix ending in a space, so only the tail is compared.
            Assert.EndsWith(" message-text", cLog.LogListFull[0]);
            Assert.EndsWith(" 02 46", cLog.LogListFull[1]);
            Assert.Empty(cLog.ReportListFull);
            // The queued lines have not reached the list box yet.
            Assert.Empty(lb.Items);
        }

        [Fact]
        public void Out_FeedsTheReportOnlyWhileActive_AndImmediateGoesStraightToTheList()
        {
            Log cLog = NewLog(out ListBox lb);
            cLog.ReportFileActive = true;
            cLog.Out("in report");
            cLog.OutFileOnly("file only");
            cLog.ReportFileActive = false;
            cLog.Out("after report");
            cLog.OutImmediate("now");

            // Only the two lines written while ReportFileActive was true are in the report, and
            // "after report" is not.
            Assert.Equal(2, cLog.ReportListFull.Count);
            // OutImmediate puts its text straight into the list box. Wrapping both sides as object
            // arrays lets a string be compared with the object held in Items.
            Assert.Equal(new object[] { "now" }, new object[] { lb.Items[0] });
            Assert.DoesNotContain("now", cLog.ConsoleListFull);
            Assert.DoesNotContain("file only", cLog.ConsoleListFull);
        }

        [Fact]
        public void OutAndClear_LogsATimeLineThenTheList_AndEmptiesIt()
        {
            Log cLog = NewLog(out _);
            var ls = new System.Collections.Generic.List<string> { "a", "b" };
            cLog.OutAndClear(ref ls);
            Assert.Empty(ls);
            // Three log lines are expected: one time line, then a and b. Only a and b go to the
            // console.
            Assert.Equal(3, cLog.LogListFull.Count);
            Assert.Equal(new[] { "a", "b" }, cLog.ConsoleListFull);
        }

        [Fact]
        public void WriteToLogFile_MovesALogOver10MBAsideOnce()
        {
            // Forces the static check flag to false, so this test sees the size check no matter
            // what earlier tests wrote.
            typeof(LOGFILE).GetField("mbHaveChecked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            string sFile = INI.GetApplicationLogFilePath();
            // 10485761 bytes is 10 × 1024 × 1024 + 1, one byte past 10 MB.
            File.WriteAllBytes(sFile, new byte[10485761]);
            int iBefore = Directory.GetFiles(INI.UserDocumentsAppFolder, "PriteNo.*.log").Length;

            Assert.True(LOGFILE.WriteToLogFile("first", NewLog(out _)));
            // The second write must not move the file aside again. The log then holds all three
            // lines, and exactly one new PriteNo.*.log appears.
            Assert.True(LOGFILE.WriteToLogFile(new[] { "second", "third" }, NewLog(out _)));

            Assert.Equal(new[] { "first", "second", "third" }, File.ReadAllLines(sFile));
            Assert.Equal(iBefore + 1, Directory.GetFiles(INI.UserDocumentsAppFolder, "PriteNo.*.log").Length);
        }

        [Fact]
        public void FileWritesThatFailWithNoLog_ReturnFalse_AndThrowNothing()
        {
            // The folder in this path does not exist, so both appends fail. With a null log they
            // must still not throw.
            string sMissing = Path.Combine(INI.UserDocumentsAppFolder, "NoSuchFolder", "out.txt");
            LOGFILE.AppendStringToFile("text", sMissing, null);
            LOGFILE.AppendStringArrayToFile(new[] { "text" }, sMissing, null);

            string sFile = INI.GetApplicationLogFilePath();
            File.Delete(sFile);
            // A directory with the log file's name makes writing the log fail. The finally block
            // removes it so later tests can write the log again.
            Directory.CreateDirectory(sFile);
            try
            {
                Assert.False(LOGFILE.WriteToLogFile("text", null));
                Assert.False(LOGFILE.WriteToLogFile(new[] { "text" }, null));
            }
            finally
            {
                Directory.Delete(sFile);
            }
        }
    }
}
