using System;
using System.Linq;
using System.IO;

namespace TurboVUi
{
    public class CircularBuffer
    {
        private MemoryStream stream;
        private int streamSize;
        private int readPtr;
        private int writePtr;
        private int totalRead;
        private int totalWrite;

        public CircularBuffer(int size)
        {
            if (size <= 0)
                throw new ArgumentException("Size must be positive and non-zero.");

            streamSize = size;
            stream = new MemoryStream(size);
        }

        public int GetLength()
        {
            lock (this)
            {
                if (writePtr == readPtr)
                    return (totalRead != totalWrite ? streamSize : 0);

                return (writePtr - readPtr + streamSize) % streamSize;

            }
        }

        public void Write(byte[] buffer)
        {
            lock (this)
            {
                int total = 0;
                while (total < buffer.Length)
                {
                    //move to the start of the buffer
                    stream.Position = writePtr;

                    //write as much as we can
                    int len = Math.Min((buffer.Length - total), (streamSize - (int)stream.Position));
                    stream.Write(buffer, total, len);

                    //there was data here that hasn't been read yet - overwritten data...update the read pointer so it starts after the new data
                    if (totalRead != totalWrite && readPtr >= writePtr && readPtr <= writePtr + len)
                    {
                        totalRead += writePtr + len - readPtr;
                        readPtr = (writePtr + len) % streamSize;
                    }

                    total += len;
                    writePtr = (writePtr + len) % streamSize;
                    totalWrite += len;
                }
            }
        }

        public byte[] Read(int len)
        {
            byte[] buffer;

            lock (this)
            {
                //not enough data
                len = Math.Min(len, GetLength());

                buffer = new byte[len];

                int total = 0;
                while (total < len)
                {
                    //length to begin of stream
                    int chunkLength = Math.Min(len - total, (int)stream.Length - readPtr);

                    //move to the read position of the main stream
                    stream.Position = readPtr;

                    //read data out
                    stream.Read(buffer, total, chunkLength);

                    //update read pointer
                    total += chunkLength;
                    readPtr = (readPtr + chunkLength) % streamSize;
                    totalRead += chunkLength;
                }
            }
            return buffer;

        }

    }
}
