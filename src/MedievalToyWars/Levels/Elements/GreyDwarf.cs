/*
 * Static character that plays its idle at random times and, when exploded, plays a dying animation
 * and death sound after the base handling.
 */
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
	[RequireComponent(typeof(Animator))]
	[RequireComponent(typeof(RandomTimeActionMaker))]
	public class GreyDwarf : StaticCharacter
	{
		private Animator mAnimator;

		protected override void Awake()
		{
			base.Awake();

			this.mAnimator = this.GetComponent<Animator>();

			// Idle plays each time the RandomTimeActionMaker fires; a RandomDiamondDrop is also
			// added to the object here at runtime.
			var randomTimeActionMaker = this.GetComponent<RandomTimeActionMaker>();
			randomTimeActionMaker.DoActionDelegate = this.PlayStartAnimation;

            // Configure diamond drop
            this.gameObject.AddComponent<RandomDiamondDrop>();
		}

		private void PlayStartAnimation()
		{
			this.mAnimator.Play(GreyDwarfAnimations.GreyDwarfIdle.ToString());
		}

		protected override void OnExplode(UnityEngine.Vector3 point, float radius)
		{
			base.OnExplode(point, radius);
			this.mAnimator.Play(GreyDwarfAnimations.GreyDwarfDying.ToString());

			SoundController.PlayDeathSound(this);
		}
	}
}
