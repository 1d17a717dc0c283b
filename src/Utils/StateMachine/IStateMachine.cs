namespace peldador.Utils.StateMachine {
	/// <summary>
	/// Represents a finite state machine.
	/// </summary>
	public interface IStateMachine<TOwner> {
		/// <summary>
		/// RunningStateKey is the key of the current state. A state is registered with AddState
		/// under a key, and SetState and NotifyCompletion refer to it by that key.
		/// </summary>
		object RunningStateKey { get; }

		void AddState(object key, bool isPrioritary, IState<TOwner> state);
		void SetState(object key);
		void NotifyCompletion(object key);
	}
}
