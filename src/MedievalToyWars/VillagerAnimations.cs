/*
 * Villager animation states: idle, dying and shield.
 */
namespace peldador.MedievalToyWars {
	public enum VillagerAnimations {
		VillagerIdle,
		VillagerDying,
		VillagerShield
	}
}
