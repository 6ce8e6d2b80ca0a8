/*
 * A first-in first-out byte buffer exposed as a Stream. Each write appends a chunk as a node; Read
 * copies from the front and discards what it consumed, and Peek copies the same bytes without
 * consuming them. Partly read chunks stay at the head with their offset advanced, and the length
 * field tracks unread bytes across all nodes. Seeking and Position are not supported, and Read
 * returns whatever is buffered, down to 0, rather than waiting.
 */
namespace Shared
{
    using System;
    using System.Collections.Generic;

    public class LinkedListStream : System.IO.Stream
    {
        /// <summary>
        /// Chunks in write order; the first node holds the next unread bytes.
        /// </summary>
        private readonly LinkedList<ByteArrayNode> list;
        /// <summary>
        /// Sum of unread bytes in all nodes, raised by writes and lowered by reads.
        /// </summary>
        private int length;

        public LinkedListStream()
        {
            list = new LinkedList<ByteArrayNode>();
        }

        public void Write(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("Byte array cannot be null.");
            }

            Write(bytes, bytes.Length);
        }

        public void Write(byte[] bytes, int length)
        {
            Write(bytes, 0, length);
        }

        public override void Write(byte[] bytes, int offset, int length)
        {
            Write(bytes, offset, length, true);
        }

        /// <summary>
        /// With copy false, the caller's array is stored by reference, so changing it before the
        /// bytes are read changes what Read returns.
        /// </summary>
        public void Write(byte[] bytes, int offset, int length, bool copy)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("Byte array cannot be null.");
            }

            // Example: a 10-byte array with offset 4 and length 7 needs 11 bytes and throws.
            if (offset + length > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("Length to write exceeds array length.");
            }

            // A zero length on a non-empty array still adds an empty node, which Read later drops
            // without copying.
            if (bytes.Length == 0)
            {
                return;
            }

            if (copy)
            {
                // Copies just the requested slice, so the stored node starts at offset 0.
                byte[] copyBytes = new byte[length];
                Array.Copy(bytes, offset, copyBytes, 0, length);
                bytes = copyBytes;
                offset = 0;
            }

            this.length += length;
            ByteArrayNode node = new ByteArrayNode(bytes, offset, length);
            list.AddLast(node);
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }

        public override void Flush()
        {
            // nothing to flush
        }

        public void Clear()
        {
            this.Flush();
            list.Clear();
            this.length = 0;
        }

        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        private void consumeNode(ByteArrayNode node, byte[] buffer, int offset)
        {
            Array.Copy(node.bytes, node.offset, buffer, offset, node.length);
        }

        /// <summary>
        /// Copies count bytes and moves the node's window past them, leaving the rest at the head
        /// of the list.
        /// </summary>
        private void splitNode(ByteArrayNode node, byte[] buffer, int offset, int count)
        {
            Array.Copy(node.bytes, node.offset, buffer, offset, count);
            node.offset += count;
            node.length -= count;
        }

        public int Read(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("Read buffer cannot be null.");
            }

            return Read(buffer, buffer.Length);
        }

        public int Read(byte[] buffer, int length)
        {
            return Read(buffer, 0, length);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("Read buffer cannot be null.");
            }

            if (offset + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("Read length exceeds buffer size");
            }

            // copied is a position in buffer that starts at offset, not a count; the count is
            // worked out after the loop.
            int copied = offset;
            int copyMax = offset + count;

            while (list.Count > 0 && copied < copyMax)
            {
                ByteArrayNode node = list.First.Value;
                int remainingLength = copyMax - copied;

                // Example: with nodes of 3 and 5 bytes, Read(buf, 0, 4) takes all of the first
                // node, then 1 byte of the second, which stays with 4 bytes left; Length drops
                // from 8 to 4.
                if (node.length <= remainingLength)
                {
                    list.RemoveFirst();
                    consumeNode(node, buffer, copied);
                    copied += node.length;
                }
                else
                {
                    splitNode(node, buffer, copied, remainingLength);
                    copied += remainingLength;
                }
            }

            int read = copied - offset;
            this.length -= read;
            return read;
        }

        public int Peek(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("Peek buffer cannot be null.");
            }

            return Peek(buffer, buffer.Length);
        }

        public int Peek(byte[] buffer, int length)
        {
            return Peek(buffer, 0, length);
        }

        public int Peek(byte[] buffer, int offset, int length)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("Peek buffer cannot be null.");
            }

            if (offset + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("Read length exceeds buffer size");
            }

            // Walks the nodes without altering them, so the result matches what Read would return
            // next while the stream stays unchanged. Here copied counts from 0, and offset is
            // added at each copy.
            int copied = 0;
            int copyLength = 0;
            LinkedListNode<ByteArrayNode> node = list.First;
            while (node != null && copied < length)
            {
                ByteArrayNode bytesNode = node.Value;
                int remaining = length - copied;
                if (bytesNode.length <= remaining)
                {
                    copyLength = bytesNode.length;
                }
                else
                {
                    copyLength = remaining;
                }
                node = node.Next;
                Array.Copy(bytesNode.bytes, bytesNode.offset, buffer, offset + copied, copyLength);
                copied += copyLength;
            }

            return copied;
        }

        /// <summary>
        /// Seek and SetLength throw, matching CanSeek returning false.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new NotImplementedException("Stream not seekable.");
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException("Stream not seekable.");
        }
    }

    /// <summary>
    /// A window bytes[offset .. offset+length) of unread data; splitNode narrows it in place.
    /// </summary>
    class ByteArrayNode
    {
        public byte[] bytes;
        public int offset;
        public int length;

        public ByteArrayNode(byte[] bytes, int offset, int length)
        {
            this.offset = offset;
            this.length = length;
            this.bytes = bytes;
        }
    }
}
