/*
 * Debug helpers that blow up characters by triggering an explosion at each target's position. The
 * ally and enemy versions pick characters by faction; the gnome version hits every Gnome found.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels;
using peldador.MedievalToyWars.Levels.Elements;

namespace peldador.MedievalToyWars
{
	public static class Cheats 
	{
		public static void KillAllAllies()
		{
			// FindObjectsOfType returns only active objects, so inactive characters are not
			// affected.
			foreach(Character character in GameObject.FindObjectsOfType<Character>())
			{
				if(character.Faction.GetFaction() == Factions.Ally)
				{
					ExplosionManager.Make(character.transform.position, 0.01f);
				}
			}
		}
		
		public static void KillAllEnemies()
		{
			foreach(Character character in GameObject.FindObjectsOfType<Character>())
			{
				if(character.Faction.GetFaction() == Factions.Enemy)
				{
					ExplosionManager.Make(character.transform.position, 0.01f);
				}
			}
		}
		
		public static void KillAllGnomes()
		{
			foreach(Gnome gnome in GameObject.FindObjectsOfType<Gnome>())
			{
				ExplosionManager.Make(gnome.transform.position, 0.01f);
			}
		}
	}
}
