using System.Collections.Generic;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Advances the active code animations every frame, from one object that survives scene loads
	/// and is made the first time it is asked for.
	/// </summary>
	public class CodeAnimationManager : MonoBehaviour
	{
		private static CodeAnimationManager sInstance;

		public static CodeAnimationManager Instance
		{
			get
			{
				if (sInstance == null)
				{
					GameObject gameObject = new GameObject(typeof(CodeAnimationManager).Name);
					DontDestroyOnLoad(gameObject);
					sInstance = gameObject.AddComponent<CodeAnimationManager>();
				}
				return sInstance;
			}
		}

		/// <summary>
		/// An animation activated twice without being stopped is in twice and runs twice as fast.
		/// </summary>
		private List<AbstractCodeAnimation> mAnimations = new List<AbstractCodeAnimation>();

		/// <summary>
		/// Starts the animation over on these objects.
		/// </summary>
		public void ActivateAnimation(AbstractCodeAnimation codeAnimation, params object[] objects)
		{
			ActivateAnimation(codeAnimation, objects, false);
		}

		/// <summary>
		/// Starts the animation over on these objects; a paused one waits for ResumeAnimation.
		/// </summary>
		public void ActivateAnimation(AbstractCodeAnimation codeAnimation, object[] objects, bool isPaused)
		{
			codeAnimation.Activate(objects);
			codeAnimation.IsPaused = isPaused;
			mAnimations.Add(codeAnimation);
		}

		public void PauseAnimation(AbstractCodeAnimation codeAnimation)
		{
			codeAnimation.IsPaused = true;
		}

		public void ResumeAnimation(AbstractCodeAnimation codeAnimation)
		{
			codeAnimation.IsPaused = false;
		}

		/// <summary>
		/// The objects keep the value they have; AnimationEnded is not raised.
		/// </summary>
		public void StopAndRemoveAnimation(AbstractCodeAnimation codeAnimation)
		{
			mAnimations.RemoveAll(activeAnimation => activeAnimation == codeAnimation);
		}

		private void Update()
		{
			// Runs over a copy, because an ended animation's handlers may activate or stop others.
			foreach (AbstractCodeAnimation codeAnimation in mAnimations.ToArray())
			{
				if (codeAnimation.IsPaused || !mAnimations.Contains(codeAnimation))
				{
					continue;
				}

				if (codeAnimation.Advance(Time.deltaTime))
				{
					// Removed before the event, so a handler may activate it again.
					if (!codeAnimation.Loop)
					{
						mAnimations.Remove(codeAnimation);
					}
					codeAnimation.RaiseAnimationEnded();
				}
			}
		}
	}
}
