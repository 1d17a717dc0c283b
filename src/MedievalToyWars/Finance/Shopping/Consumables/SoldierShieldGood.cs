using peldador.MedievalToyWars.Levels.Elements;
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Consumables
{
    /// <summary>
    /// The Shield consumable: each use shields every shielded character of the loaded level.
    /// </summary>
    public class SoldierShieldGood : BuyableGood
    {
        public override void DoEffect(object additionalData)
        {
            foreach (var shielded in Object.FindObjectsOfType<Shielded>())
            {
                shielded.UseShield();
            }
        }
    }
}
