/*
 * Tells a store view which tab to open and the intent behind opening it. It can also carry an item
 * alias to focus and a close callback, both optional. The two shorter constructors pass null for
 * the alias, and the first also passes null for the close callback.
 */
using System;

namespace peldador.MedievalToyWars.Views
{
    public class StoreDatapack
    {
        private StoreTabs _mStoreTab;
        private string _mAliasToFocus;
        private OpenStoreIntent _mIntent;
        private MiniLoadingView _mMiniLoadingView;
        private Action _mOnClose;

        public StoreDatapack (StoreTabs storeTab, OpenStoreIntent intent) : this (storeTab, intent, null, null)
        {
        }

        public StoreDatapack (StoreTabs storeTab, OpenStoreIntent intent, Action onClose) : this (storeTab, intent, null, onClose)
        {
        }

        public StoreDatapack (StoreTabs storeTab, OpenStoreIntent intent, string aliasToFocus, Action onClose)
        {
            _mStoreTab = storeTab;
            _mIntent = intent;
            _mAliasToFocus = aliasToFocus;
            _mOnClose = onClose;
        }

        public StoreTabs StoreTab {
            get {
                return _mStoreTab;
            }
        }

        public string AliasToFocus {
            get { return _mAliasToFocus; }
        }

        public bool HasAliasToFocus {
            // False for both null and empty aliases, so the two shorter constructors always yield
            // false here.
            get { return !string.IsNullOrEmpty(AliasToFocus); }
        }

        public OpenStoreIntent Intent {
            get {
                return _mIntent;
            }
        }

        public Action OnClose {
            get {
                return _mOnClose;
            }
        }
    }
}
