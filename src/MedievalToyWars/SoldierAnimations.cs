/*
 * Soldier animation states: idle, dying and shield.
 */
namespace peldador.MedievalToyWars {
	public enum SoldierAnimations {
		SoldierIdle,
		SoldierDying,
		SoldierShield
	}
}
