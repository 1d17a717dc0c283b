/*
 * Ammunition that explodes once on its first collision after being enabled. It works out a blast
 * point from the contact points, has ExplosionManager notify everything in range, runs the
 * subclass hook and then calls Destroy.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
	[DisallowMultipleComponent()]
	public abstract class ExplosiveAmmunition : Ammunition
	{
		private bool mAlreadyExploded;

		[SerializeField] 
		private float _explosionRadius;

		protected abstract void OnExplode();

		protected override void Awake ()
		{
			base.Awake();
			OnCollided += AmmunitionOnCollided;
		}

		void OnEnable ()
		{
			// Cleared on every enable, so an object that is disabled and enabled again can explode
			// again.
			mAlreadyExploded = false;
		}

		void AmmunitionOnCollided (Ammunition ammunition, Collision collision)
		{
			if (!mAlreadyExploded)
			{
				// Set before anything else, so further collisions are ignored until the next
				// enable.
				mAlreadyExploded = true;

				var x = collision.contacts[0].point.x;
				var maximumX = x;
				var y = collision.contacts[0].point.y;
				var maximumY = y;

				for (int i = 1; i < collision.contacts.Length; ++i)
				{
					x = Mathf.Min(x, collision.contacts[i].point.x);
					maximumX = Mathf.Max(maximumX, collision.contacts[i].point.x);
					y = Mathf.Min(y, collision.contacts[i].point.y);
					maximumY = Mathf.Max(maximumY, collision.contacts[i].point.y);
				}

				var contactCenter = new Vector3((x + maximumX) / 2, (y + maximumY) / 2, transform.position.z);
				// The blast point lies midway between the ammunition and the centre of the
				// contacts' x/y bounding box. For example, ammunition at (0,0,0) with contacts
				// (2,1) and (4,3) gives a centre of (3,2,0) and an explosion at (1.5,1,0).
				var explosionPosition = (transform.position + contactCenter) / 2;
				ExplosionManager.Make(explosionPosition, _explosionRadius);
				OnExplode();
				Destroy();
			}
		}
	}
}
