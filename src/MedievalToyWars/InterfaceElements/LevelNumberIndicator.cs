/*
 * Shows a level's one-based position within its chapter on a coloured flag-number background.
 * Setup must run first, since UpdateState and the colour methods read the stored level.
 * UpdateState hides the indicator for blocked levels, and otherwise paints the win colour for
 * accomplished levels or the chapter colour. PlayFadeIn fades the sprite and the text together,
 * using animations built in Awake. PlayColorChange animates from the chapter colour to the win
 * colour, and OnDestroy removes whatever animations were registered.
 */
using UnityEngine;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using peldador.tk2d;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class LevelNumberIndicator : MonoBehaviour
	{
		private LevelIdentification mLevelIdentification;
		
		[SerializeField] private tk2dBaseSprite _backgroundSprite;
		[SerializeField] private tk2dTextMesh _numberTextMesh;
		
		private Tk2dSpriteAlphaAnimation mSpriteAlphaAnimation;
		private Tk2dTextAlphaAnimation mTextAlphaAnimation;
		private Tk2dSpriteColorAnimation mColorAnimation;

		private void Awake ()
		{
			mSpriteAlphaAnimation = new Tk2dSpriteAlphaAnimation ( GameConstants.FLAG_NUMBER_INDICATOR_FADE_TIMES.GetTimes(), GameConstants.FLAG_NUMBER_INDICATOR_FADE_TIMES.GetValues(), GameConstants.FLAG_NUMBER_INDICATOR_FADE_TIMES.GetFirstValue() );
			mTextAlphaAnimation = new Tk2dTextAlphaAnimation ( GameConstants.FLAG_NUMBER_INDICATOR_FADE_TIMES.GetTimes(), GameConstants.FLAG_NUMBER_INDICATOR_FADE_TIMES.GetValues(), GameConstants.FLAG_NUMBER_INDICATOR_FADE_TIMES.GetFirstValue() );
		}
		
		private Color GetBackgroundColor()
		{
			return ChapterDataRetriever.GetFlagNumberIndicatorColor( mLevelIdentification );
		}

		public void Setup ( LevelIdentification levelIdentification )
		{
			mLevelIdentification = levelIdentification;

			Chapter chapter = ChaptersDatabase.GetChapter( mLevelIdentification );
			// The level's index among all the chapter's levels, shown plus one: the third level
			// has index 2 and displays "3".
			int levelNumber = chapter.GetAllLevels().IndexOf( mLevelIdentification );
			_numberTextMesh.text = ( levelNumber + 1 ).ToString();
		}
		
		public void UpdateState ()
		{
			LevelStateContainer stateContainer = LevelStateManager.GetLevelState( mLevelIdentification );
			LevelStates state = stateContainer.LevelState;
			
			// Blocked levels hide the whole object; any other state reactivates it, so a later
			// call after unlocking shows it again.
			if ( state == LevelStates.Blocked )
			{
				gameObject.SetActive( false );
			}
			else 
			{
				gameObject.SetActive( true );
				
				if ( state == LevelStates.Accomplished )
				{
					_backgroundSprite.color = GameConstants.FLAG_NUMBER_INDICATOR_WIN_BACKGROUND_COLOR;
				}
				else
				{
					_backgroundSprite.color = this.GetBackgroundColor();
				}
			}
		}

		public void PlayFadeIn()
		{
			CodeAnimationManager.Instance.ActivateAnimation ( mSpriteAlphaAnimation, new object[] { _backgroundSprite }, false );
			CodeAnimationManager.Instance.ActivateAnimation ( mTextAlphaAnimation, new object[] { _numberTextMesh }, false );
		}
		
		public void SetUnaccomplishedStatus ()
		{
			_backgroundSprite.color = this.GetBackgroundColor();
		}
		
		public void PlayColorChange()
		{	
			// Built on each call: it starts from the chapter colour and reaches the win colour at
			// time 0.8.
			mColorAnimation = new Tk2dSpriteColorAnimation ( new float[] { 0.8f }, new System.ValueType[] { GameConstants.FLAG_NUMBER_INDICATOR_WIN_BACKGROUND_COLOR }, this.GetBackgroundColor() );
			CodeAnimationManager.Instance.ActivateAnimation ( mColorAnimation, new object[] { _backgroundSprite }, false );
		}
		
		private void OnDestroy ()
		{
			CodeAnimationManager.Instance.StopAndRemoveAnimation( mSpriteAlphaAnimation );
			CodeAnimationManager.Instance.StopAndRemoveAnimation( mTextAlphaAnimation );

			// The colour animation exists only after PlayColorChange, hence the null check.
			if ( mColorAnimation != null )
				
				CodeAnimationManager.Instance.StopAndRemoveAnimation( mColorAnimation );
		}
	}
}
