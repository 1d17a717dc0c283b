/*
 * Shows a popup for a newly unlocked hat or cannon skin, shown as a layer. OnDataPackReceived
 * picks the skin kind from the data pack's item type, builds the matching store card in unlock
 * mode, parents it under the anchor, and fills in the title text and, for buyable items, the
 * price. The close button, the escape key and a store click on the card all go through Close,
 * which records whether the store path was taken before removing the layer. When the layer effect
 * finishes removing, OnClose reports that flag; when it finishes showing, the outer aura appears.
 */
using System;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Store;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.tk2d;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(3)]
    public class SkinUnlockView : IInputReceivable    
    {
        #region SerializeField attributes

        [SerializeField]
        private GameObject _skinCardAnchor;

        [SerializeField]
        private GameObject _closeButton;

        [SerializeField]
        private OuterAura _outerAura;

        [SerializeField]
        private GameObject _skinValueContainer;

        [SerializeField]
        private tk2dBaseSprite _currencyIcon;

        [SerializeField]
        private tk2dTextMesh _currencyValue;

        [SerializeField]
        private tk2dTextMesh _unlockedTitle;

        #endregion

        #region Private non-static attributes

        /// <summary>
        /// Written by Close just before the layer is removed and read in OnLayerEffectFinished, so
        /// listeners learn whether the view closed because the player went to the store.
        /// </summary>
        private bool mWentToTheStore;

        #endregion

        #region Events

        public event SkinUnlockViewCloseHandler OnClose;
        public event SkinUnlockViewOpenStoreHandler OnStoreOpened;

        #endregion

        #region Class methods

        private void Awake()
        {
            // Only the second callback does anything; it closes with wentToTheStore false, so this
            // button never reports a store visit.
            RegisterButtonAction(_closeButton.name, gameobject => { }, 
                                                    gameobject => Close(false));
        } 

        public override void OnStart()
        {
        }

        public override void OnLayerEffectFinished(bool removing)
        {
            // The removing branch runs after Close has stored mWentToTheStore, so OnClose receives
            // the value Close was given.
            if (removing)
            {
                if (OnClose != null)
                {
                    OnClose(this, mWentToTheStore);
                }
            }
            else
            {
                _outerAura.Show();
            }
        }

        public override void OnDataPackReceived(object dataPack)
        {
            // The cast throws if the data pack is not a SkinUnlockDatapack.
            SkinUnlockDatapack skinUnlockDatapack = (SkinUnlockDatapack) dataPack;
            Type type = skinUnlockDatapack.SkinStoreItemType;

            GameObject skinCardGameObject = null;
            
            IBuyableItem buyableItem = null;

            string leadText = null;
            string skinTypeTitleText = null;

            // Hats and cannons follow the same steps, differing only in the builder, the item
            // table keyed by SkinAlias, and the localization keys.
            if (type.Equals(typeof (HatStoreItem)))
            {
                HatCard hatCard = StoreConfiguration.HAT_STORE_BUILDER.Build(StoreConfiguration.HATS_ITEMS[skinUnlockDatapack.SkinAlias]);
                hatCard.IsShowingUnlockMode = true;
                // A store click on the card closes this view with wentToTheStore true, and the
                // card's store-view callback is forwarded through OnStoreOpened.
                hatCard.RegisterInputs(this, null, null, storeCard => StoreOnClick(), storeView => StoreOpened(storeView));
                skinCardGameObject = hatCard.gameObject;
                // Price display below is skipped when the item is not buyable, leaving the
                // currency icon and value as they were.
                if (hatCard.StoreItem is IBuyableItem)
                {
                    buyableItem = ((IBuyableItem) hatCard.StoreItem);
                }
                leadText = "NEW_HAT_TEXT";
                skinTypeTitleText = "HAT_TEXT";
            }

            else if (type.Equals(typeof (CannonStoreItem)))
            {
                CannonCard cannonCard = StoreConfiguration.CANNON_STORE_BUILDER.Build(StoreConfiguration.CANNONS_ITEMS[skinUnlockDatapack.SkinAlias]);
                cannonCard.IsShowingUnlockMode = true;
                cannonCard.RegisterInputs(this, null, null, storeCard => StoreOnClick(), storeView => StoreOpened(storeView));
                skinCardGameObject = cannonCard.gameObject;
                if (cannonCard.StoreItem is IBuyableItem)
                {
                    buyableItem = ((IBuyableItem)cannonCard.StoreItem);
                }
                leadText = "NEW_CANNON_TEXT";
                skinTypeTitleText = "CANNON_TEXT";
            }

            string lead = LocalizationManager.GetText("INTERFACE", leadText).ToUpperInvariant();
            // The type title gets the exclamation text appended, and every piece is upper-cased
            // with the invariant culture.
            string skinTypeTitle = LocalizationManager.GetText("INTERFACE", skinTypeTitleText).ToUpperInvariant() + LocalizationManager.GetText("INTERFACE", "EXCLAMATION_TEXT").ToUpperInvariant();

            // Lead text and type title are placed on separate lines of the one title mesh.
            TextMeshFormatter.FormatTextMeshFollowingTemplate((new Tk2dTextMeshContainer(_unlockedTitle)),
                                                         peldador.Utils.StringExtensions.ConcatenateWithLineBreaks(lead, skinTypeTitle), true);

            if (buyableItem != null)
            {
                // The non-gem price is the one displayed, so the icon and colour come from that
                // price's currency.
                Price price = buyableItem.StoreAlias.GetNonGemPrice();
                string currencyIconAlias = price.CurrencyAlias.GetIconAlias();
                _currencyIcon.SetSprite(currencyIconAlias);
                // Amounts are shown as whole numbers, for example 12.6 becomes "13".
                int roundedMinimumPriceAmount = Mathf.RoundToInt(price.Amount);
                string roundedMinimumPriceString = roundedMinimumPriceAmount.ToString();
                TextMeshFormatter.FormatTextMeshFollowingTemplate((new Tk2dTextMeshContainer(_currencyValue)),
                                                                     roundedMinimumPriceString, true);

                _currencyValue.color = StringExtensions.GetCurrency(price.CurrencyAlias).GetTextColor();
            }

            // Parenting under the anchor with a zero local position centres the card on the
            // anchor.
            skinCardGameObject.transform.parent = _skinCardAnchor.transform;
            skinCardGameObject.transform.localPosition = Vector3.zero;
        }

        public override bool OnEscapeKeyDown()
        {
            Close(false);
            // Returning true reports the escape key as handled by this view.
            return true;
        }

        private void Close(bool wentToTheStore)
        {
            mWentToTheStore = wentToTheStore;
            // Removing the layer leads to OnLayerEffectFinished with removing true, which raises
            // OnClose, so mWentToTheStore must be set before this call.
            LayerManager.Instance.RemoveLayer(gameObject, false, true);
        }

        public delegate void SkinUnlockViewCloseHandler(SkinUnlockView skinUnlockView, bool wentToTheStore);

        private void StoreOnClick()
        {
            Close(true);
        }

        public delegate void SkinUnlockViewOpenStoreHandler(SkinUnlockView skinUnlockView, StoreView storeView);

        private void StoreOpened(StoreView storeView)
        {
            // Forwarding happens only when a listener is subscribed; otherwise the store view is
            // ignored here.
            if (OnStoreOpened != null)
            {
                OnStoreOpened(this, storeView);
            }
        }

        #endregion
    }
}
