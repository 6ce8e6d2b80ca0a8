/*
 * Serializable description of a PCM audio stream: sample rate, bits per sample and compression,
 * with a constructor that sets all three.
 */
using System;

using CustomSerializer;


namespace TurboVUi
{
    [Serializable]
    public class PCMAudioFormat  
    {
        [FieldOrder(0)]
        public ushort sampleRate;			//8000
        [FieldOrder(1)]
        public ushort bitsPerSample;		//8,16

        [FieldOrder(2)]
        public AudioFormatCompression compression;

        public PCMAudioFormat() { }
        public PCMAudioFormat(ushort sampleRate, ushort bitsPerSample, AudioFormatCompression compression)
        {
            this.sampleRate = sampleRate;
            this.bitsPerSample = bitsPerSample;
            this.compression = compression;
        }

 
        public override string ToString()
        {
            // For example, sampleRate 8000 and bitsPerSample 16 render as
            // "PCMAudioFormat(8000,16," then the compression's string form and a closing ")".
            return string.Format("PCMAudioFormat({0},{1},{2})", sampleRate, bitsPerSample, compression);
        }

    }
}
