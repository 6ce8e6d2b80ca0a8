namespace TurboVUi
{
    /// <summary>
    /// Use to identify audio sources inside the client.
    /// </summary>
	public enum AudioStreamType
	{

        /// <summary>
        /// Source is audio incoming from mototrbo or from a gateway server, or other.
        /// </summary>
		RX = 0,

        /// <summary>
        /// Output from the MOTOTRBO, from the mic of the pc or from a file.
        /// </summary>
		TX = 1,

        /// <summary>
        /// Used for intercom transmissions.
        /// </summary>
		INTERCOM = 2,

        /// <summary>
        /// Used for local listening.
        /// </summary>
		MONITOR = 3,

        /// <summary>
        /// Used for listening to remote audio/radio devices.
        /// Also happens to be the same audio stream as the mototrbo handset.
        /// </summary>
		REMOTE_MONITOR = 4,

        /// <summary>
		/// Used for when you press the Map Emergency button.
        /// </summary>
        EMERGENCY = 5,
	}
}
