/*
 * Asset folder kinds: scriptable objects, prefabs, views, chapters and levels.
 */
namespace peldador.NewToyWars {
	public enum Folders {
		ScriptableObjects,
		Prefabs,
		Views,
		Chapters,
		Levels
	}
}
