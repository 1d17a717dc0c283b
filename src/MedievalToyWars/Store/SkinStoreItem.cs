/*
 * Base store entry for a skin, identified by its alias. Subclasses supply the localization key
 * format and section, whether the skin can currently be used, and where the equipped skin name is
 * stored. The name key is the subclass format applied to the alias.
 */
using peldador.NewToyWars.Store;
using peldador.Utils;

namespace peldador.MedievalToyWars.Store
{
    public abstract class SkinStoreItem : ISpriteItem
    {
        /// <summary>
        /// The skin alias.
        /// </summary>
        private string _mSkinAlias;
        
        /// <summary>
        /// The sprite identifier.
        /// </summary>
        private int _mSpriteId;

        protected abstract string LocalizedNameKeyFormat { get; }

        protected abstract string LocalizedSession { get; }

        protected abstract bool IsSkinAvailable { get; }

        public SkinStoreItem(string skinAlias, int spriteId)
        {
            _mSkinAlias = skinAlias;
            _mSpriteId = spriteId;
        }

        public string Alias
        {
            get
            {
                return _mSkinAlias;
            }
        }

        public string LocalizedNameKey
        {
            get { return string.Format(LocalizedNameKeyFormat, Alias); }
        }

        public string Name
        {
            get { return LocalizationManager.GetText(LocalizedSession, LocalizedNameKey); }
        }

        public int SpriteId
        {
            get { return _mSpriteId; }
        }

        public abstract string UsedSkinName { get; set; }

        /// <summary>
        /// Equips the skin only if it is available; otherwise it returns false and leaves the
        /// current skin unchanged.
        /// </summary>
        public bool UseSkin()
        {
            if(IsSkinAvailable)
            {
                UsedSkinName = Alias;
                return true;
            }

            return false;
        }
    }
}
