/*
 * Pairs a skin alias with the Type of its skin store item for a skin unlock view; both are set
 * once in the constructor.
 */
using System;

namespace peldador.MedievalToyWars.Views
{
    public class SkinUnlockDatapack
    {
        private string _mSkinAlias;
        private Type _mSkinStoreItemType;

        public SkinUnlockDatapack (string skinAlias, Type skinStoreItemType)
        {
            _mSkinAlias = skinAlias;
            _mSkinStoreItemType = skinStoreItemType;
        }

        public string SkinAlias {
            get {
                return _mSkinAlias;
            }
        }

        public Type SkinStoreItemType {
            get {
                return _mSkinStoreItemType;
            }
        }
    }
}
