using peldador.MedievalToyWars.GamingSocialNetwork;

namespace peldador.MedievalToyWars.Skins
{
    /// <summary>
    /// Equipped and available skins, stored via SaveManagerAdditions.
    /// </summary>
    public static class SkinCentral
    {
        public delegate void OnSkinEquipHandler(string skinAlias);

        /// <summary>
        ///     Raised when a different skin is equipped.
        /// </summary>
        public static event OnSkinEquipHandler OnSkinEquip;

        public static string GetActualCannon()
        {
            return SaveManagerAdditions.GetActualCannon();
        }

        public static void SetActualCannon(string cannonName)
        {
            string oldCannon = GetActualCannon();
            SaveManagerAdditions.SetActualCannon(cannonName);

            // Achievement and event fire only when the alias changes; re-equipping the same skin
            // does nothing. With no cannon saved, the old one reads as NORMAL.
            if (!oldCannon.Equals(cannonName))
            {
                SocialNetwork.ReportAchievement(
                    Achievements.WhoShootsThemAnyway);

                // Copied-to-null check guards the case with no subscribers.
                if (OnSkinEquip != null)
                {
                    OnSkinEquip(cannonName);
                }
            }
        }

        public static bool IsCannonAvailable(string cannonName)
        {
            return SaveManagerAdditions.IsCannonAvailable(cannonName);
        }

        public static void SetIsCannonAvailable(string cannonName, bool isAvailable)
        {
            SaveManagerAdditions.SetIsCannonAvailable(cannonName, isAvailable);
        }

        public static string GetActualHat()
        {
            return SaveManagerAdditions.GetActualHat();
        }

        public static void SetActualHat(string hatName)
        {
            string oldHat = GetActualHat();
            SaveManagerAdditions.SetActualHat(hatName);

            // Same rule as cannons; with no hat saved, the old one reads as NORMAL.
            if (!oldHat.Equals(hatName))
            {
                SocialNetwork.ReportAchievement(Achievements.DressedToKill);

                if (OnSkinEquip != null)
                {
                    OnSkinEquip(hatName);
                }
            }
        }

        public static bool IsHatAvailable(string hatName)
        {
            return SaveManagerAdditions.IsHatAvailable(hatName);
        }

        public static void SetIsHatAvailable(string hatName, bool isAvailable)
        {
            SaveManagerAdditions.SetIsHatAvailable(hatName, isAvailable);
        }
    }
}
