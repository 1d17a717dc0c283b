/*
 * Tutorial identifiers, in alphabetical order except the final two, GreyDwarfStatue and
 * AlliedBalloon.
 */
namespace peldador.MedievalToyWars {
	public enum Tutorials {
		Ally,
		Beholder,
		CompleteProjectileTrajectory,
		Crow,
		FireBomb,
		Golem,
		KillingGreyDwarfs,
		KillingOrcs,
		MageWithEagle,
		Rock,
		SoldierShield,
		Villager,
		GreyDwarfStatue,
		AlliedBalloon
	}
}
