/*
 * Lets an object react to explosions: ExplosionManager.Make calls ExplosionReceived on each
 * receiver in range, which passes the point and radius on to any OnExplosionReceived subscribers.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
	[DisallowMultipleComponent()]
	public class ExplosionReceiver : MonoBehaviour
	{
		public delegate void ExplosionReceiverHandle(Vector3 point, float radius);

		internal void ExplosionReceived(Vector3 point, float radius)
		{
			if (OnExplosionReceived != null)
				OnExplosionReceived.Invoke(point, radius);
		}

		public event ExplosionReceiverHandle OnExplosionReceived;
	}
}
