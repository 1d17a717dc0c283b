using System;
using peldador.Utils.Text;
using peldador.Utils.Typing;
using UnityEngine;

namespace peldador.NewToyWars.Localization {
	/// <summary>
	/// Types a text as a typewriter does: one fragment every delay, through the typing method, the text interpreter deciding
	/// the fragments. Both are set before Begin.
	/// </summary>
	public class TypingBehaviour : MonoBehaviour {
		/// <summary>
		/// Raised when the typing ends: true when every fragment was typed in turn, false when End cut it short.
		/// </summary>
		public event Action<bool> FinishedTyping;

		private string mText;
		private float mDelayToWrite;
		private float mTimeSinceLastWrite;
		private int mTypedLength;

		public ITypingMethod TypingMethod { get; set; }
		public ITextInterpreter TextInterpreter { get; set; }
		public bool IsTyping { get; private set; }

		/// <summary>
		/// Starts typing the text after what the typing method shows, a fragment each delayToWrite seconds.
		/// </summary>
		public void Begin(string text, float delayToWrite) {
			mText = text;
			mDelayToWrite = delayToWrite;
			mTimeSinceLastWrite = 0f;
			mTypedLength = 0;
			TextInterpreter.Begin(text);
			IsTyping = true;
		}

		/// <summary>
		/// Writes the whole text at once and raises FinishedTyping; nothing happens when no typing is going on.
		/// </summary>
		public void End(bool completed) {
			if (!IsTyping) {
				return;
			}

			IsTyping = false;
			TypingMethod.TypeAllString(mText);
			if (FinishedTyping != null) {
				FinishedTyping(completed);
			}
		}

		private void Update() {
			if (!IsTyping) {
				return;
			}

			// A long frame types as many fragments as delays went by.
			mTimeSinceLastWrite += Time.deltaTime;
			while (IsTyping && mTimeSinceLastWrite >= mDelayToWrite) {
				mTimeSinceLastWrite -= mDelayToWrite;
				if (mTypedLength < TextInterpreter.GetTextSize()) {
					string fragment = TextInterpreter.GetNextFragmentToWrite();
					foreach (char character in fragment) {
						TypingMethod.Type(character);
					}
					mTypedLength += fragment.Length;
				}
				if (mTypedLength >= TextInterpreter.GetTextSize()) {
					End(true);
				}
			}
		}
	}
}
