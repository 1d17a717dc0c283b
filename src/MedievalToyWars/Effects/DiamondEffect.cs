using System;
using UnityEngine;
using peldador;
using peldador.NewToyWars.Destroyer;
using peldador.Utils;
using peldador.Utils.Animations;

namespace peldador.MedievalToyWars.Effects {
	/// <summary>
	/// A pooled diamond that flies in a straight line to a point, then goes back to its pool through
	/// the BaseObjectDestroyMethod on the prefab (required there) and tells the caller it arrived.
	/// </summary>
	public class DiamondEffect : MonoBehaviour {

		#region Fields

		private GameobjectPositionAnimation mMoveAnimation;

		private Action<DiamondEffect> mOnArrived;

		#endregion

		#region Methods

		/// <summary>
		/// Flies from where the diamond stands now to the position in the given time.
		/// </summary>
		public void MoveTo(Vector3 position, float time, Action<DiamondEffect> onArrived) {
			mOnArrived = onArrived;
			mMoveAnimation = new GameobjectPositionAnimation(new float[] { time }, new ValueType[] { position }, transform.position);
			mMoveAnimation.AnimationEnded += OnMoveAnimationEnded;
			CodeAnimationManager.Instance.ActivateAnimation(mMoveAnimation, gameObject);
		}

		private void OnMoveAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e) {
			mMoveAnimation = null;
			// Back in the pool before the caller hears, so a caller popping again can reuse it.
			GetComponent<BaseObjectDestroyMethod>().Destroy();
			mOnArrived(this);
		}

		#region Unity Methods

		/// <summary>
		/// A diamond lost with its scene in mid-flight stops moving and never calls back.
		/// </summary>
		private void OnDestroy() {
			if (mMoveAnimation != null) {
				CodeAnimationManager.Instance.StopAndRemoveAnimation(mMoveAnimation);
			}
		}

		#endregion

		#endregion

	}

}
