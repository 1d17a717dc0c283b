/*
 * Holds what a sale view receives: a first-time flag, the skin store item on sale, and a close
 * callback that takes a bool. All three are set in the constructor and read through getters.
 */
using System;
using peldador.MedievalToyWars.Store;

namespace peldador.MedievalToyWars.Views
{
    public class SaleDatapack
    {
        private bool _mIsFirstTime;
        private SkinStoreItem _mStoreItem;
        private Action<bool> _mOnClose;

        public SaleDatapack (bool isFirstTime, SkinStoreItem storeItem, Action<bool> onClose)
        {
            _mIsFirstTime = isFirstTime;
            _mStoreItem = storeItem;
            _mOnClose = onClose;
        }

        public bool IsFirstTime {
            get {
                return _mIsFirstTime;
            }
        }

        public SkinStoreItem StoreItem {
            get {
                return _mStoreItem;
            }
        }

        public Action<bool> OnClose {
            get {
                return _mOnClose;
            }
        }
    }
}
