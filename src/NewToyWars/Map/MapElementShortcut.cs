/*
 * Base behaviour for a clickable map element with a serialized identification. It reads visibility
 * from SaveManager and leaves drawing, animation playback and clicks to subclasses.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Map
{
	public abstract class MapElementShortcut : MonoBehaviour, IElementAnimationPlayer<string, MapElementIdentification>
	{
		[HideInInspector]
		public MapElementIdentification Identification
		{
			get { return _identification; }
		}
		
		public IMap Map { get; set; }
		
		[SerializeField]
		private MapElementIdentification _identification;

		public void Load()
		{
			bool isVisible = SaveManager.IsMapElementVisible(this.Identification);
			
			// Load reports the saved visibility as a change through OnVisibilityChanged, while
			// UpdateFromActualState uses it to set a static sprite.
			OnVisibilityChanged(isVisible);
		}

		public void UpdateFromActualState()
		{
			bool isVisible = SaveManager.IsMapElementVisible(this.Identification);

			OnSetStaticSprite(isVisible);
		}
		
		protected abstract void OnVisibilityChanged (bool isVisible);
		protected abstract void OnSetStaticSprite (bool isVisible);
		
		public abstract bool PlayMapElementAnimation (string animationType, Action dropHangUpAction, int remainingNumberOfActions);
		
		public abstract float GetMapElementPlayTime (string animation);
		
		public abstract void OnClick ();
		
		public abstract void PrepareForPlayingMapElementAnimation (string firstAnimation);

		void OnValidate ()
		{
			// Renames the object in the editor after its type and identification, e.g. a subclass
			// Tower with id 4 becomes Tower_4.
			gameObject.name = string.Format ("{0}_{1}", GetType ().Name, this.Identification);
		}

	}
}
