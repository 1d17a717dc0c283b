/*
 * Announces a newly unlocked chapter with its title, artwork, a coloured strip and a typed king
 * message, and lowers the game volume while it is up. The data pack supplies the level and a close
 * callback. Confirming the king chat closes the layer, just as the close button and Escape do. The
 * volume lock is added when the show effect starts. It is released when the removal effect starts,
 * right after the callback runs.
 */
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
  [RestrictNumberOfUsedCollections(4)]
  public class ChapterUnlockView : BaseKingChatView
  {
    /// <summary>
    /// The level's underscore string fills the {0} to build the KING localization key for the
    /// unlock message.
    /// </summary>
    private const string UNLOCK_TEXT_LOCALIZED_KEY_FORMAT = "CAMPAIGN_{0}_UNLOCK";

    [SerializeField]
    private tk2dTextMesh _chapterTitle;

    [SerializeField]
    private tk2dBaseSprite _chapterArtwork;

    [SerializeField]
    private GameObject _closeButton;

    [SerializeField]
    private GameObject _chatAnchor;

    [SerializeField]
    private OuterAura _outerAura;

    [SerializeField]
    private tk2dSlicedSprite _strip;

    /// <summary>
    /// Callback taken from the data pack; it runs when the removal effect starts.
    /// </summary>
    private Action mOnCloseAction;

    //Monobehaviour---------------------------------
    private void Awake ()
    {
      RegisterButtonAction(_closeButton.name, (gameobject) => { }, (gameobject) =>
      {
        Close ();
      });
    }

    public override void OnStart ()
    {
    }

    private void Close ()
    {
      LayerManager.Instance.RemoveLayer (this.gameObject, false, true);
    }

    public override void OnLayerEffectStarted (bool removing)
    {
      if (removing)
      {
        // The caller's callback runs when removal begins, before the volume is restored, not after
        // the popup is gone.
        if (mOnCloseAction != null)
        {
          mOnCloseAction ();
        }
        // Releases the lock added when the show effect started.
        SoundController.RemoveLowerVolumeLock();
      }
      else
      {
        SoundController.AddLowerVolumeLock();
      }
    }

    public override void OnLayerEffectFinished (bool removing)
    {
      if (!removing)
      {
        // Typing and the aura wait until the popup has finished appearing.
        KingChat.StartSaying (GameConstants.DEFAULT_TYPING_DELAY);
        _outerAura.Show ();
      }
    }

    protected override void OnEscapeKeyDownWhenNotTyping ()
    {
      Close ();
    }

    protected override void OnDataPackReceived (object dataPack, KingChat kingChat)
    {
      ChapterUnlockDatapack chapterUnlockDatapack = (ChapterUnlockDatapack)dataPack;
      // Stored for OnLayerEffectStarted, which skips it when it is null.
      mOnCloseAction = chapterUnlockDatapack.OnCloseAction;
      _strip.color = ChapterDataRetriever.GetFlagNumberIndicatorColor(chapterUnlockDatapack.LevelConstraint);
      // The title is looked up in the CAMPAIGNS table by the chapter's title key and shown in
      // upper case.
      _chapterTitle.text = LocalizationManager.GetText ("CAMPAIGNS", ChapterDataRetriever.GetLocalizedTitleKey (chapterUnlockDatapack.LevelConstraint)).ToUpperInvariant();
      _chapterArtwork.spriteId = ChapterDataRetriever.GetArtworkSpriteIndex (chapterUnlockDatapack.LevelConstraint);
      string textKey = string.Format(UNLOCK_TEXT_LOCALIZED_KEY_FORMAT, chapterUnlockDatapack.LevelConstraint.ToUnderscoreString());
      string unlockText = LocalizationManager.GetText("KING", textKey);

      // Close is passed as the chat's OK action, so confirming the message removes the layer the
      // same way the close button does.
      kingChat.Initialize (this, KingChatTextMode.TypingMachine, unlockText, true, Close);
      kingChat.transform.parent = _chatAnchor.transform;
      kingChat.transform.localPosition = Vector3.zero;
      // Set after Initialize, where the chat is set up.
      kingChat.OkPosition = KingChatOkPositions.BottomRight;
    }
  }

  /// <summary>
  /// Immutable pair of the unlocked level and an optional action the view runs as it begins
  /// closing.
  /// </summary>
  public class ChapterUnlockDatapack
  {
    private LevelIdentification _mLevelConstraint;
    private Action _mOnCloseAction;

    public ChapterUnlockDatapack (LevelIdentification levelConstraint, Action onCloseAction)
    {
      this._mLevelConstraint = levelConstraint;
      this._mOnCloseAction = onCloseAction;
    }

    public LevelIdentification LevelConstraint
    {
      get
      {
        return _mLevelConstraint;
      }
    }

    public Action OnCloseAction
    {
      get
      {
        return _mOnCloseAction;
      }
    }
  }
}
