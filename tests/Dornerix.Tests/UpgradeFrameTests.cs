/*
 * Checks that frames built by CommTool.Package and CommandWordTool are taken apart again by
 * BaseCommucation's receiving code. Small test subclasses reach that code: NewReceiver exposes
 * checkData and the parsed body, and OldReceiver switches the same parser to the old protocol. The
 * tests cover a round trip and a damaged last byte, then a good frame appended behind a bad head
 * in the same buffer. The last test runs ParseData on a queued acknowledgement with
 * FireWarmGradeFlag set and watches both autoResetEventAac and InteractUI.
 */
using System.Text;
using UpdataDevice.Communication;
using Xunit;

namespace Dornerix.Tests
{
    /// <summary>
    /// The framing in 003: what CommTool.Package and CommandWordTool build, the receiving side takes apart.
    /// </summary>
    public class UpgradeFrameTests
    {
        /// <summary>
        /// Check passes a byte list straight to checkData, and Body returns the body held in
        /// comStruct; tests read Body only after Check returned true.
        /// </summary>
        private class NewReceiver : BaseCommucation
        {
            public bool Check(List<byte> bytes) => checkData(bytes);
            public List<byte> Body => comStruct.body;
        }

        private class OldReceiver : NewReceiver
        {
            /// <summary>
            /// Only the protocol type differs, so Check runs the old-protocol parsing on the
            /// inherited code.
            /// </summary>
            public OldReceiver() { CommucationType = CommucationType.Old; }
        }

        /// <summary>The old protocol's acknowledgement of an upgrade start.</summary>
        private static byte[] Ack() => CommTool.Package(new byte[] { 0x00, 29 }, TransType.Reply, new byte[] { 0x01 });

        [Fact]
        public void OldFrameIsParsedBackAndADamagedTailIsRefused()
        {
            byte[] ack = Ack();
            var receiver = new OldReceiver();
            Assert.True(receiver.Check(ack.ToList()));
            Assert.Equal(new byte[] { 0x01 }, receiver.Body);

            // A fresh OldReceiver checks the damaged copy, so nothing left from the first
            // successful check can affect the result.
            ack[ack.Length - 1] = 0x00;
            Assert.False(new OldReceiver().Check(ack.ToList()));
        }

        /// <summary>A start byte right after an end byte is taken unchecked; a bad length there drops only that head.</summary>
        [Fact]
        public void GoodFrameAfterABadLengthIsStillParsed()
        {
            // One length field is not a number and the other is far larger than the bytes that
            // follow; each case gets its own receiver.
            foreach (string length in new[] { "ABCDEFGH", "99999999" })
            {
                var temp = Encoding.ASCII.GetBytes("\x03\x02|" + length + "|\x03").ToList();
                var receiver = new NewReceiver();
                // The same list is then extended, so the second check sees the bad head still in
                // front of a good frame.
                Assert.False(receiver.Check(temp));
                // The cast yields the command word's frame bytes.
                temp.AddRange((byte[])new CommandWordTool("UGENDXX"));
                Assert.True(receiver.Check(temp));
                // The body comes only from the appended frame, so no byte of the bad head is
                // carried into it.
                Assert.Equal(Encoding.ASCII.GetBytes("|UGENDXX|"), receiver.Body);
            }

            // The old-protocol head built by hand here cannot be checked as a frame on its own,
            // and a real Ack is appended behind it afterwards.
            var old = new List<byte> { 0xAA, 0x55, 0x00, 29, 0x01, 0xFF, 0xFF, 0xFF, 0x7F, 0xAA };
            var oldReceiver = new OldReceiver();
            Assert.False(oldReceiver.Check(old));
            old.AddRange(Ack());
            Assert.True(oldReceiver.Check(old));
            Assert.Equal(new byte[] { 0x01 }, oldReceiver.Body);
        }

        private class WarmUpReceiver : OldReceiver
        {
            public int Dispatched;
            /// <summary>
            /// Interlocked is used because ParseData calls this on a pool thread while the test
            /// thread reads the count.
            /// </summary>
            public override void InteractUI(object obj) => Interlocked.Increment(ref Dispatched);
        }

        /// <summary>During warm-up an acknowledgement releases the waiter and is not parsed again.</summary>
        [Fact]
        public void WarmUpAcknowledgementIsHandledOnce()
        {
            // The frame goes straight into receiveQueue before ParseData starts, so no socket is
            // involved.
            var receiver = new WarmUpReceiver { FireWarmGradeFlag = true };
            receiver.receiveQueue.Enqueue(Ack());
            Task.Run(receiver.ParseData);

            Assert.True(receiver.autoResetEventAac.WaitOne(5000));
            // The pause gives ParseData time to dispatch the frame as well if it were going to, so
            // a count of 0 shows it did not.
            Thread.Sleep(200);
            receiver.Dispose();
            Assert.Equal(0, receiver.Dispatched);
        }
    }
}
