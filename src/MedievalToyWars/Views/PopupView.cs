/*
 * Builds a modal popup from a PopupDatapack: it word-wraps and sets the message, grows the sliced
 * background to fit the text plus optional top and bottom subviews, pins the close button to the
 * background's top-right corner, lays out zero, two or three buttons below it, and places the king
 * sprite to its left. Physics is paused in OnStart and resumed when the removal effect starts;
 * once that effect finishes, the close callback runs and every added subview is told it is
 * closing. Escape runs the back-button action if one was registered, otherwise it closes the popup
 * if the close button is showing. A delayed close button can be scheduled through
 * GameTimeScheduler, and the pending schedule is cancelled on destroy.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.Purchasing;
using peldador.tk2d;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using peldador.Utils.Pause;

namespace peldador.MedievalToyWars.Views
{
    public class PopupView : IInputReceivable
    {
        /// <summary>
        /// Subviews placed by AddSubview, kept so OnLayerEffectFinished can call OnClose on each
        /// one.
        /// </summary>
        private List<PopupDatapack.Subview> mAddedSubviews = new List<PopupDatapack.Subview>();

        [SerializeField]
        private GameObject _closeButton;

        [SerializeField]
        private tk2dTextMesh _text;

        [SerializeField]
        private tk2dSlicedSprite _popupBackground;

        [SerializeField]
        private tk2dBaseSprite _king;

        [SerializeField]
        private PopupButton[] _buttons;

        /// <summary>
        /// Buttons laid out by the last OnDataPackReceived; SetText moves them again when the
        /// background height changes. Null until a two- or three-button pack has been received.
        /// </summary>
        private PopupButton[] mUsedButtons;

        private Action mOnCloseAction;

        /// <summary>
        /// Set by FormatAndSelectButton for a button flagged RespondsBackButton. When it is set,
        /// Escape runs it and never closes the popup directly.
        /// </summary>
        private Action mBackButtonAction;

        public string Text
        {
            get
            {
                return _text.text;
            }
            set
            {
                SetText(value);
            }
        }

        private void Awake()
        {
			// The close button removes this popup's layer when its second callback fires.
			RegisterButtonAction(_closeButton.name, (gameobject) => {}, (gameobject) => { Close(); });
        }

		/// <summary>
		/// Handles the pausing operation when the view is completelly added to the layer
		/// </summary>
		public override void OnStart(){
			PhysicsPauseManager.Instance.Pause();
		}

        public void SetCloseButtonVisibility(bool isVisible)
        {
            if (isVisible)
            {
                // Only showing cancels a pending timeout, so it cannot fire again later; hiding
                // leaves a scheduled ShowCloseButton in place, and that can still reveal the
                // button afterwards.
                GameTimeScheduler.RemoveAll(ShowCloseButton);
            }

            _closeButton.gameObject.SetActive(isVisible);
        }

        public void SetCloseButtonTimeout(float time)
        {
            // Removing first means repeated calls leave one pending ShowCloseButton, timed from
            // the latest call.
            GameTimeScheduler.RemoveAll(ShowCloseButton);
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, ShowCloseButton, 1, time);
        }

        private void ShowCloseButton()
        {
            SetCloseButtonVisibility(true);
        }

        private void SetText(string text)
        {
            // Sizes are read before the text changes so the padding and button gaps of the current
            // layout can be kept.
            Vector3 previousTextSize = _text.gameObject.GetSize();
            Vector3 previousBackgroundSize = _popupBackground.gameObject.GetSize();

            _text.text = text;
            _text.maxChars = text.Length;
            _text.Commit();

            Vector3 newTextSize = _text.gameObject.GetSize();

            float textOffset = previousBackgroundSize.y - previousTextSize.y; //This is the space around the text that belongs to the background
            // Converts the height into the units of dimensions by dividing by texel height and
            // scale. For example, 2.0 units with texelSize.y 0.01 and scale.y 1 gives 200. Width
            // is left unchanged.
            float newBackgroundHeight = (newTextSize.y + textOffset) / _popupBackground.GetCurrentSpriteDef().texelSize.y / _popupBackground.scale.y;
            _popupBackground.dimensions = new Vector2(_popupBackground.dimensions.x, newBackgroundHeight);

            Vector3 backgroundSize = _popupBackground.gameObject.GetSize();
            // Places the close button at the top-right corner of the resized background.
            _closeButton.transform.localPosition = new Vector3(backgroundSize.x / 2, backgroundSize.y / 2, _closeButton.transform.localPosition.z);

            if (mUsedButtons != null)
            {
                foreach (PopupButton button in mUsedButtons)
                {
                    BoxCollider buttonCollider = button.GetComponent<BoxCollider>();

                    // Each button keeps its distance below the background's bottom edge. With the
                    // background at y 0 and old height 2, a button at -1.5 is 0.5 below; with new
                    // height 3 it moves to -1.5 - 0.5 = -2.
                    float originalButtonRelativeDistance = _popupBackground.transform.localPosition.y - previousBackgroundSize.y / 2 - button.transform.localPosition.y;
                    float updatedButtonY = _popupBackground.transform.localPosition.y - (backgroundSize.y / 2) - originalButtonRelativeDistance;

                    button.transform.localPosition = new Vector3(button.transform.localPosition.x, updatedButtonY, button.transform.localPosition.z);
                }
            }

            UpdateKingPosition(backgroundSize);
        }

        private void UpdateKingPosition(Vector2 backgroundSize)
        {
            Vector2 kingSize = _king.gameObject.GetSize();

            // Puts the king's right edge on the background's left edge, shifted by
            // KING_X_DISLOCATION, and vertically at 0.
            _king.transform.localPosition = new Vector3(-backgroundSize.x / 2 - kingSize.x / 2 + GameConstants.KING_X_DISLOCATION,
                                                        0,
                                                        _king.transform.localPosition.z);
        }

        private void Close()
        {
            LayerManager.Instance.RemoveLayer(gameObject);
        }

        //return the amount of height (Y) added
        private float AddSubview(PopupDatapack.Subview subViewData, SubviewPosition position, float textHeight)
        {
            GameObject subView = subViewData.View;
            Vector3 subViewSize = subView.GetSize(true);

            // The subview is re-parented under the background, so its position below is relative
            // to the background.
            subView.transform.parent = _popupBackground.transform;

            float subViewHeight = subViewSize.y;

            float subViewY = 0;
            float textY = 0;

            switch (position)
            {
                case SubviewPosition.Top:

                    textY = textHeight / 2;
                    subViewY = textHeight + subViewData.AfterMargin + subViewHeight / 2; 
                
                    break;
                case SubviewPosition.Bottom:

                    subViewY = subViewData.BeforeMargin + subViewHeight / 2;
                    textY = subViewData.BeforeMargin + subViewHeight + subViewData.AfterMargin + textHeight / 2;

                    break;
            }

            float backgroundHeightAdded = textHeight + subViewHeight + subViewData.BeforeMargin + subViewData.AfterMargin;

            subView.transform.localPosition = new Vector3(0, subViewY - backgroundHeightAdded/ 2, subViewData.ZPosition);
            _text.transform.localPosition = new Vector3(_text.transform.localPosition.x, textY - backgroundHeightAdded / 2, _text.transform.localPosition.z);

            mAddedSubviews.Add(subViewData);

            return subViewHeight + subViewData.BeforeMargin + subViewData.AfterMargin;
        }

        public override void OnDataPackReceived(object dataPack)
        {
            PopupDatapack popupDataPack = ((PopupDatapack)dataPack);
            mOnCloseAction = popupDataPack.OnCloseAction;

            Vector3 previousTextSize = _text.gameObject.GetSize();
            Vector3 previousBackgroundSize = _popupBackground.gameObject.GetSize();

            //Work out the max width from the original design
            int popupWidth = popupDataPack.Width;
            // New wrap width is twice the gap between the requested width and the background width
            // minus half the old wrap width. With dimensions.x 400, wordWrapWidth 300 and Width
            // 500: 500 - 250 = 250, so the wrap width becomes 500. The int cast truncates.
            int diffWidth = popupWidth - (int)(_popupBackground.dimensions.x - _text.wordWrapWidth / 2);
            int newTextWidth = diffWidth * 2;

            //Change text width for custom size popup
            string displayedText = popupDataPack.Text;

            //Modify the wordwrapwidth to be as long as the width of the popup, minus some padding
            _text.wordWrapWidth = newTextWidth;
            _text.text = displayedText;
            _text.maxChars = displayedText.Length;
            _text.Commit();

            //Check the background size needed for the text
            Vector3 newTextSize = _text.gameObject.GetSize();

            //Get the density of the background, work out its size from the text
            float textOffset = previousBackgroundSize.y - previousTextSize.y; //This is the space around the text that belongs to the background

            float newBackgroundHeight = newTextSize.y + textOffset;

            float topHeightAdded = 0;

            if (popupDataPack.HasSubview(SubviewPosition.Top))
            {
                topHeightAdded = AddSubview(popupDataPack.GetSubview(SubviewPosition.Top), SubviewPosition.Top, newTextSize.y);
                newBackgroundHeight += topHeightAdded;
            }

            if (popupDataPack.HasSubview(SubviewPosition.Bottom))
            {
                // Taken after the top subview placed the text but before the bottom call moves it,
                // so topOffset below is the top subview's height above that text position.
                float textYBeforeBottom = _text.transform.localPosition.y;
                float heightAdded = AddSubview(popupDataPack.GetSubview(SubviewPosition.Bottom), SubviewPosition.Bottom, newTextSize.y);
                newBackgroundHeight += heightAdded;

                if (popupDataPack.HasSubview(SubviewPosition.Top))
                {
                    // With both subviews, the text and bottom subview move down by half the top block
                    // and the top subview keeps its offset above the text, so the whole block is centred.
                    GameObject topView = popupDataPack.GetSubview(SubviewPosition.Top).View;
                    GameObject bottomView = popupDataPack.GetSubview(SubviewPosition.Bottom).View;
                    float topOffset = topView.transform.localPosition.y - textYBeforeBottom;
                    _text.transform.localPosition -= new Vector3(0, topHeightAdded / 2, 0);
                    bottomView.transform.localPosition -= new Vector3(0, topHeightAdded / 2, 0);
                    topView.transform.localPosition = new Vector3(topView.transform.localPosition.x, _text.transform.localPosition.y + topOffset, topView.transform.localPosition.z);
                }
            }

            newBackgroundHeight = newBackgroundHeight / _popupBackground.GetCurrentSpriteDef().texelSize.y / _popupBackground.scale.y;
           
            // Width comes straight from the pack. Height is the pixel-converted sum of text,
            // padding and any subview blocks.
            _popupBackground.dimensions = new Vector2(popupDataPack.Width, newBackgroundHeight);

            Vector3 newBackgroundSize = _popupBackground.gameObject.GetSize();

            _closeButton.transform.localPosition = new Vector3(newBackgroundSize.x / 2, newBackgroundSize.y / 2, _closeButton.transform.localPosition.z);

            PopupType popupType = popupDataPack.PopupType;

            if (popupType != PopupType.ThreeButtons)
            {
                // For TwoButtons the lower bound is the last index, so only the last button is
                // deactivated. For the other non-three types the bound is 0, so every button is
                // deactivated.
                for (int i = _buttons.Length - 1; i >= ((popupType == PopupType.TwoButtons) ? _buttons.Length - 1 : 0); i--)
                {
                    _buttons[i].gameObject.SetActive(false);
                }
                
            }

            if ((popupType == PopupType.TwoButtons) || (popupType == PopupType.ThreeButtons))
            {
                List<PopupButton> usedButtons = new List<PopupButton>();

                // Buttons are taken from the start of _buttons, with definitions matched by the
                // same index b.
                for (int b = 0; b < (popupType == PopupType.TwoButtons ? 2 : 3); b++)
                {
                	AttachButton(b, popupType, popupDataPack, usedButtons, previousBackgroundSize, newBackgroundSize);
                }

                mUsedButtons = usedButtons.ToArray();
                
            }

            UpdateKingPosition(newBackgroundSize);

            // Only SimpleMessage shows the close button at once. Other types hide it; a later
            // SetCloseButtonTimeout can reveal it.
            SetCloseButtonVisibility(popupDataPack.PopupType == PopupType.SimpleMessage);
            
        }

		private void FormatAndSelectButton(PopupDatapack popupDataPack, int b, PopupButton t)
		{
			PopupDatapack.ButtonDefinition buttonDefinition = popupDataPack.Buttons[b];

			// The title is fitted with TextMeshFormatter rather than assigned directly, as done
			// elsewhere for button labels.
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(t.TextMesh), buttonDefinition.Title, true);

			RegisterButtonAction(t.gameObject.name, (gameobject) => { }, (gameobject) => { buttonDefinition.ActionToDo(); });

			//register the backbutton action
			if (buttonDefinition.RespondsBackButton)
			{
				// If several definitions respond to back, the last attached one wins.
				mBackButtonAction = buttonDefinition.ActionToDo;
			} 
		}

		private void AttachButton(int b, PopupType popupType, PopupDatapack popupDataPack, List<PopupButton> usedButtons, Vector3 previousBackgroundSize, Vector3 newBackgroundSize)
		{
			PopupButton t = _buttons[b];
			usedButtons.Add(t);

			FormatAndSelectButton(popupDataPack, b, t);

			BoxCollider buttonCollider = t.GetComponent<BoxCollider>();

			float originalButtonRelativeDistance = _popupBackground.transform.localPosition.y - previousBackgroundSize.y / 2 - t.transform.localPosition.y;
			float updatedButtonY = _popupBackground.transform.localPosition.y - (newBackgroundSize.y / 2) - originalButtonRelativeDistance;

			float buttonDistance = 0;

			//Check if this is the popup of 2 buttons to locate correctly a left and right button to the middle of screen
			if (popupType == PopupType.TwoButtons)
			{
				// Two buttons sit either side of centre, each offset by half its collider width
				// plus 0.01. A collider 1 wide gives x = -0.51 and +0.51.
				buttonDistance = (buttonCollider.size.x / 2 + 0.01f) * ((b == 0) ? -1 : 1);
			}
			else if (popupType == PopupType.ThreeButtons)
			{
				//the second button goes in the middle
				if (b == 1)
				{
					buttonDistance = 0;

				}
				//Left and Right buttons
				else
				{
					// Side buttons in a three-button row are one full collider width plus 0.01
					// from centre, leaving room for the middle button.
					buttonDistance = ((buttonCollider.size.x + 0.01f)) * ((b == 0) ? -1 : 1);
				}
			}

			t.transform.localPosition = new Vector3(buttonDistance, updatedButtonY, t.transform.localPosition.z);
		}

		public override void OnLayerEffectStarted(bool removing)
		{
			if (removing)
			{
				// Resumes physics as soon as the removal effect begins, not after it ends,
				// balancing the Pause in OnStart.
				PhysicsPauseManager.Instance.Resume();
			}
		}

		public override void OnLayerEffectFinished(bool removing)
		{
			if(removing)
			{
				// Runs after the removal effect finishes, so the callback sees the popup already
				// gone from view.
				if (mOnCloseAction != null)
				{
					mOnCloseAction();
				}

				//Notify the subviews that they are going away
				foreach(PopupDatapack.Subview subView in mAddedSubviews)
				{
					subView.OnClose();
				}
			}
		}

        public override bool OnEscapeKeyDown()
        {
            if (mBackButtonAction != null)
            {
                mBackButtonAction();
            }
            else if (_closeButton.activeSelf)
            {
                Close();
            }

            // Always returns true, whether or not the popup reacted.
            return true;
        }

        void OnDestroy()
        {
			// Stops a pending ShowCloseButton from running on a destroyed popup.
			GameTimeScheduler.RemoveAll(ShowCloseButton);
        }
    }
}
