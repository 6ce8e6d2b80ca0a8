/*
 * Describes how a transmit ended; the private constructor means instances come only from the
 * factories, and success leaves FailSource and FailReason as empty strings.
 */
namespace TurboVUi
{
	public class TransmitResponse
	{
		public bool IsSuccess { get; private set; }
		public string FailSource { get; private set; } = "";
		public string FailReason { get; private set; } = "";

		private TransmitResponse() { }

		public static TransmitResponse Success()
		{
			return new TransmitResponse() { IsSuccess = true };
		}

		public static TransmitResponse Fail(string source, string reason)
		{
			return new TransmitResponse() { IsSuccess = false, FailSource = source, FailReason = reason };
		}

		/// <summary>
		/// A Fail shortcut whose source is always "Client".
		/// </summary>
		public static TransmitResponse ClientFail(string reason)
		{
			return new TransmitResponse() { IsSuccess = false, FailSource = "Client", FailReason = reason };
		}
	}
}
