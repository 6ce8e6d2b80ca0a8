namespace TurboVUi
{
    /// <summary>
    /// The different versions of MultiSpeak.
    /// When you change a verison you can specify what previous versions to accept.
    /// </summary>
    public enum MultiSpeakVersion
    {
        /// <summary>
        /// MultiSpeak version 3.0
        /// </summary>
        V3,
        /// <summary>
        /// MultiSpeak version 4.1
        /// </summary>
        V41,
        /// <summary>
        /// MultiSpeak version 4.1.0
        /// </summary>
        V4_1_0
    }
}
