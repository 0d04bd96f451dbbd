using UpdataDevice.Communication;
using Xunit;

namespace Dornerix.Tests
{
    /// <summary>
    /// The old protocol's framing in 003: what CommTool.Package builds, the receiving side takes apart.
    /// </summary>
    public class UpgradeFrameTests
    {
        /// <summary>
        /// Old type set in the constructor, so checkData parses the old framing.
        /// </summary>
        private class OldReceiver : BaseCommucation
        {
            public OldReceiver() { CommucationType = CommucationType.Old; }
            public bool Check(List<byte> bytes) => checkData(bytes);
            public List<byte> Body => comStruct.body;
        }

        [Fact]
        public void OldFrameIsParsedBackAndADamagedTailIsRefused()
        {
            byte[] ack = CommTool.Package(new byte[] { 0x00, 29 }, TransType.Reply, new byte[] { 0x01 });
            var receiver = new OldReceiver();
            Assert.True(receiver.Check(ack.ToList()));
            // The body is only the payload byte 0x01.
            Assert.Equal(new byte[] { 0x01 }, receiver.Body);

            // Overwriting the last byte damages the frame tail; a fresh receiver must refuse it.
            ack[ack.Length - 1] = 0x00;
            Assert.False(new OldReceiver().Check(ack.ToList()));
        }
    }
}
