/*
 * Offers every consumable in exchange for watching a rewarded video, and pauses physics while the
 * offer is shown. The data pack provides the offer type, which picks the title text and the
 * analytics event, plus a close callback. A successful video uses all consumables and closes with
 * true; the close button and Escape close with false. Closing removes the layer, logs the event
 * for the offer type, then calls the callback.
 */
using System.Linq;
using peldador.Utils.LayerSystem;
using peldador.Ads;
using peldador.MedievalToyWars.Analytics;
using peldador.NewToyWars.Attributes;
using peldador.Utils.Pause;
using System;
using UnityEngine;
using peldador.Utils.Text;
using peldador.Utils;
using peldador.tk2d;

namespace peldador.MedievalToyWars.Views
{
  [RestrictNumberOfUsedCollections]
  public class ConsumablesVideoOfferView : IInputReceivable
  {
    [SerializeField]
    private GameObject _closeButton;

    [SerializeField]
    private tk2dTextMesh _title;

    [SerializeField]
    private GameObject _watchVideoButton;

    private ConsumablesVideoOfferType mConsumableVideoOfferType;
    private Action<bool> mOnClose;

    private void Awake ()
    {
      RegisterButtonAction (_closeButton.name, (gameobject) => { }, (gameobject) =>
      {
        Close (false);
      });				

      RegisterButtonAction (_watchVideoButton.name, (gameobject) => { }, (gameobject) =>
      {
        WatchVideo ();
      });
    }

    public override void OnStart ()
    {
    }

    public override void OnLayerEffectFinished (bool removing)
    {
      if (!removing)
      {
        PhysicsPauseManager.Instance.Pause ();
      }
    }

    public override void OnLayerEffectStarted (bool removing)
    {
      if (removing)
      {
        PhysicsPauseManager.Instance.Resume ();
      }
    }

    private void UseAllConsumables ()
    {
      HudGameplayView hudGameplayView = FindObjectOfType<HudGameplayView> ();
      // Walks every value of the Consumables enum, so any consumable added to it is used as well.
      foreach (Consumables consumable in System.Enum.GetValues (typeof(Consumables)).Cast<Consumables>())
      {
        hudGameplayView.UseConsumable (consumable, true);
      }
    }

    private void WatchVideo ()
    {
      // An unsuccessful result does nothing, and the offer stays open.
      AdsManager.TryShowVideo (VideoScenario.ConsumablesOffer, (result, provider) =>
      {
        if (result.Success)
        {
          // Consumables are used before Close, so the close callback runs after the use calls.
          UseAllConsumables ();
          Close (true);
        }
      });
    }
		
    private void Close (bool watchedVideo)
    {
      peldador.Utils.LayerSystem.LayerManager.Instance.RemoveLayer (this.gameObject, false, true);
      switch (mConsumableVideoOfferType)
      {
      case ConsumablesVideoOfferType.Help:
        {
          AnalyticsController.LogEventWithParameters (new VideoOfferedForConsumables(watchedVideo));
          break;
        }
      case ConsumablesVideoOfferType.NoDiamonds:
        {
          AnalyticsController.LogEventWithParameters (new VideoOfferedTryingToBuyConsumable(watchedVideo));
          break;
        }
      }
      // The callback runs last, after layer removal has started and the event has been logged.
      if (mOnClose != null)
      {
        mOnClose (watchedVideo);
      }
    }
		
    public override bool OnEscapeKeyDown ()
    {
      Close (false);
      return true;
    }

    public override void OnDataPackReceived (object dataPack)
    {
      ConsumablesVideoOfferDatapack consumablesVideoOfferDatapack = (ConsumablesVideoOfferDatapack)dataPack;
      mConsumableVideoOfferType = consumablesVideoOfferDatapack.OfferType;
      mOnClose = consumablesVideoOfferDatapack.OnClose;
      string title = null;
      switch (mConsumableVideoOfferType)
      {
      case ConsumablesVideoOfferType.Help:
        // Both keys are looked up in the INTERFACE table and shown in upper case.
        title = "NEED_HELP_TEXT";
        break;
      case ConsumablesVideoOfferType.NoDiamonds:
        title = "INSUFICIENT_GEMS_TEXT";
        break;
      default:
        break;
      }
      TextMeshFormatter.FormatTextMeshFollowingTemplate (new Tk2dTextMeshContainer(_title), LocalizationManager.GetText ("INTERFACE", title).ToUpperInvariant(), true);
    }
  }
}
