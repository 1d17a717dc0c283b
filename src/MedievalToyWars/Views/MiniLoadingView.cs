/*
 * Shows one pooled loading overlay above all layers and takes it away on request. Show pops an
 * instance, keeps it in a static field and adds it on top. Remove drops that layer at once and
 * runs the destroy method cached in Awake.
 */
using peldador.NewToyWars.Destroyer;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;


namespace peldador.MedievalToyWars.Views
{
	[PoolElementDescriptor("Prefabs/Views/MiniLoadingView", 1, null)]
	public class MiniLoadingView : IInputReceivable
	{
		#region Fields.

		private BaseObjectDestroyMethod mDestroyMethod;

		#endregion


		#region Singleton pattern.

		static MiniLoadingView _sInstance;

		#endregion


		#region Unity messages.

		private void Awake()
		{
			mDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
		}

		public override void OnStart() {}

		#endregion


		#region Behaviour methods.

		private void RemoveView()
		{
			LayerManager.Instance.RemoveLayerInstantly(gameObject);
			mDestroyMethod.Destroy();
		}

		public static void Show()
		{
			_sInstance = PoolManager.Instance.PopWithoutPoolElement<MiniLoadingView>();
			LayerManager.Instance.AddLayerOnTop(_sInstance.gameObject, true);
		}

		public static void Remove()
		{
			// Show must be called first; otherwise _sInstance holds no instance.
			_sInstance.RemoveView();
		}

		#endregion

	}
}
