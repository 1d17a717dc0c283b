using System;

namespace peldador.NewToyWars.Map {
	/// <summary>
	/// A view component that plays animations.
	/// </summary>
	public interface IElementAnimationPlayer<TAnimationType, TIdentification> where TIdentification : IComparable<TIdentification> {
		/// <summary>
		/// Gets the identification of this element in the map.
		/// </summary>
		TIdentification Identification { get; }

		/// <summary>
		/// Prepares the animation controller for the first animation.
		/// </summary>
		void PrepareForPlayingMapElementAnimation(TAnimationType firstAnimation);

		/// <summary>
		/// Plays a given animation.
		/// </summary>
		bool PlayMapElementAnimation(TAnimationType animation, Action dropHangUpHandler, int remainingNumberOfActions);

		/// <summary>
		/// Returns how long the given animation plays, so callers can schedule the next step after
		/// it. PlayMapElementAnimation returns a bool, and remainingNumberOfActions counts the
		/// actions left.
		/// </summary>
		float GetMapElementPlayTime(TAnimationType animation);
	}
}
