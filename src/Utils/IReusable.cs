using System;

namespace peldador.Utils {
	/// <summary>
	/// Defines the interface of an object that can be reused.
	/// </summary>
	public interface IReusable : IDisposable {
		/// <summary>
		/// Destroyed fires on destruction, and Available tells whether the object can be reused.
		/// </summary>
		event EventHandler<EventArgs> Destroyed;
		bool Available { get; }
		void Destroy();
	}
}
