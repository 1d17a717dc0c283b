namespace peldador.Utils {
	/// <summary>
	/// Defines the interface of an abstract fabric for BaseMenuBehaviour.
	/// </summary>
	public interface IMenuFabric {
		/// <summary>
		/// Creates a menu of the requested type; Destroy takes a menu back.
		/// </summary>
		T Create<T>() where T : BaseMenuBehaviour;
		void Destroy(BaseMenuBehaviour menu);
	}
}
