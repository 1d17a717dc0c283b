/*
 * Shows a store popup that advertises a locked chapter, with a king chat bar of store buttons
 * below it. The layer system passes in a ChapterAdvertisingDatapack through OnDataPackReceived.
 * That method builds the chapter card for the pack's level, attaches the close button to the card,
 * and stacks the card and the chat vertically around the view's origin. When the show effect ends,
 * the chat starts typing. Closing by button or Escape raises OnCancel, starts the layer removal
 * and restarts the map animations; OnClose is raised only once the removal effect has finished.
 */
using peldador.NewToyWars.Attributes;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Views;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
  [RestrictNumberOfUsedCollections(3)]
  public class ChapterAdvertisingView : BaseKingChatView
  {
    private const string CAMPAIGN_GATE_UNLOCK_HINT_FORMAT = "CAMPAIGN_{0}_GATE_UNLOCK_HINT_PAID";
    private const string ADVERTISING_LOCALIZED_KEY_FORMAT = "CAMPAIGN_{0}_ADVERTISING";
    private const float CLOSE_BUTTON_Y_OFFSET = 0f;
    /// <summary>
    /// Vertical gap, in the same units as the measured sizes, between the bottom edge of the
    /// chapter card and the top edge of the king chat.
    /// </summary>
    private const float KING_CHAT_OFFSET = 0.05f;
    /// <summary>
    /// Fixed local x of the king chat anchor; only its y is computed from the measured sizes.
    /// </summary>
    private const float KING_CHAT_X_POSITION = -0.141f;

    /// <summary>
    /// Parent of the chapter card; its local y is recomputed every time a data pack arrives.
    /// </summary>
    [SerializeField]
    private GameObject _advertisingAnchor;

    /// <summary>
    /// Parent of the king chat. Its y is derived from the advertising anchor's y, so that anchor
    /// has to be positioned first.
    /// </summary>
    [SerializeField]
    private GameObject _kingChatAnchor;

    [SerializeField]
    private GameObject _closeButton;

    /// <summary>
    /// Size passed to KingChat.Initialize for the chat bar.
    /// </summary>
    private readonly Vector2 KING_CHAT_DIMENSIONS = new Vector2(390f, 65.46f);

    public event ChapterAdvertisingViewHandler OnCancel;

    public event ChapterAdvertisingViewHandler OnPurchaseWithDiamonds;

    public event ChapterAdvertisingViewHandler OnPurchaseWithRealMoney;

    public event ChapterAdvertisingViewHandler OnClose;

    //Monobehaviour---------------------------------
    private void Awake ()
    {
      // Only the second callback does any work. It raises OnCancel before removing the layer, so
      // listeners hear about the cancel while the view is still on screen.
      RegisterButtonAction(_closeButton.name, (gameobject) => { }, (gameobject) =>
      {
        Cancel();
        Close ();
      });
    }

    public override void OnStart ()
    {
    }

    public override void OnLayerEffectFinished (bool removing)
    {
      if (!removing)
      {
        KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
      }
      else
      {
        // Reached once removal has finished, so OnClose reaches listeners after the view is gone,
        // unlike OnCancel, which fires when closing begins.
        if (OnClose != null)
        {
          OnClose (this);
        }
      }
    }

    protected override void OnDataPackReceived (object dataPack, KingChat kingChat)
    {
      ChapterAdvertisingDatapack chapterAdvertisingDataPack = (ChapterAdvertisingDatapack)dataPack;
      LevelIdentification levelConstraint = chapterAdvertisingDataPack.LevelConstraint;
      // Builds a new card from the store item registered for this level, so the level must have an
      // entry in the buyable chapters table.
      BaseChapterCard chapterPopup = StoreConfiguration.CHAPTER_POPUP_BUILDER.Build (StoreConfiguration.BUYABLE_CHAPTERS_ITEMS [levelConstraint]);
      Vector3 popupSize = chapterPopup.gameObject.GetSize ();
      // The close button becomes a child of the card, so it moves with it. It is offset by half
      // the card's width and half its height from the card's origin, with a small negative z.
      _closeButton.transform.parent = chapterPopup.transform;
      _closeButton.transform.localPosition = new Vector3 (popupSize.x / 2f, popupSize.y / 2f, -0.01f);

      //KingChat
      {
        kingChat.Initialize (this, StoreButtons.Create (), false, null, KING_CHAT_DIMENSIONS);
        Vector3 kingChatSize = kingChat.gameObject.GetSize ();
        Vector3 ortographicCameraSize = this.gameObject.GetParentCamera ().GetOrtographicDrawingSize ();
        float kingChatHeightAndOffsetOffset = kingChatSize.y / 2f;
        float kingChatHeightOffset = popupSize.y / 2f;
        kingChat.transform.parent = _kingChatAnchor.transform;
        // Hangs the chat from its top edge by shifting it down half its own height.
        kingChat.transform.localPosition = new Vector3 (0f, -kingChatHeightAndOffsetOffset, 0);

        chapterPopup.transform.parent = _advertisingAnchor.transform;
        // Hangs the card from its top edge at the advertising anchor in the same way.
        chapterPopup.transform.localPosition = new Vector3 (0f, -kingChatHeightOffset, 0);

        // Centres the whole stack on the view. The total height is card + gap + chat, and the
        // anchor marks the card's top edge. With a card 1.0 high and a chat 0.3 high, the anchor
        // sits at 0.675 and the card spans 0.675 to -0.325. The chat anchor then lands at -0.375,
        // and the chat ends at -0.675.
        _advertisingAnchor.transform.localPosition = new Vector3 (0, (popupSize.y + KING_CHAT_OFFSET + kingChatSize.y) / 2f, _advertisingAnchor.transform.localPosition.z);
        // Places the chat's top edge KING_CHAT_OFFSET below the card's bottom edge, using the
        // anchor y set on the line before.
        _kingChatAnchor.transform.localPosition = new Vector3 (KING_CHAT_X_POSITION, _advertisingAnchor.transform.localPosition.y - popupSize.y - KING_CHAT_OFFSET, _kingChatAnchor.transform.localPosition.z);
      }


    }

    protected override void OnEscapeKeyDownWhenNotTyping ()
    {
      Cancel();
      Close ();
    }

    private void Cancel ()
    {
      if (OnCancel != null)
      {
        OnCancel (this);
      }
    }


    private void Close ()
    {
      // Starts the removal; OnClose is raised later, from OnLayerEffectFinished, when the removal
      // effect ends.
      peldador.Utils.LayerSystem.LayerManager.Instance.RemoveLayer (this.gameObject, false, true);
      // Finds a BaseMapView in the scene so its animations resume as this popup goes away.
      BaseMapView baseMapView = FindObjectOfType<BaseMapView> ();
      baseMapView.PlayAnimations ();
    }

    public delegate void ChapterAdvertisingViewHandler(ChapterAdvertisingView chapterAdvertisingView);
  }

  /// <summary>
  /// Immutable input for ChapterAdvertisingView; the view reads LevelConstraint to choose which
  /// chapter card to build.
  /// </summary>
  public class ChapterAdvertisingDatapack
  {
    private LevelIdentification _mLevelConstraint;
    private SellChapterIntent _mSellChapterIntent;
    private CampaignAdvertisingTextType _mTextType;

    public ChapterAdvertisingDatapack (LevelIdentification levelConstraint, SellChapterIntent sellChapterIntent, CampaignAdvertisingTextType textType)
    {
      this._mLevelConstraint = levelConstraint;
      this._mSellChapterIntent = sellChapterIntent;
      this._mTextType = textType;
    }

    public LevelIdentification LevelConstraint
    {
      get
      {
        return _mLevelConstraint;
      }
    }

    public SellChapterIntent SellIntent
    {
      get
      {
        return _mSellChapterIntent;
      }
    }

    public CampaignAdvertisingTextType TextType
    {
      get
      {
        return _mTextType;
      }
    }
  }
}
