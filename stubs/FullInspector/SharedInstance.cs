// Stand-in for FullInspector's SharedInstance<T, TSerializer>: an asset holding one shared value of type T.
namespace FullInspector
{
	public abstract class SharedInstance<T, TSerializer> : BaseScriptableObject<TSerializer>
	{
		public T Instance;
	}
}
