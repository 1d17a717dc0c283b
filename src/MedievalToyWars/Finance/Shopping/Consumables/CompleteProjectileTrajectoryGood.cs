using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Consumables
{
    /// <summary>
    /// The Complete Trajectory consumable: the loaded level's aim draws the whole arc, down to the
    /// ground, instead of its rising half.
    /// </summary>
    public class CompleteProjectileTrajectoryGood : BuyableGood
    {
        public override void DoEffect(object additionalData)
        {
            Object.FindObjectOfType<AimListener>().TrajectoryDelimiter = new CompleteTrajectoryDelimiter();
        }
    }
}
