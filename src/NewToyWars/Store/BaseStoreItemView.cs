/*
 * Base for a Unity component that shows one store item. Initialize binds the item and runs the
 * subclass setup only on its first call, and later calls are ignored. Show always refreshes
 * external prices before the subclass display step.
 */
using peldador.NewToyWars.Serializables;
using UnityEngine;

namespace peldador.NewToyWars.Store
{
    public abstract class BaseStoreItemView<TStoreItem> : MonoBehaviour where TStoreItem : IStoreItem 
    {
        //Field
        private TStoreItem _mStoreItem;
        private bool _mIsInitialized;

        //Property
        public TStoreItem StoreItem { get { return _mStoreItem; } }

        public bool IsInitialized { get { return _mIsInitialized; } }

        //Method
        public void Initialize(TStoreItem storeItem)
        {
            if (!_mIsInitialized)
            {
                // The flag and item are set before InitializeInternal, so both are already in
                // place while the subclass setup runs.
                _mIsInitialized = true;
                _mStoreItem = storeItem;

                InitializeInternal(storeItem);
            }
        }

        public void Show()
        {
            UpdateExternPrices();

            ShowInternal();
        }

        public abstract void UpdateExternPrices();

        protected abstract void ShowInternal();

        public abstract void Remove();

        protected abstract void InitializeInternal(TStoreItem storeItem);
    }
}
