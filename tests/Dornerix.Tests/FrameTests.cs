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
        /// Exposes the protected checkData and comStruct.body of BaseCommucation so a built frame
        /// can be fed straight to the receiving side.
        /// </summary>
        private class Receiver : BaseCommucation
        {
            public bool Check(List<byte> bytes) => checkData(bytes);
            public List<byte> Body => comStruct.body;
        }

        [Fact]
        public void RequestFrameIsParsedBackWithItsCommandAndPayload()
        {
            // The payload holds a '|' and the bytes 0xFF and 0x00, so the round trip shows that
            // raw bytes pass through unchanged.
            byte[] payload = { 0x01, (byte)'|', 0xFF, 0x00 };
            byte[] frame = new CommandWordTool("UGFILET", payload);
            var receiver = new Receiver();

            Assert.True(receiver.Check(frame.ToList()));
            var body = new ReplyCommandBody(receiver.Body);
            Assert.Equal("UGFILET", body.First0String);
            // The parsed body is "|UGFILET|", then the payload byte for byte, then a closing '|'.
            Assert.Equal(Encoding.ASCII.GetBytes("|UGFILET|").Concat(payload).Append((byte)'|'), receiver.Body);
        }

        [Fact]
        public void DamagedChecksumIsRefused()
        {
            byte[] frame = new CommandWordTool("CFSDXXX", "518", "3");
            // Flipping one bit in the fourth byte from the end must be enough for checkData to
            // reject the frame.
            frame[frame.Length - 4] ^= 0x01;

            Assert.False(new Receiver().Check(frame.ToList()));
        }
    }
}
