/*
 * Converts audio payloads between PCM and a compressed form chosen by an AudioFormatCompression
 * value. MSGSM610 goes through an MSGSMAudioManager built over the given IAudio, OpenGSM goes
 * through an OpenGSMManager, and GZIP uses DataUtil's compression routines. NONE returns the input
 * array unchanged. Both methods return null for a compression value they do not recognise, but
 * they handle null input differently.
 */
using System;
using System.Text;
using Shared;

namespace TurboVUi
{
    public class ConvertAudio
    {
        MSGSMAudioManager msGSM;
        IAudio audio;
        /// <summary>
        /// One OpenGSMManager is kept per instance; msGSM needs the IAudio and so is created in the
        /// constructor.
        /// </summary>
        OpenGSMManager openGSM = new OpenGSMManager();

        public ConvertAudio(IAudio audio)
        {
            this.audio = audio;
            msGSM = new MSGSMAudioManager(audio);
        }

        /// <summary>
        /// Returns null when either argument is null or the compression is not one of the four
        /// handled values, instead of throwing.
        /// </summary>
        public byte[] Decode(AudioID aid, byte[] encodedData, AudioFormatCompression encodedDataCompression)
        {
            if (encodedData != null && aid != null)
            {
                if (encodedDataCompression == AudioFormatCompression.NONE)
                    return encodedData;
                if (encodedDataCompression == AudioFormatCompression.MSGSM610)
                    return msGSM.Convert(aid, ConvertMode.GSMToPCM, encodedData);
                if (encodedDataCompression == AudioFormatCompression.GZIP)
                {
                    return DataUtil.Decompress(encodedData);
                }
                if (encodedDataCompression == AudioFormatCompression.OpenGSM)
                {
                    return openGSM.Convert(aid, OpenGSMConvertDirection.Decode, encodedData);
                }

            }
            return null;
        }

        /// <summary>
        /// Unlike Decode, null input throws ArgumentNullException; an unrecognised compression
        /// still yields null.
        /// </summary>
        public byte[] Encode(AudioID aid, byte[] pcmData, AudioFormatCompression encodeCompression)
        {
            if (aid == null)
                throw new ArgumentNullException("AudioID cannot be null");

            if (pcmData == null)
                throw new ArgumentNullException("PCM data cannot be null.");

            if (pcmData != null && aid != null)
            {
                if (encodeCompression == AudioFormatCompression.NONE)
                    return pcmData;
                if (encodeCompression == AudioFormatCompression.MSGSM610)
                    return msGSM.Convert(aid, ConvertMode.PCMToGSM, pcmData);
                if (encodeCompression == AudioFormatCompression.GZIP)
                    return DataUtil.Compress(pcmData);
                if (encodeCompression == AudioFormatCompression.OpenGSM)
                    return openGSM.Convert(aid, OpenGSMConvertDirection.Encode, pcmData);
            }
            return null;
        }
    }
}
