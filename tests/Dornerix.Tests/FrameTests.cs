/*
 * Round-trips the frame format. A frame built by CommandWordTool must pass checkData on the
 * receiving side and give back its command and payload. A single flipped bit must be refused. A
 * bad head ahead of a good frame in the same buffer must not hide that frame.
 */
using System.Text;
using Dornerix.MiraLin.Communication;
using Xunit;

namespace Dornerix.Tests
{
    /// <summary>
    /// The new protocol's framing: what CommandWordTool builds, the receiving side takes apart.
    /// </summary>
    public class FrameTests
    {
        /// <summary>
        /// Subclasses BaseCommucation only so the tests can call checkData and read comStruct.body.
        /// </summary>
        private class Receiver : BaseCommucation
        {
            public bool Check(List<byte> bytes) => checkData(bytes);
            public List<byte> Body => comStruct.body;
        }

        [Fact]
        public void RequestFrameIsParsedBackWithItsCommandAndPayload()
        {
            // The payload holds '|', 0xFF and 0x00, and the body must carry them unchanged after
            // |UGFILET| and before the closing |.
            byte[] payload = { 0x01, (byte)'|', 0xFF, 0x00 };
            byte[] frame = new CommandWordTool("UGFILET", payload);
            var receiver = new Receiver();

            Assert.True(receiver.Check(frame.ToList()));
            var body = new ReplyCommandBody(receiver.Body);
            Assert.Equal("UGFILET", body.First0String);
            Assert.Equal(Encoding.ASCII.GetBytes("|UGFILET|").Concat(payload).Append((byte)'|'), receiver.Body);
        }

        [Fact]
        public void DamagedChecksumIsRefused()
        {
            byte[] frame = new CommandWordTool("CFSDXXX", "518", "3");
            frame[frame.Length - 4] ^= 0x01;

            Assert.False(new Receiver().Check(frame.ToList()));
        }

        /// <summary>A start byte right after an end byte is taken unchecked; a bad length there drops only that head.</summary>
        [Theory]
        [InlineData("ABCDEFGH")]
        [InlineData("99999999")]
        public void GoodFrameAfterABadLengthIsStillParsed(string length)
        {
            var temp = Encoding.ASCII.GetBytes("\x03\x02|" + length + "|\x03").ToList();
            var receiver = new Receiver();
            Assert.False(receiver.Check(temp));

            // The good frame is added to the same list after the failed check, so the second check
            // has to get past the leftover bad head to find it.
            temp.AddRange((byte[])new CommandWordTool("CFSDXXX", "518", "3"));
            Assert.True(receiver.Check(temp));
            Assert.Equal("CFSDXXX", new ReplyCommandBody(receiver.Body).First0String);
        }
    }
}
