/*
 * Special folder identifiers for materials, explosions, ammunitions, tutorials, interface,
 * textures and trajectory.
 */
namespace peldador.MedievalToyWars {
	public enum SpecialFolders {
		Materials,
		Explosions,
		Ammunitions,
		Tutorials,
		Interface,
		Textures,
		Trajectory
	}
}
