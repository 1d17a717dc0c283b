/*
 * Pins an off-screen marker to the edge of the view while a tracked renderer lies outside its
 * camera's view, with one arrow pointing toward it. BeginTrack records the tracked renderer, the
 * camera that draws it, the camera that draws the marker and the edge distances. LateUpdate then
 * recomputes the marker's position each frame, measured against the tracked camera but placed
 * relative to the marker camera. Awake measures the object's size with each arrow alone, so the
 * collider can follow whichever arrow is shown. StopTrack clears the renderer and runs the destroy
 * method, whose callback stops the scale animation and raises OnDestroyIndicator for the owner.
 */
using System.Linq;
using UnityEngine;
using peldador.NewToyWars.Destroyer;
using System.Collections.Generic;
using System;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.tk2d;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[PoolElementDescriptor ( "Prefabs/Interface/MapIndicator", 5 )]
	public class MapIndicator : MonoBehaviour
	{
		#region Editor fields
		[SerializeField] private tk2dBaseSprite _background;
		[SerializeField] private tk2dBaseSprite _indicatorTypeSprite;
		[SerializeField] private tk2dBaseSprite _northArrow;
		[SerializeField] private tk2dBaseSprite _southArrow;
		[SerializeField] private tk2dBaseSprite _westArrow;
		[SerializeField] private tk2dBaseSprite _eastArrow;
		#endregion
		
		public delegate void MapIndicatorHandler ( MapIndicator mapIndicator );
		public event MapIndicatorHandler OnDestroyIndicator;
		
		private BaseObjectDestroyMethod mDestroyMethod;
		
		private Camera mTrackObjectCamera;
		private Camera mIndicatorCamera;
		
		/// <summary>
		/// Edge distances from the tracked camera's centre; BeginTrack shortens the top one by
		/// MAP_INDICATOR_TOP_OFFSET.
		/// </summary>
		private float mCameraTopDistance;
		private float mCameraBottomDistance;
		private float mCameraRightDistance;
		private float mCameraLeftDistance;

		private Vector2 mHalfCameraSize;
		private Vector2 mHalfBackgroundSize;
		private Vector3 mArrowSize;
		
		private Dictionary<ArrowPosition, tk2dBaseSprite> mArrows = new Dictionary<ArrowPosition, tk2dBaseSprite>();
		/// <summary>
		/// Size of the whole object with only that arrow active, filled by CompileSizes.
		/// </summary>
		private	Dictionary<ArrowPosition, Vector2> mSizeWithArrows = new Dictionary<ArrowPosition, Vector2>();
		private GameobjectRelativeScaleAnimation mScaleAnimation;
		
		/// <summary>
		/// Nullable so the first SetVisibility call always applies, whichever value it gets.
		/// </summary>
		private bool? mIsVisible;
		
		private Renderer _mTrackRenderer;
		
		private BoxCollider mBoxCollider;

		/// <summary>
		/// Arrow last applied; null until the first visible frame, so that frame always sets the
		/// arrows and the collider.
		/// </summary>
		private ArrowPosition? mActualArrowPosition;
		
		#region Accessors
		public Renderer TrackRenderer { get { return _mTrackRenderer; } }
		#endregion
		
		enum XFarMode{ Left, Right }
		enum YFarMode { Top, Bottom }
		enum ArrowPosition { North, South, West, East }

		private void Awake ()
		{
			mDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
			mDestroyMethod.OnDestroy += OnDestroyWithDestroyer;

			mHalfBackgroundSize = ( Vector2 ) _background.GetBounds().size / 2f;
			// The south arrow's y size is used as the arrow length for every direction.
			mArrowSize = _southArrow.GetBounds().size;
			mBoxCollider = GetComponent<BoxCollider>();
			
			mArrows[ArrowPosition.East] = _eastArrow;
			mArrows[ArrowPosition.West] = _westArrow;
			mArrows[ArrowPosition.North] = _northArrow;
			mArrows[ArrowPosition.South] = _southArrow;
			
			this.CompileSizes();
		}
		
		/// <summary>
		/// Hides all arrows, shows each one alone to measure the object with it, then reactivates
		/// all four; UpdateTrack later keeps only one active.
		/// </summary>
		private void CompileSizes ()
		{
			foreach ( tk2dBaseSprite arrow in mArrows.Values )
			{
				arrow.gameObject.SetActive( false );
			}
			
			foreach ( ArrowPosition arrowPosition in System.Enum.GetValues(typeof(ArrowPosition)).Cast<ArrowPosition>() )
			{
				mArrows[arrowPosition].gameObject.SetActive( true );
				
				mSizeWithArrows[arrowPosition] = ( Vector2 ) gameObject.GetSize( true );
				
				mArrows[arrowPosition].gameObject.SetActive( false );
			}

			foreach ( tk2dBaseSprite arrow in mArrows.Values )
			{
				arrow.gameObject.SetActive( true );
			}
		}
		
		private void LateUpdate ()
		{
			this.UpdateTrack();
		}
		
		private void SetVisibility ( bool visible )
		{
			if ( mIsVisible != visible )
			{
				mIsVisible = visible;
				
				gameObject.SetVisibility( visible );
				mBoxCollider.enabled = visible;
				
				// Showing resets the scale to the animation's first scale and restarts the scale
				// animation; hiding stops it.
				if ( visible == true )
				{
					this.transform.localScale = GameConstants.MAP_INDICATOR_ANIMATION_TIMES.GetFirstScale();
					
					mScaleAnimation = new GameobjectRelativeScaleAnimation ( GameConstants.MAP_INDICATOR_ANIMATION_TIMES.GetTimes(), GameConstants.MAP_INDICATOR_ANIMATION_TIMES.GetScales(), GameConstants.MAP_INDICATOR_ANIMATION_TIMES.GetFirstScale(), true );
					CodeAnimationManager.Instance.ActivateAnimation ( mScaleAnimation, new object[] { gameObject }, false );	
				}
				else
				{
					this.StopAnimations();
				}
			}
		}
		
		private void UpdateTrack ()
		{
			// Nothing moves after StopTrack clears the renderer.
			if ( TrackRenderer != null )
			{				
				Vector2 cameraPos = mTrackObjectCamera.transform.position;
				Vector2 arrowPos = TrackRenderer.transform.position;
				
				float xDistance = arrowPos.x - cameraPos.x;
				float yDistance = arrowPos.y - cameraPos.y;
				
				XFarMode? xFarMode = null;
				YFarMode? yFarMode = null;
				
				if ( xDistance < -mCameraLeftDistance )
				{
					xFarMode = XFarMode.Left;
				}
				else if ( xDistance > mCameraRightDistance )
				{
					xFarMode = XFarMode.Right;
				}
				
				if ( yDistance < -mCameraBottomDistance )
				{
					yFarMode = YFarMode.Bottom;
				}
				else if ( yDistance > mCameraTopDistance )
				{
					yFarMode = YFarMode.Top;
				}
				
				// Shown only when the target lies past an edge on some axis and no camera renders
				// it.
				bool visible = ( xFarMode != null || yFarMode != null ) && !TrackRenderer.isVisible;
				this.SetVisibility( visible );

				if ( visible == true )
				{	
					// Example: a half camera size of (10, 6) and a top offset of 1 give right 10,
					// top 5 and bottom 6. A target at (12, 2) from the camera is past the right
					// edge only, so xPos becomes 10 and yPos stays 2.
					float xPos = xDistance;
					if ( xFarMode != null )
					{
						switch ( xFarMode )
						{
							case XFarMode.Left:
								
								xPos = -mCameraLeftDistance;
								
								break;
							case XFarMode.Right:
								
								xPos = mCameraRightDistance;
								
								break;	
						}
					}

					float yPos = yDistance;
					if ( yFarMode != null )
					{
						switch ( yFarMode )
						{
							case YFarMode.Bottom:
					
								yPos = -mCameraBottomDistance;
								
								break;
							case YFarMode.Top:
					
								yPos = mCameraTopDistance;
								
								break;
						}
					}
					
					ArrowPosition arrowPosition = ArrowPosition.North;
					if ( xFarMode != null && yFarMode != null )
					{	
						// With both axes past an edge, the larger distance picks the arrow, and
						// ties go to x.
						if ( Mathf.Abs( xDistance ) >= Mathf.Abs( yDistance ) )
						{
							arrowPosition = this.EvaluateDistance( xDistance, Coordinate2D.X );
						}
						else
						{
							arrowPosition = this.EvaluateDistance( yDistance, Coordinate2D.Y );
						}
					}
					else if ( xFarMode != null )
					{
						arrowPosition = this.EvaluateDistance( xDistance, Coordinate2D.X );
					}
					else if ( yFarMode != null )
					{
						arrowPosition = this.EvaluateDistance( yDistance, Coordinate2D.Y );
					}
					else 
					{
						// How did you show me?
					}
				
					if ( arrowPosition == ArrowPosition.West || 
					     arrowPosition == ArrowPosition.East )
					{
						// West pushes the marker inward to the right and East to the left, by the
						// arrow length plus half the background. Continuing the example with an
						// arrow length of 1 and a half background of (1.5, 1), East gives xPos 10
						// - 2.5 = 7.5, and yPos 2 is clamped to [-5, 4].
						int directionValue = arrowPosition == ArrowPosition.West ? 1 : -1;
					
						xPos += (mArrowSize.y + mHalfBackgroundSize.x ) * directionValue;
					
						yPos = Mathf.Clamp ( yPos, -mCameraBottomDistance + mHalfBackgroundSize.y, mCameraTopDistance - mHalfBackgroundSize.y );
					}
					else if ( arrowPosition == ArrowPosition.South ||
					          arrowPosition == ArrowPosition.North )
					{
						// South pushes the marker up and North pushes it down; x is clamped so the
						// background stays inside the side edges.
						int directionValue = arrowPosition == ArrowPosition.South ? 1 : -1;
						
						xPos = Mathf.Clamp ( xPos, -mCameraLeftDistance + mHalfBackgroundSize.x, mCameraRightDistance - mHalfBackgroundSize.x );
						
						yPos += (mArrowSize.y + mHalfBackgroundSize.y ) * directionValue;
					}
					
					// Offsets taken from the tracked camera are applied around the marker camera,
					// and z is kept.
					transform.position = new Vector3 ( mIndicatorCamera.transform.position.x + xPos, mIndicatorCamera.transform.position.y + yPos, transform.position.z );
						
					// The arrows and the collider change only when the direction does, not every
					// frame.
					if ( mActualArrowPosition != arrowPosition )
					{
						foreach ( ArrowPosition position in mArrows.Keys )
						{
							tk2dBaseSprite arrowSprite = mArrows[position];
							arrowSprite.gameObject.SetActive( position == arrowPosition );
						}
						
						Vector2 size = mSizeWithArrows[arrowPosition];
						
						// The collider covers the measured size with that arrow, plus the
						// configured margins.
						mBoxCollider.size = new Vector3 ( size.x + GameConstants.MAP_INDICATOR_COLLIDER_INCREMENT_X, size.y + GameConstants.MAP_INDICATOR_COLLIDER_INCREMENT_Y, mBoxCollider.size.z );
						
						float xCollider = 0f;
						float yCollider = 0f;
						if ( arrowPosition == ArrowPosition.North )
						{
							// The collider centre shifts toward the arrow side: with North, a
							// size.y of 4 and a half background of 1.5 move it up by 0.5.
							yCollider = size.y / 2f - mHalfBackgroundSize.y;
						}
						else if ( arrowPosition == ArrowPosition.South )
						{
							yCollider = -size.y / 2f + mHalfBackgroundSize.y;
						}
						else if ( arrowPosition == ArrowPosition.West )
						{
							xCollider = -size.x / 2f + mHalfBackgroundSize.x;
						}
						else if ( arrowPosition == ArrowPosition.East )
						{
							xCollider = size.x / 2f - mHalfBackgroundSize.x;
						}
						
						mBoxCollider.center = new Vector3 ( xCollider, yCollider, mBoxCollider.center.z );
						
						mActualArrowPosition = arrowPosition;
					}
				}
			}
		}

		private ArrowPosition EvaluateDistance ( float distance, Coordinate2D coordinate2D )
		{
			if ( coordinate2D == Coordinate2D.X )
			{
				// A distance of zero counts as East or North.
				return distance >= 0 ? ArrowPosition.East : ArrowPosition.West;
			}
			else
			{
				return distance >= 0 ? ArrowPosition.North: ArrowPosition.South;
			}
		}
		
		public void BeginTrack ( Renderer renderer, MapIndicatorType mapIndicatorType )
		{
			_mTrackRenderer = renderer;
			mTrackObjectCamera = renderer.gameObject.GetParentCamera();
			mIndicatorCamera = gameObject.GetParentCamera( true );

			mHalfCameraSize = ( Vector2 ) mTrackObjectCamera.GetOrtographicDrawingSize() / 2;
			
			mCameraTopDistance = mHalfCameraSize.y - GameConstants.MAP_INDICATOR_TOP_OFFSET;
			mCameraBottomDistance = mHalfCameraSize.y;
			
			mCameraRightDistance = mHalfCameraSize.x;
			mCameraLeftDistance = mHalfCameraSize.x;
			
			// The sprite id is the enum's integer value, so the enum order must match the sprite
			// ids.
			_indicatorTypeSprite.spriteId =  ( int ) mapIndicatorType;
		}
		
		public void StopTrack ()
		{
			// Clearing the renderer first stops UpdateTrack from moving the marker.
			_mTrackRenderer = null;
			
			mDestroyMethod.Destroy();
		}
		
		private void StopAnimations ()
		{
			if ( mScaleAnimation != null )
			{
				CodeAnimationManager.Instance.StopAndRemoveAnimation( mScaleAnimation );
				mScaleAnimation = null;
			}
		}
		
		private void OnDestroyWithDestroyer ( BaseObjectDestroyMethod destroyMethod )
		{
			this.StopAnimations();
			
			// Lets the owner drop this marker once the destroy method finishes it.
			OnDestroyIndicator ( this );
		}
		
		private void OnDestroy ()
		{
			this.StopAnimations();
		}
	}
}
