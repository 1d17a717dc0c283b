/*
 * A state that runs against its owner object.
 */
namespace peldador.Utils.StateMachine {
	public interface IState<TOwner> {
		void Run(TOwner owner);
	}
}
