/*
 * Drives a consumable tutorial. When its TutorialAnimation starts, it marks the chosen consumable
 * as available, clones the HUD consumables bar into this layer, disables input on every icon and
 * shows the hand. OnFirstFrame and OnShieldAppear then toggle the icon and the hand, and both rely
 * on the target icon that AnimationStarted set. When OK is clicked, the player is given diamonds
 * equal to the consumable's first local price, and only the target icon is re-enabled. Pressing
 * that icon uses the consumable and removes the same diamonds, so the balance ends where it
 * started.
 */
using System.Linq;
using UnityEngine;

using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.TutorialSystem
{
    [RequireComponent(typeof(TutorialAnimation))]
    [DisallowMultipleComponent]
    public class ConsumableTutorial : MonoBehaviour
    {
        /// <summary>
        /// Hidden in Awake and shown only once the animation starts.
        /// </summary>
        [SerializeField]
        private TutorialHand _tutorialHand = null;

        private TutorialAnimation mTutorialAnimation = null;

        private HudGameplayView mHudGameplayView = null;
        private TutorialView mTutorialView = null;

        private ConsumablesBar mConsumablesBar = null;
        private ConsumableIcon mTargetedConsumableIcon = null;
        /// <summary>
        /// Makes OnTutorialOkClicked grant diamonds at most once per component instance.
        /// </summary>
        private bool mAlreadyRewardedToBuyConsumable = false;

        private void Awake()
        {
            mTutorialAnimation = GetComponent<TutorialAnimation>();
            mTutorialAnimation.AnimationStarted += AnimationStarted;

            mHudGameplayView = FindObjectOfType<HudGameplayView>();
            mTutorialView = FindObjectOfType<TutorialView>();
            // Plain assignment, so any handler set earlier on OnOkClicked is replaced.
            mTutorialView.OnOkClicked = (() => OnTutorialOkClicked());

            _tutorialHand.gameObject.SetActive(false);

            mAlreadyRewardedToBuyConsumable = false;
        }

        private void AnimationStarted(TutorialAnimation tutorial)
        {
            // Shield is also what any other tutorial value falls back to, because the default case
            // leaves it unchanged.
            Consumables consumableToUtilize = Consumables.Shield;
            LevelIdentification currentLevelIdentification = LevelNameProcessor.GetCurrentLevelIdentification();
            switch (mTutorialAnimation.TutorialToPlay)
            {
                case Tutorials.SoldierShield:
                    consumableToUtilize = Consumables.Shield;
                    AnalyticsController.LogEventWithParameters(new ActivatedShieldTutorial(currentLevelIdentification));
                    break;
                case Tutorials.CompleteProjectileTrajectory:
                    consumableToUtilize = Consumables.CompleteProjectileTrajectory;
                    AnalyticsController.LogEventWithParameters(new ActivatedCompleteTrajectoryTutorial(currentLevelIdentification));
                    break;
                default:
                    break;
            }
            SaveManagerAdditions.SetConsumableAvailable(consumableToUtilize, true);


            LayerSlice layerSlice = GetComponentInParent<LayerSlice>();
            mHudGameplayView.RefreshConsumables();
            mConsumablesBar = mHudGameplayView.CloneConsumablesBar(layerSlice.transform);
            // Keeps x and y but sets z to one unit less than this tutorial's z.
            mConsumablesBar.transform.position = new Vector3(
                mConsumablesBar.transform.position.x,
                mConsumablesBar.transform.position.y,
                transform.position.z - 1f
            );

            mTargetedConsumableIcon = mConsumablesBar.GetConsumableButton(consumableToUtilize);

            // Input is keyed by GameObject name; every icon starts disabled, and only the target
            // icon is re-enabled after OK.
            foreach (ConsumableIcon consumableIcon in mConsumablesBar.ConsumablesIcons)
            {
                mTutorialView.SetInputStateOnComponent(consumableIcon.gameObject.name, false);
            }

            _tutorialHand.gameObject.SetActive(true);
            // Puts the hand under the same parent as the cloned bar.
            _tutorialHand.transform.parent = mConsumablesBar.transform.parent;
        }

        public void OnFirstFrame()
        {
            // The icon is set unused while the hand fades in 0.01 closer in z than the icon;
            // OnShieldAppear reverses this.
            mTargetedConsumableIcon.Unuse();
            _tutorialHand.transform.position = new Vector3(
                mTargetedConsumableIcon.transform.position.x,
                mTargetedConsumableIcon.transform.position.y,
                mTargetedConsumableIcon.transform.position.z - 0.01f
            );

            _tutorialHand.SetFadingInAnimation(0.2f);
        }

        public void OnShieldAppear()
        {
            mTargetedConsumableIcon.Use();
            _tutorialHand.SetFadingOutAnimation(0.3f);
        }

        private void OnTutorialOkClicked()
        {
            if (mAlreadyRewardedToBuyConsumable)
            {
                return;
            }
            mAlreadyRewardedToBuyConsumable = true;

            mTargetedConsumableIcon.Unuse();

            mTutorialAnimation.Stop();
            mTutorialView.RemovePanels();

            ShopPackages shopPackage = mTargetedConsumableIcon.ConsumableType.ToShopPackageAlias();
            // First() throws if the package has no local price. The amount is kept in valueGiven
            // so that the same figure can be removed later.
            Price price = ShoppingManager.GetLocalPrices(shopPackage.ToString()).First();
            float valueGiven = price.Amount;

            CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString()).AddValue(
                valueGiven
            );

            TutorialManager.SetNeedsToPlayTutorial(
                mTutorialAnimation.TutorialToPlay,
                false
            );

            _tutorialHand.SetIndicatingAnimation(0.3f, 0.5f);
            // Renamed so that the input-state call and the button registration below both use one
            // known name.
            mTargetedConsumableIcon.gameObject.name = "BuyConsumableDemo";
            mTutorialView.SetInputStateOnComponent(mTargetedConsumableIcon.gameObject.name, true);
            // The first handler is empty. The second uses the consumable, takes back exactly
            // valueGiven diamonds, then closes the dialog.
            mTutorialView.RegisterButtonAction(
                mTargetedConsumableIcon.gameObject.name,
                delegate(GameObject gameobject)
                {
                },
                delegate(GameObject gameobject)
                {
                    mHudGameplayView.UseConsumable(mTargetedConsumableIcon.ConsumableType, false);
                    CurrencyManager.Instance.GetCurrency<MonetaryCurrencyType>(TypeOfCurrencies.Diamonds.ToString()).RemoveValue(valueGiven);

                    mTutorialView.CloseDialog();
                }
            );
        }

        private void OnDestroy()
        {
            // Unsubscribes so that the animation no longer holds a handler on this destroyed
            // component.
            mTutorialAnimation.AnimationStarted -= AnimationStarted;
        }
    }
}
