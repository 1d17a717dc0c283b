/*
 * Shows a tutorial as a layer: a paper board that widens open, a title that moves in from above
 * the screen, the tutorial's own animation, and a king chat that types the tutorial speech.
 * OnDataPackReceived looks up the tutorial by identifier and prepares the chat and title. When the
 * appearing effect finishes, physics is paused and the paper widens from its collapsed width. Only
 * once that animation ends are the platform and the tutorial animation shown and the typing
 * started. Ok or Escape either runs OnOkClicked or closes the layer, and when removal starts,
 * physics resumes and the animation stops.
 */
using System;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.NewToyWars.Attributes;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using peldador.Utils.Text;
using peldador.tk2d;
using UnityEngine;

namespace peldador.MedievalToyWars.Views {
    [RestrictNumberOfUsedCollections(5)]
    public class TutorialView : BaseKingChatView {
        [SerializeField]
        private GameObject _tutorialBoard;
        [SerializeField]
        private tk2dSlicedSprite _paperBackground;
        [SerializeField]
        private GameObject _backgroundTitle;
        [SerializeField]
        private tk2dTextMesh _tutorialTitleTextMesh;
        [SerializeField]
        private GameObject _panel;
        [SerializeField]
        private GameObject _platform;
        [SerializeField]
        private GameObject _chatSlice;
        [SerializeField]
        private GameObject _chatAnchor;

        /// <summary>
        /// Taken from the tutorial in OnDataPackReceived and kept hidden until the paper finishes
        /// opening.
        /// </summary>
        private TutorialAnimation mTutorialAnimation;

        private bool mAnimationEnded;
        private bool mSpeechEnded;
        /// <summary>
        /// Set once the panels slide away or the layer starts being removed, so RemovePanels runs
        /// its animations at most once and never during removal.
        /// </summary>
        private bool mPanelsRemoved;

        /// <summary>
        /// Full paper size from the scene, recorded before the width is collapsed; the opening
        /// animation grows the paper back to it.
        /// </summary>
        private Vector2 mTutorialPaperOpenedSize;

        /// <summary>
        /// When set, it replaces closing on Ok or Escape, and the handler decides whether to call
        /// CloseDialog.
        /// </summary>
        public Action OnOkClicked { get; set; }

        #region Unity callbacks
        private void Awake() {
            _platform.SetActive(false);

            mTutorialPaperOpenedSize = _paperBackground.dimensions;
            float leftBorderWidth;
            float rightBorderWidth;
            float topBorderHeight;
            float bottomBorderHeight;
            _paperBackground.GetWorldBordersSizes(out leftBorderWidth, out rightBorderWidth, out topBorderHeight, out bottomBorderHeight);
            // Collapses the paper to just its left plus right border widths, so it starts as a
            // bare strip.
            _paperBackground.SetWorldDimensionWidth(leftBorderWidth + rightBorderWidth);
            _backgroundTitle.SetActive(false);
        }

        public override void OnStart() {

        }

        private void CloseTutorialEvaluatingOkAction() {
            if(OnOkClicked != null) {
                OnOkClicked();
            } else {
                CloseDialog();
            }
        }

        public override void OnLayerEffectFinished(bool removing) {
            if(!removing) {
                // Paired with the Resume in OnLayerEffectStarted when removing.
                PhysicsPauseManager.Instance.Pause();

                // Grows the paper from its collapsed dimensions to the size saved in Awake;
                // PaperAnimationEnded carries on from there.
                var paperBackgroundWidthAnimation = new Tk2dSlicedSpriteDimensionAnimation(
                    new [] { GameConstants.TUTORIAL_PAPER_OPEN_TIME },
                    new ValueType[] { mTutorialPaperOpenedSize },
                    _paperBackground.dimensions
                );
                paperBackgroundWidthAnimation.AnimationEnded += PaperAnimationEnded;
                CodeAnimationManager.Instance.ActivateAnimation(paperBackgroundWidthAnimation, new [] { _paperBackground });

                var cameraSize = GetComponent<Camera>().GetOrtographicDrawingSize();
                _backgroundTitle.SetActive(true);
                var titleSize = _backgroundTitle.GetSize(true, false);
                // The title's scene position is read before any move and used as its resting
                // place.
                var titleFinalPosition = _backgroundTitle.transform.position;
                var titleOriginPosition = new Vector3(titleFinalPosition.x, titleFinalPosition.y - 0.1f, titleFinalPosition.z);
                // The start point is just above the top edge of the camera view: camera centre y
                // plus half the drawn height plus half the title height. From there the title
                // moves to 0.1 below its resting place and then up to it.
                var showingTitlePosition = new Vector3(_backgroundTitle.transform.position.x, GetComponent<Camera>().transform.position.y + cameraSize.y / 2 + titleSize.y / 2, titleFinalPosition.z);
                var titleDelayTime = 0.21645f;
                var titleVerticalAnimation = new GameobjectPositionAnimation(
                        new [] { titleDelayTime, 0.333f },
                        new ValueType[] { titleOriginPosition, titleFinalPosition },
                        showingTitlePosition
                    );
                CodeAnimationManager.Instance.ActivateAnimation(titleVerticalAnimation, new [] { _backgroundTitle });
            }
        }

        /// <summary>
        /// Runs only after the paper has fully opened, so the platform, the tutorial animation and
        /// the typing all wait for it. The animation is parented to the board at fixed
        /// GameConstants offsets.
        /// </summary>
        private void PaperAnimationEnded(object sender, Utils.AbstractCodeAnimation.AnimationEndedEventArgs e) {
            _platform.SetActive(true);

            mTutorialAnimation.gameObject.SetActive(true);
            mTutorialAnimation.transform.parent = _tutorialBoard.transform;
            mTutorialAnimation.transform.localPosition = new Vector3(
                    0,
                    GameConstants.TUTORIAL_ANIMATION_Y_POSITION,
                    GameConstants.TUTORIAL_ANIMATION_Z_POSITION
                );
            mTutorialAnimation.Play();

            KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
        }

        public override void OnLayerEffectStarted(bool removing) {
            if(removing) {
                PhysicsPauseManager.Instance.Resume();
                mTutorialAnimation.Stop();

                // Marked here so a later RemovePanels call does not start its slide animations on
                // a view that is being removed.
                mPanelsRemoved = true;
            }
        }
        #endregion Unity callbacks

        protected override void OnDataPackReceived(object dataPack, KingChat kingChat) {
            // A dataPack that is not a TutorialDatapack makes this cast throw.
            var tutorialDatapack = (TutorialDatapack) dataPack;
            var tutorial = TutorialManager.GetTutorial(tutorialDatapack.TutorialIdentifier);

            mTutorialAnimation = tutorial.Animation;
            mTutorialAnimation.gameObject.SetActive(false);

            kingChat.transform.parent = _chatAnchor.transform;
            kingChat.transform.localPosition = Vector3.zero;

            // Ok ends in CloseTutorialEvaluatingOkAction, the same path Escape takes when the chat
            // is not typing.
            kingChat.Initialize(this, KingChatTextMode.TypingMachine, tutorial.Speech, true, CloseTutorialEvaluatingOkAction);
            kingChat.OkPosition = KingChatOkPositions.BottomRight;

            // The title is upper-cased with the invariant culture before it is formatted into the
            // text mesh.
            new Tk2dTextMeshContainer(_tutorialTitleTextMesh).FormatTextMeshFollowingTemplate(tutorial.Title.ToUpperInvariant(), true);
        }
        protected override void OnEscapeKeyDownWhenNotTyping() {
            CloseTutorialEvaluatingOkAction();
        }

        #region Other public methods
        public void CloseDialog() {
            LayerManager.Instance.RemoveLayer(gameObject);
        }

        /// <summary>
        /// Slides the panel up until its lower edge meets the top of the drawn area, and the chat
        /// slice down until its upper edge meets the bottom. Each slide takes 0.75 s and keeps x
        /// and z; later calls do nothing.
        /// </summary>
        public void RemovePanels() {
            if(!mPanelsRemoved) {
                mPanelsRemoved = true;

                var camera = gameObject.GetParentCamera();
                var drawingSize = camera.GetOrtographicDrawingSize();
                var panelSize = _panel.GetSize(true, false);
                var chatSize = _chatSlice.GetSize(true, false);

                var panelСlearingAnimation = new GameobjectLocalPositionAnimation(
                        new [] { 3 * 0.25f },
                        new ValueType[] { new Vector3(_panel.transform.localPosition.x, drawingSize.y / 2 + panelSize.y / 2, _panel.transform.localPosition.z) },
                        _panel.transform.localPosition,
                        false,
                        Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z
                );
                var chatClearingAnimation = new GameobjectLocalPositionAnimation(
                        new [] { 3 * 0.25f },
                        new ValueType[] { new Vector3(_chatSlice.transform.localPosition.x, -drawingSize.y / 2 - chatSize.y / 2, _chatSlice.transform.localPosition.z) },
                        _chatSlice.transform.localPosition,
                        false,
                        Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z
                );
                CodeAnimationManager.Instance.ActivateAnimation(panelСlearingAnimation, new [] { _panel });
                CodeAnimationManager.Instance.ActivateAnimation(chatClearingAnimation, new [] { _chatSlice });
            }
        }
        #endregion Other public methods
    }
}
