namespace peldador.Utils.DependencyInjection {
	/// <summary>
	/// Base of the events interfaces an ICaller reports to; each view declares its own events in
	/// an interface derived from this one.
	/// </summary>
	public interface IEvents {
	}
}
