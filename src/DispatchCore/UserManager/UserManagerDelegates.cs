using TurboVUi.Properties;
using DSPUtility;

namespace DispatchCore.UserManager
{
    /// <summary>
    /// This delegate calls when local client is removed.
    /// </summary>
    /// <param name="user">The TurboVUi.User that calls this delegate.</param>
    public delegate void OnClientUserRemoveDel(TurboVUi.User user);

    /// <summary>
    /// This delegate calls when Dispatch Client is removed
    /// </summary>
    /// <param name="user">The TurboVUi.User that calls this delegate.</param>
    public delegate void OnDispatchClientRemoveDel(TurboVUi.User user);

	/// <summary>
	/// This delegate calls when a Dispatch subscriber's status changes.
	/// </summary>
	/// <param name="status">The subscriber's new status.</param>
	public delegate void OnDispatchSubscriberStatusChangeDel(DispatchSubscriberStatus status);

    /// <param name="user">The TurboVUi.User that calls this delegate.</param>
    public delegate void OnDispatchSubscriberStatusRemoveDel(TurboVUi.User user);

    /// <param name="statuses">The subscribers' new statuses.</param>
    public delegate void OnDispatchSubscribersStatusesChangeDel(DispatchSubscriberStatus[] statuses);

    /// <param name="users">The array of TurboVUi.Users that calls this delegate.</param>
    public delegate void OnDispatchSubscribersStatusesRemoveDel(TurboVUi.User[] users);

	/// <summary>
	/// This delegate calls when the Gateway's subscriber status changes.
	/// </summary>
	/// <param name="status">The subscriber's new status.</param>
	public delegate void OnSubscriberStatusChangeDel(GatewaySubscriberStatus status);

    /// <summary>
    /// This delegate is called when Gateway subscriber statuses change.
    /// </summary>
    /// <param name="statuses">A GatewaySubscriberStatus array.</param>
    public delegate void OnSubscribersStatusesChangeDel(GatewaySubscriberStatus[] statuses);
}
