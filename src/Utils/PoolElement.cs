/*
 * Pooled objects raise PoolElementActionFinished through this component to hand themselves back to
 * their pool.
 */
using UnityEngine;

namespace peldador.Utils
{
	public class PoolElement : MonoBehaviour
	{
		//
		// EVENTS
		//

		public delegate void PoolElementHandler(PoolElement element);

		public event PoolElementHandler PoolElementActionFinished;

		public void OnPoolElementActionFinished() {
			// Call only while a pool has the element out, since the event is invoked without a
			// null check.
			PoolElementActionFinished(this);
		}
	}
}
