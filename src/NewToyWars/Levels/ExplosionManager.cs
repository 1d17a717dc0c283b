/*
 * Sets off an explosion at a point. Each ExplosionReceiver on a collider inside the sphere is told
 * once, and then the static OnExplode event reports the same point and radius.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = System.Object;

namespace peldador.NewToyWars.Levels
{
	public static class ExplosionManager
	{
		public delegate void ExplosionMakeHandler(Vector3 position, float radius);

		public static void Make (Vector3 position, float radius)
		{
			var inExplosionRange = UnityEngine.Physics.OverlapSphere(position, radius);

			// A receiver whose object has several colliders in range is notified only once. The
			// receiver must be on the collider's own object to be found.
			var alreadyExploded = new HashSet<Elements.ExplosionReceiver>();
			foreach (var collider in inExplosionRange)
			{
				var explosionReceiver = collider.GetComponent<Elements.ExplosionReceiver>();
				if (explosionReceiver != null && alreadyExploded.Add(explosionReceiver))
				{
					explosionReceiver.ExplosionReceived(position, radius);
				}
			}

			if (OnExplode != null)
				OnExplode(position, radius);
		}

		public static event ExplosionMakeHandler OnExplode;
	}
}
