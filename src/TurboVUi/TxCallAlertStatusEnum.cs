/*
 * Two call alert outcomes, each tagged with an uppercase string value.
 */
namespace TurboVUi {
	public enum TxCallAlertStatusEnum {
		[StringValue("SUCCESS")]
		Success,
		[StringValue("FAILED")]
		Failed
	}
}
