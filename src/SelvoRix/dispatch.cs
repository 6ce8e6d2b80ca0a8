/*
 * Defines a runnable, cancellable task contract and a typed exception callback.
 */
namespace SelvoRix {
	#region TaskExceptions
	public delegate void ThreadPoolException<T>(T t, System.Exception e);
	#endregion

	#region Tasks
	public interface Task {
		void ForceCancel();

		void Run();

        bool IsCancelled();
    }
	#endregion
}
