/*
 * Cannon skin item whose name text comes from the CANNONS localization section through a per-alias
 * key format, and whose availability and equipped cannon are read from SkinCentral.
 */
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Store
{
	public class CannonStoreItem : SkinStoreItem
	{
		public CannonStoreItem(string skinAlias, int spriteId)
			: base(skinAlias, spriteId)
		{
		}

		protected override string LocalizedNameKeyFormat
		{
			get
			{
				return "{0}_CANNON_NAME";
			}
		}

		protected override string LocalizedSession
		{
			get
			{
				return "CANNONS";
			}
		}

		protected override bool IsSkinAvailable
		{
			get
			{
				return SkinCentral.IsCannonAvailable(Alias);
			}
		}

		/// <summary>
		/// BaseSkinCard compares this with Alias to decide whether the card is Equipped; setting it
		/// replaces the equipped cannon in SkinCentral.
		/// </summary>
		public override string UsedSkinName
		{
			get
			{
				return SkinCentral.GetActualCannon();
			}
			set
			{
				SkinCentral.SetActualCannon(value);
			}
		}
	}
}
