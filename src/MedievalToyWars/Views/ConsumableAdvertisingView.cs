/*
 * Offers a consumable for purchase during a level and pauses physics while the dialog is shown.
 * The data pack names the consumable, and the view shows its rounded local price and matching
 * icon. Buying goes through the HUD's consumable purchase, and the dialog closes from that call's
 * callback. Close and Escape close without buying. Closing resumes physics when the removal effect
 * starts and logs whether the offer was taken.
 */
using System.Linq;
using peldador.Utils.LayerSystem;
using peldador.Ads;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Utils;
using UnityEngine;
using peldador.MedievalToyWars.Analytics;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils.Pause;
using peldador.MedievalToyWars.Analytics.Events;

namespace peldador.MedievalToyWars.Views
{
  [RestrictNumberOfUsedCollections]
  public class ConsumableAdvertisingView : IInputReceivable
  {
    [SerializeField]
    private GameObject _closeButton;

    [SerializeField]
    private tk2dBaseSprite _consumableArt;

    [SerializeField]
    private tk2dTextMesh _consumablePrice;

    [SerializeField]
    private GameObject _buyButton;

    /// <summary>
    /// Set from the data pack; it chooses the icon and, on close, the analytics event.
    /// </summary>
    private Consumables mConsumableToAdvertise;

    private void Awake ()
    {
      RegisterButtonAction (_closeButton.name, (gameobject) => { }, (gameobject) =>
      {
        CloseDialog (false);
      });
			
      RegisterButtonAction (_buyButton.name, (gameobject) => { }, (gameobject) =>
      {
        BuyConsumable ();
      });
    }

    public override void OnStart ()
    {
    }

    public override void OnLayerEffectFinished (bool removing)
    {
      if (!removing)
      {
        // Physics pauses only once the dialog is fully shown and resumes as soon as its removal
        // begins.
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

    public override void OnDataPackReceived (object dataPack)
    {
      ConsumableAdvertisingDatapack consumableAdvertisingDataPack = (ConsumableAdvertisingDatapack)dataPack;
      mConsumableToAdvertise = consumableAdvertisingDataPack.ConsumableToAdvertise;   
      // Shows the first local price returned for the consumable's shop alias, rounded to a whole
      // number; for example, 4.6 shows as 5.
      _consumablePrice.text = Mathf.RoundToInt(ShoppingManager.GetLocalPrices (mConsumableToAdvertise.ToShopPackageAlias().ToString()).First().Amount).ToString();
      
      // Keeps the enum's zero value when the consumable matches neither case below.
      ConsumableAdvertisingIcon consumableAdvertisingIcon = 0;
      switch (mConsumableToAdvertise)
      {
      case Consumables.CompleteProjectileTrajectory:
        {
          consumableAdvertisingIcon = ConsumableAdvertisingIcon.CompleteProjectileTrajectory;
          break;
        }
      case Consumables.Shield:
        {
          consumableAdvertisingIcon = ConsumableAdvertisingIcon.Shield;
          break;
        }        
      }
      // The icon enum's numeric value is used directly as the sprite id.
      _consumableArt.spriteId = (int)consumableAdvertisingIcon;
    }
		
    public override bool OnEscapeKeyDown ()
    {
      CloseDialog (false);
      return true;
    }

    private void CloseDialog (bool buyed)
    {
      peldador.Utils.LayerSystem.LayerManager.Instance.RemoveLayer (this.gameObject, false, true);
      // The event records the current level and whether the player bought; consumables other than
      // the two below log nothing.
      LevelIdentification currentLevelIdentification = LevelNameProcessor.GetCurrentLevelIdentification ();
      switch (mConsumableToAdvertise)
      {
      case Consumables.CompleteProjectileTrajectory:
        {
          AnalyticsController.LogEventWithParameters (new OfferedTrajectory(currentLevelIdentification, buyed));
          break;
        }
      case Consumables.Shield:
        {
          AnalyticsController.LogEventWithParameters (new OfferedShield(currentLevelIdentification, buyed));
          break;
        }
      }
    }

    private void BuyConsumable ()
    {
      HudGameplayView hudGameplayView = FindObjectOfType<HudGameplayView> ();
      // Closing, and the "bought" analytics, happen in the callback handed to the HUD, not
      // directly after this call returns.
      hudGameplayView.TryToUseConsumableBuying (mConsumableToAdvertise, true, true, () =>
      {
        CloseDialog (true);
      });
    }
  }
}
