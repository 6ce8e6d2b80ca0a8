/*
 * Checks two pieces of shared transfer bookkeeping: a fixed-size byte ring buffer and the
 * attachment manager's per-sender stream state. Each test drives the public calls in order and
 * asserts on what comes back.
 */
using System.Linq;
using Shared;
using TurboVUi;
using Xunit;

namespace Tests
{
    /// <summary>The shared buffers and transfer bookkeeping that the audio and attachment paths rest on.</summary>
    public class SharedTests
    {
        [Fact]
        public void CircularBufferOverrunKeepsTheNewestBytesAndThenReadsEmpty()
        {
            CircularBuffer buffer = new CircularBuffer(10);
            buffer.Write(Enumerable.Range(1, 6).Select(i => (byte)i).ToArray());
            // After reading four bytes, only 5 and 6 are left, so the next write of 7 through 14
            // brings the content to ten bytes.
            buffer.Read(4);
            buffer.Write(Enumerable.Range(7, 8).Select(i => (byte)i).ToArray());

            // Ten bytes are read back in write order, 5 through 14, and the reads after them find
            // nothing left.
            Assert.Equal(Enumerable.Range(5, 10).Select(i => (byte)i).ToArray(), buffer.Read(10));
            Assert.Equal(0, buffer.GetLength());
            Assert.Empty(buffer.Read(10));
        }

        class NoAttachmentFiles : IAttachment
        {
            /// <summary>
            /// The file factories throw, so the test fails loudly if the manager reaches for a file
            /// while only counting stream bytes.
            /// </summary>
            public IAttachmentWriter CreateAttachmentFileWriter(string file) { throw new System.NotSupportedException(); }
            public IAttachmentReader CreateAttachmentFileReader(string file) { throw new System.NotSupportedException(); }
            public bool ScaleAndRotateImage(string originalFilePath, string tempFilePath, bool exifRotate, AttachmentResizing attachmentScaling, float width, float height) { return false; }
        }

        [Fact]
        public void AttachmentRestartedForTheSameSenderAndIdStartsWithoutTheOldParkedPackets()
        {
            ObleRoAttachmentManager manager = new ObleRoAttachmentManager(new NoAttachmentFiles());
            User sender = User.CreateClientId(5, "carl");
            AttachmentID id = new AttachmentID { id = "photo" };
            manager.BeginAttachment(sender, id, false);
            manager.AddToAttachmentStream(sender, id, new byte[10], 1);
            // Packet 2 is skipped, so packet 3 (100 bytes) cannot follow packet 1 in order when
            // the first run ends.
            manager.AddToAttachmentStream(sender, id, new byte[100], 3);
            Assert.True(manager.EndAttachment(sender, id));

            AttachmentData again = manager.BeginAttachment(sender, id, false);
            manager.AddToAttachmentStream(sender, id, new byte[1], 1);
            manager.AddToAttachmentStream(sender, id, new byte[1], 2);

            // If the 100-byte packet 3 from the first run counted toward the new attachment, the
            // byte total would exceed the two bytes sent after the restart.
            Assert.Equal(2, again.totalBytes);
            Assert.Equal(2, again.lastDataPacket);
        }
    }
}
