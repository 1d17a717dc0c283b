/*
 * Runs a speech panel in which a king figure talks beside a resizable background, showing either
 * text or a hosted widget. Awake links the typing component and the king's events. An Initialize
 * overload then picks text mode (instant or typed) or widget mode, and StartSaying starts the
 * talking animation, the speech sound and, in text mode, the typing. In text mode the cancel areas
 * first cut typing short and then close the panel. The OK button, when asked for, appears at once
 * for instant text and after typing for typed text, and it closes through closeAction. Create
 * loads the prefab, and Initialize must come before StartSaying because typed text is stored
 * there.
 */
using System;
using peldador.MedievalToyWars.Serializables;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Localization;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.Utils.Typing;
using peldador.tk2d;
using UnityEngine;
namespace peldador.MedievalToyWars.InterfaceElements
{
	[DisallowMultipleComponent]
	public class KingChat : MonoBehaviour
	{

		[SerializeField] private King _king;
		[SerializeField] private MultiplePositionsSetter _okPositionsSetter;
		[SerializeField] private TypingBehaviour _typingBehaviour;

		[SerializeField] private tk2dTextMesh _textMesh;
		
		[SerializeField] private GameObject _okButton;
		[SerializeField] private tk2dSlicedSprite _background;		
		
		[SerializeField] private GameObject[] _touchableAreasToCancel;
		
		private ITextMesh mTextMeshContainer;
		
		private bool mShowOk;		
		private string mTextToSpeech;
		private KingChatMode mMode;

		/// <summary>
		/// Horizontal gap from the background's edge to the king, measured in Awake and reapplied
		/// when the background is resized.
		/// </summary>
		private float xDistanceBetweenKingAndBackground;
		
		public delegate void KingChatHandler ( KingChat kingChat );

		public KingChatOkPositions OkPosition
		{
			get
			{
				return mOkPosition;
			}
			set
			{
				mOkPosition = value;
				EvaluateOkPosition();
			}
		}
		
		public bool IsTyping { get { return _typingBehaviour.IsTyping; } }

		private bool _mAlreadyStartedTyping = false;

		public bool AlreadyStartedTyping
		{
			get
			{
				return _mAlreadyStartedTyping;
			}
		}

		private void Awake ()
		{
			mTextMeshContainer = new Tk2dTextMeshContainer(_textMesh);

			_mAlreadyStartedTyping = false;
			
			_typingBehaviour.TypingMethod = new peldador.tk2d.tk2dTypingMethod( _textMesh );
			_typingBehaviour.TextInterpreter = new NormalTextInterpreter();
			_typingBehaviour.FinishedTyping += OnFinishedTyping;
			
			_king.OnFinishedTalking += OnFinishedTalking;
			
			_okButton.SetActive( false );

			Vector2 backgroundSize = _background.gameObject.GetSize();

			// Example: a king at x -150 beside a background 200 wide gives 150 - 100 = 50.
			xDistanceBetweenKingAndBackground = Mathf.Abs( _king.transform.localPosition.x ) - ( backgroundSize.x / 2f );
		}
		
		private void OnFinishedTalking ( King king )
		{
			// In widget mode the king goes idle when he stops talking; in text mode the idle
			// animation comes from OnFinishedTyping instead.
			if ( mMode == KingChatMode.Widget )

				this.PlayIdleAnimation();
		}
		
		#region Other
		/// <summary>
		/// Default group applied by EvaluateOkPosition until OkPosition is set.
		/// </summary>
		private KingChatOkPositions mOkPosition = KingChatOkPositions.BottomRight;
		#endregion

		private void EvaluateOkPosition()
		{
			// The enum value's name is used as the group name in the positions setter.
			_okPositionsSetter.SetPositionsOfGroup( this.OkPosition.ToString() );
		}

		private void PlayIdleAnimation()
		{
			_king.PlayAnimation( KingAnimations.Idle );
		}
		
		private void OnFinishedTyping ( bool obj ) 
		{
			this.PlayIdleAnimation();
			
			// mShowOk is only set for typed text, so instant text shows its OK button in
			// Initialize instead.
			if ( mShowOk )
				_okButton.SetActive ( true );
		}

		#region Initialization
		private void Initialize ( IInputReceivable inputReceivable, KingChatMode mode, bool showOk, Action closeAction )
		{
			mMode = mode;
			
			EvaluateOkPosition();
						
			if ( showOk )
			{
				// The second callback runs closeAction; the first is left empty.
				inputReceivable.RegisterButtonAction( _okButton.name, ( GameObject gameobject ) =>
				{
				}, 
				( GameObject gameobject ) =>
				{
					closeAction();
                });
			}
		}
		
		public void Initialize ( IInputReceivable inputReceivable, KingChatWidget widget, bool showOk, Action closeAction )
		{
			_okButton.SetActive( showOk );
			
			float zPosition = widget.transform.position.z;
			// Parents the widget under the background and centres it there, reusing its former
			// world z as its local z.
			widget.transform.parent = _background.transform;
			widget.transform.localPosition = new Vector3( 0f, 0f, zPosition );
			
			widget.Setup( inputReceivable );
			
			// Clears the text mesh so no earlier text shows behind the widget.
			mTextMeshContainer.Text = String.Empty;

			this.Initialize( inputReceivable, KingChatMode.Widget, showOk, closeAction );
			
			// Cancel areas are switched off in widget mode, so only the widget and the OK button
			// take input.
			foreach ( GameObject gameObject in _touchableAreasToCancel )
				gameObject.SetActive( false );
		}
		
		public void Initialize ( IInputReceivable inputReceivable, KingChatWidget widget, bool showOk, Action closeAction, Vector2 dimensions )
		{
			this.Initialize( inputReceivable, widget, showOk, closeAction );			
			_background.dimensions = dimensions;

			Vector2 backgroundSize = _background.gameObject.GetSize();

			// Keeps the king the same gap to the left of the resized background: with a background
			// 300 wide and a gap of 50, the king moves to x = -150 - 50 = -200.
			_king.transform.localPosition = new Vector3 ( -backgroundSize.x / 2f - this.xDistanceBetweenKingAndBackground, _king.transform.localPosition.y, _king.transform.localPosition.z );
		}
		
		public void Initialize ( IInputReceivable inputReceivable, KingChatTextMode kingChatTextMode, string text, bool showOk, Action closeAction )
		{			
			switch ( kingChatTextMode )
			{
				case KingChatTextMode.InstantSpeech:

					TextMeshFormatter.FormatTextMeshFollowingTemplate ( mTextMeshContainer, text, true );

					_okButton.SetActive( showOk );
			
					break;
				
				case KingChatTextMode.TypingMachine:

					mShowOk = showOk;

					// The formatted text is kept for StartSaying, and the mesh is emptied at once
					// so typing reveals it from blank.
					mTextToSpeech = TextMeshFormatter.FormatTextMeshFollowingTemplate( mTextMeshContainer, text, false );

					mTextMeshContainer.Text = String.Empty;
					
					break;
				}

				this.Initialize( inputReceivable, KingChatMode.Text, showOk, closeAction );
				
				foreach ( GameObject gameObject in _touchableAreasToCancel )
				{
					inputReceivable.RegisterButtonAction( gameObject.name, ( GameObject touchableArea ) =>
					{
					}, 
					( GameObject touchableArea ) =>
					{
						// Taps are ignored until StartSaying runs. After that, a tap while typing
						// cancels the typing, and a later tap closes the panel if a close action
						// exists.
						if ( _mAlreadyStartedTyping == true )
						{
							if ( this.IsTyping == true )

								this.CancelChat();

							else if ( closeAction != null )

								closeAction();
						}
                });
            }
		}
		#endregion

        public void StartSaying(float delayToWrite = GameConstants.DEFAULT_TYPING_DELAY)
		{		
			// This flag is only reset in Awake, so once set the cancel areas stay live.
			_mAlreadyStartedTyping = true;

			// Widget mode has no text to type, so only the animation and the sound play.
			if ( mMode == KingChatMode.Text )

				_typingBehaviour.Begin( mTextToSpeech, delayToWrite );

			_king.PlayAnimation( KingAnimations.Talking );

			SoundController.PlayKingSpeech ();
		}
		
		public void CancelChat ()
		{
			if ( mMode == KingChatMode.Text )

				_typingBehaviour.End( false );
		}
		
		public static KingChat Create()
		{
			// Loads the prefab named after this class from the interface folder under the prefabs
			// folder in Resources.
			KingChat kingChat = GameObject.Instantiate ( Resources.Load<KingChat>(Folders.Prefabs + "/" + SpecialFolders.Interface + "/" + typeof(KingChat).Name) ) as KingChat;
			return kingChat;
		}
		
		private enum KingChatMode
		{
			Text,
			Widget
		}
	}
}
