/*
 * Shows the reward for an unlocked mine: a diamond count, how often it pays out, and a king's chat
 * line. OnDataPackReceived fills the texts, stores the close callback, and moves the supplied
 * KingChat under the chat anchor. The chat is set to close this view when it ends. Showing the
 * layer lowers the game volume, and the chat starts typing and the aura appears only once the show
 * effect has finished. Removal runs the stored callback and releases the volume lock; the close
 * button, the end of the chat and Escape all remove the layer.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using UnityEngine;


namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(4)]
    public class MineUnlockView : BaseKingChatView
    {
        #region Constants.

        /// <summary>
        /// {0} is replaced by the mine's Id, so Id 3 gives the key OPENED_MINE_3_TEXT, which is
        /// looked up in the KING table.
        /// </summary>
        private const string MINE_UNLOCK_TEXT_LOCALIZED_KEY_FORMAT = "OPENED_MINE_{0}_TEXT";

        #endregion


        #region Serialized Fields.

        [SerializeField]
        private GameObject _closeButton;
        [SerializeField]
        private tk2dTextMesh _diamondQuantity;
        [SerializeField]
        private tk2dTextMesh _unlockedTimeText;
		[SerializeField]
		private GameObject _chatAnchor;
        [SerializeField]
        private OuterAura _outerAura;

        #endregion


		#region Fields.

        /// <summary>
        /// Set from the datapack and run when the layer begins its removal effect; it stays null
        /// until a datapack arrives, which the null check in OnLayerEffectStarted allows for.
        /// </summary>
        private System.Action mOnCloseAction;

        #endregion


		#region Unity cycle.

		private void Awake()
		{
			// The press handler does nothing; only the release handler closes the view.
			RegisterButtonAction(_closeButton.name, 
                                 gameobject => {},
                                 gameobject => Close());
		}

		public override void OnStart() {}

        #endregion


		#region Behaviour.

        private void Close()
		{
            LayerManager.Instance.RemoveLayer(gameObject);
        }

		#endregion

		#region IInputReceivable implementation

		public override void OnLayerEffectStarted(bool removing) 
		{
            // The volume lock is added when the layer starts showing and removed when it starts
            // leaving, so each show and removal stays paired.
            if (removing)
            {
                if (mOnCloseAction != null)
                {
                    mOnCloseAction();
                }

                SoundController.RemoveLowerVolumeLock();
            }
            else
                SoundController.AddLowerVolumeLock();
		}

        public override void OnLayerEffectFinished(bool removing)
        {
			if(!removing)
            {
                // Typing begins only after the show effect has finished.
                KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
                _outerAura.Show();
            }
        }

        protected override void OnDataPackReceived (object dataPack, KingChat kingChat)
		{
            // A datapack of any other type makes this cast throw.
            MineUnlockDatapack datapack = (MineUnlockDatapack)dataPack;

            mOnCloseAction = datapack.OnCloseAction;

            _diamondQuantity.text = datapack.QuantityToReward.ToString();
            // Minutes become a TimeSpan, so 90 minutes is 1 hour 30 minutes before the extension
            // formats it as hours.
            var timeSpan = new System.TimeSpan(0, datapack.MinutesToUnlock, 0);
            var hoursString = timeSpan.ToGameHoursStringFormat();
            var textToShow = LocalizationManager.GetText("INTERFACE", "EACH_TEXT") +
                             " " + hoursString + " " +
                             LocalizationManager.GetText("INTERFACE", "HOURS_TEXT");
            // The combined text is upper-cased and laid into the time text mesh through the
            // template formatter.
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(this._unlockedTimeText), textToShow.ToUpperInvariant(), true);

            mOnCloseAction = datapack.OnCloseAction;

			// Parenting under the anchor and then zeroing the local position places the chat
			// exactly on the anchor.
			kingChat.transform.parent = this._chatAnchor.transform;
			kingChat.transform.localPosition = Vector3.zero;
			// The final callback closes this view when the chat is done.
			kingChat.Initialize(this, KingChatTextMode.TypingMachine, 
			                    LocalizationManager.GetText("KING", string.Format(MINE_UNLOCK_TEXT_LOCALIZED_KEY_FORMAT, datapack.MineIdentification.Id)), true, 
			                    () => { Close(); });
			kingChat.OkPosition = KingChatOkPositions.BottomRight;
        }

        protected override void OnEscapeKeyDownWhenNotTyping()
		{
			Close();
        }

		#endregion
    }
}
