/*
 * A tutorial hand that can be pooled. The descriptor gives its prefab path and preallocates one
 * instance. Each enable resets the sprite colour. Remove goes through the attached destroy method,
 * whose OnDestroy event stops any running alpha animation.
 */
using UnityEngine;

using peldador.Utils;
using peldador.NewToyWars.Destroyer;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[DisallowMultipleComponent]
	[PoolElementDescriptor(PATH, DEFAULT_POOL_PREALLOCATION_COUNT)]
	public class PoolableTutorialHand : TutorialHand
	{
		const string PATH = "Prefabs/Interface/PoolableHand";
		const int DEFAULT_POOL_PREALLOCATION_COUNT = 1;

		BaseObjectDestroyMethod mDestroyMethod;



		protected override void Awake()
		{
			base.Awake();

			// The prefab must carry a BaseObjectDestroyMethod, or the subscription on the next
			// line throws.
			mDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
			mDestroyMethod.OnDestroy += (destroyMethod) => OnDestroyWithMethod(destroyMethod);
		}
		void OnEnable()
		{
			Recover();
		}
		void OnDestroyWithMethod(BaseObjectDestroyMethod destroyMethod)
		{
			StopAllAnimations();
		}

		public void Remove()
		{
			mDestroyMethod.Destroy();
		}
	}
}
