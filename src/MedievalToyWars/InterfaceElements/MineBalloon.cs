/*
 * Shows a mine's balloon either as a countdown timer or as a pulsing diamonds balloon, each with
 * its own sprite. SetTimerMode writes the time, stops the pulse and resets the scale to one.
 * SetDiamondsMode starts the scale animation built in Awake, and SetTime can be called again to
 * refresh the countdown.
 */
using peldador.tk2d;
using peldador.Utils;
using UnityEngine;
using System;
using peldador.Utils.Animations;
using peldador.Utils.Text;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class MineBalloon : MonoBehaviour
	{
		#region Editor fields
		[SerializeField] private tk2dTextMesh _textMesh;

		[SerializeField] private tk2dBaseSprite _balloon01;
		[SerializeField] private tk2dBaseSprite _balloon02;
		#endregion
		
		private ITextMesh mTextMeshContainer;
		private MineBalloonMode mMode;
		private float mMaxLineLength;
		
		private GameobjectAbsoluteScaleAnimation mScaleAnimation;
		
		private void Awake ()
		{
			mTextMeshContainer = new Tk2dTextMeshContainer( _textMesh );
			
			// The width of the text authored in the prefab sets the longest line that SetTime
			// allows.
			mMaxLineLength = _textMesh.GetEstimatedMeshBoundsForString( _textMesh.text ).size.x;
			
			mScaleAnimation = new GameobjectAbsoluteScaleAnimation ( GameConstants.MINE_BALLOON_TIME_AND_SCALE.GetTimes(), GameConstants.MINE_BALLOON_TIME_AND_SCALE.GetScales(), GameConstants.MINE_BALLOON_TIME_AND_SCALE.GetFirstScale(), true );
		}
		
		private void RestoreState()
		{
			gameObject.transform.localScale = Vector3.one;
		}
		
		public void SetDiamondsMode()
		{
			this.SetMode( MineBalloonMode.Diamonds, null );
		}

		public void SetTimerMode( TimeSpan timeSpan )
		{
			this.SetMode( MineBalloonMode.Timer, timeSpan );
		}

		private void SetMode ( MineBalloonMode mode, TimeSpan? timeSpan )
		{
			mMode = mode;
			
			// Exactly one balloon sprite is active for each mode.
			_balloon01.gameObject.SetActive( mode == MineBalloonMode.Timer );
			_balloon02.gameObject.SetActive( mode == MineBalloonMode.Diamonds );
			
			switch ( mode )
			{
				case MineBalloonMode.Timer:
					
					// Only SetTimerMode reaches this case, and it always passes a time.
					this.SetTime ( ( TimeSpan ) timeSpan );
					
					this.RestoreState();
					this.CancelAnimations();
					
					break;
				case MineBalloonMode.Diamonds:

					CodeAnimationManager.Instance.ActivateAnimation ( mScaleAnimation, new object[] { gameObject }, false );

					break;
			}
		}
		
		public void SetTime( TimeSpan timeSpan )
		{
			mTextMeshContainer.Text = timeSpan.ToGameStringFormat(false);
			
			// Fits the time into one line no wider than the authored text.
			TextMeshFormatter.FormatTextMesh( mTextMeshContainer, 1, mMaxLineLength, true );
		}
		
		private void CancelAnimations ()
		{
			CodeAnimationManager.Instance.StopAndRemoveAnimation( mScaleAnimation );
		}
		
		private void OnDestroy ()
		{
			this.CancelAnimations();
		}
	}
}
