using UnityEngine;

namespace peldador.tk2d {
	/// <summary>
	/// Counts the number a text mesh shows from one value to another over a time, as a marquee does.
	/// </summary>
	public class MarqueeBehaviour : MonoBehaviour {
		public delegate void MarqueeBehaviourHandler(MarqueeBehaviour marqueeBehaviour);

		/// <summary>
		/// Raised when the count reaches its goal; StopRunning does not raise it.
		/// </summary>
		public event MarqueeBehaviourHandler OnEnded;

		private float mStartValue;
		private float mGoal;
		private float mTime;
		private float mElapsedTime;

		public Tk2dTextMeshContainer TargetTextMesh { get; set; }

		/// <summary>
		/// Shows the values rounded to whole numbers.
		/// </summary>
		public bool RoundToInt { get; set; }

		/// <summary>
		/// A string.Format pattern where {0} is the value and {1} the AdditionalData, e.g. "{0}/{1}"; without it the value is
		/// shown alone.
		/// </summary>
		public string CustomFormat { get; set; }
		public string AdditionalData { get; set; }

		public bool IsRunning { get; private set; }

		/// <summary>
		/// The value reached, not rounded.
		/// </summary>
		public float CurrentValue { get; private set; }

		public void StartRunning(float startValue, float goal, float time) {
			mStartValue = startValue;
			mGoal = goal;
			mTime = time;
			mElapsedTime = 0f;
			IsRunning = true;
			ShowValue(startValue);
		}

		/// <summary>
		/// Counts on from the value reached to the new goal, over the time StartRunning was given.
		/// </summary>
		public void SetNewGoal(float goal) {
			StartRunning(CurrentValue, goal, mTime);
		}

		/// <summary>
		/// Stops where the count is, leaving the value shown.
		/// </summary>
		public void StopRunning() {
			IsRunning = false;
		}

		private void Update() {
			if (!IsRunning) {
				return;
			}

			mElapsedTime += Time.deltaTime;
			if (mElapsedTime < mTime) {
				ShowValue(Mathf.Lerp(mStartValue, mGoal, mElapsedTime / mTime));
			} else {
				ShowValue(mGoal);
				IsRunning = false;
				if (OnEnded != null) {
					OnEnded(this);
				}
			}
		}

		private void ShowValue(float value) {
			CurrentValue = value;
			string shownValue = RoundToInt ? Mathf.RoundToInt(value).ToString() : value.ToString();
			TargetTextMesh.Text = CustomFormat != null ? string.Format(CustomFormat, shownValue, AdditionalData) : shownValue;
		}
	}
}
