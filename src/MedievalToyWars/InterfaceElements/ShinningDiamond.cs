/*
 * Schedules the diamond's Shinning clip 5 to 6 seconds after Awake, with a random offset. Removes
 * the pending call when the object is destroyed.
 */
using UnityEngine;

using peldador.Utils;
using peldador.tk2d;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	[DisallowMultipleComponent]
	public class ShinningDiamond : MonoBehaviour
	{
		tk2dSpriteAnimator mAnimator; 



		void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();

			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, ShineDiamond, 5.0f + Random.Range(0.0f, 1.0f));
		}

		void ShineDiamond()
		{
			mAnimator.Play(GuiDiamondAnimations.Shinning.ToString());
		}

		void OnDestroy()
		{
			GameTimeScheduler.RemoveAll(ShineDiamond);
		}
	}
}
