/*
 * Converts audio buffers between two formats through an ACMConvertStream built from the given
 * source and destination; each ConvertData call passes one buffer through it and Dispose releases
 * it.
 */
using AudioCodecManager;
using Shared;

namespace TurboVUiAudioLib {
    public class AcmGsm610AudioFormatConverter : IAudioFormatConverter {
        private ACMConvertStream stream;

        public AcmGsm610AudioFormatConverter(ACM_Native.WaveFormatEx src, ACM_Native.WaveFormatEx dst) {
            this.stream = new ACMConvertStream(src, dst);
        }

        public byte[] ConvertData(byte[] data) {
            return stream.ConvertData(data);
        }

        public void Dispose() {
            stream.Dispose();
        }
    }
}
