/*
 * Groups an AudioID with a delay value and a try count.
 */
namespace TurboVUi
{
	public struct EndTransmitThreadStruct
	{
		public AudioID aid;
		public int	delayBeforeEnd;
		public int tryCount;
	}
}
