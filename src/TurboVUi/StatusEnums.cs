namespace TurboVUi
{
	public enum USER_AVAILABILITY_STATUS
	{
		AVAILABLE = 0,  // no radios in the list are on the same conventional channel
		UNAVAILABLE = 1
	}

	public enum TxAniType
	{
		None = 0,
		BOT = 1,
		EOT = 2,
		Both = 3
	}
}
