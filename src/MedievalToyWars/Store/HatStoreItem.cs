/*
 * Skin item for hats whose names resolve in the HATS section under "{alias}_HAT_NAME", so alias
 * CROWN gives CROWN_HAT_NAME; availability and the equipped hat both go through SkinCentral.
 */
using peldador.MedievalToyWars.Skins;
using peldador.Utils;

namespace peldador.MedievalToyWars.Store
{
    public class HatStoreItem : SkinStoreItem
    {
        public HatStoreItem(string skinAlias, int spriteId) : base(skinAlias, spriteId)
        {
        }

        protected override string LocalizedNameKeyFormat
        {
            get { return "{0}_HAT_NAME"; }
        }

        protected override string LocalizedSession
        {
            get { return "HATS"; }
        }

        protected override bool IsSkinAvailable
        {
            get { return SkinCentral.IsHatAvailable(Alias); }
        }

        public override string UsedSkinName
        {
            get { return SkinCentral.GetActualHat(); }
            set { SkinCentral.SetActualHat(value); }
        }
    }
}
