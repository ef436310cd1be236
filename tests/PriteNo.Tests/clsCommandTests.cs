/*
 * Tests check that a clsCommand's Type string and command texts set its read/write flags and
 * status lengths, and that its frames place the command text, then any parameter, between 0x02 and
 * 0x03.
 */
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    public class clsCommandTests
    {
        [Fact]
        public void TypeFlags_DecideDirectionAndStatusLengths()
        {
            // With no Type, having both commands makes it readable and writeable and requires a
            // write parameter, with both status lengths 1.
            var cBlank = new clsCommand { ReadCommand = "F91", WriteCommand = "F90" };
            Assert.True(cBlank.IsReadable && cBlank.IsWriteable && cBlank.IsWriteParameterRequired);
            Assert.Equal(1, cBlank.ReadCommandStatusLength);
            Assert.Equal(1, cBlank.WriteCommandStatusLength);

            // This Type disables reading despite a ReadCommand, drops the write parameter and sets
            // both status lengths to 0.
            var cFlags = new clsCommand { ReadCommand = "140", WriteCommand = "13", Type = "WXYZTND" };
            Assert.False(cFlags.IsReadable);
            Assert.True(cFlags.IsWriteable && cFlags.IsTest && cFlags.IsNotImplemented && cFlags.IsComparisonDecimal);
            Assert.False(cFlags.IsWriteParameterRequired);
            Assert.Equal(0, cFlags.ReadCommandStatusLength);
            Assert.Equal(0, cFlags.WriteCommandStatusLength);

            var cReadOnly = new clsCommand { ReadCommand = "F91", Type = "r" };
            Assert.False(cReadOnly.IsWriteable);
            Assert.True(cReadOnly.IsReadable);
        }

        [Fact]
        public void Frames_PutTheCommandAndParameterBetweenStxAndEtx()
        {
            var cCmd = new clsCommand { ReadCommand = "140", WriteCommand = "13" };
            Assert.Equal(new byte[] { 0x02, 0x31, 0x34, 0x30, 0x03 }, cCmd.ByteArrayReadToSend);
            Assert.Equal(new byte[] { 0x02, 0x31, 0x33, 0x31, 0x03 }, cCmd.ByteArrayWriteToSend("1"));
            // U+00B5 becomes the single byte 0xB5, not UTF-8's two bytes.
            Assert.Equal(new byte[] { 0x02, 0x31, 0x33, 0xB5, 0x03 }, cCmd.ByteArrayWriteToSend("\u00B5"));
        }
    }
}
