using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// The game's ammunition generator: each shot is popped from the pool of the type the level has
	/// selected, and the HUD's demo of each type from a pool of its own.
	/// </summary>
	public class PoolAmmunitionGenerator : BaseAmmunitionGenerator
	{
		public static PoolAmmunitionGenerator Instance { get; private set; }

		static PoolAmmunitionGenerator() {
			Instance = new PoolAmmunitionGenerator();
		}

		/// <summary>
		/// Set by the level each time its queue moves on; the next shot is of this type.
		/// </summary>
		public static Type AmmunitionToGenerate { get; set; }

		/// <summary>
		/// The pool database keys each pool by its type's name, so each type is popped through its
		/// own generic call.
		/// </summary>
		private static readonly Dictionary<Type, Func<Ammunition>> sAmmunitionPops = new Dictionary<Type, Func<Ammunition>> {
			{ typeof(RockAmmunition), () => PoolManager.Instance.PopWithoutPoolElement<RockAmmunition>() },
			{ typeof(BombAmmunition), () => PoolManager.Instance.PopWithoutPoolElement<BombAmmunition>() },
			{ typeof(FireBombAmmunition), () => PoolManager.Instance.PopWithoutPoolElement<FireBombAmmunition>() }
		};

		private static readonly Dictionary<Type, DemoAmmunitionsPrefabs> sDemoAmmunitionsPrefabs = new Dictionary<Type, DemoAmmunitionsPrefabs> {
			{ typeof(RockAmmunition), DemoAmmunitionsPrefabs.DemoRock },
			{ typeof(BombAmmunition), DemoAmmunitionsPrefabs.DemoBomb },
			{ typeof(FireBombAmmunition), DemoAmmunitionsPrefabs.DemoFireBomb }
		};

		/// <summary>
		/// The demo pools already made; each one is made on its type's first demo.
		/// </summary>
		private HashSet<DemoAmmunitionsPrefabs> mCreatedDemoPools = new HashSet<DemoAmmunitionsPrefabs>();

		private PoolAmmunitionGenerator() {}

		protected override Ammunition CustomizedCreateAmmunition() {
			return sAmmunitionPops[AmmunitionToGenerate]();
		}

		/// <summary>
		/// The shot queue's picture of an ammunition type, from Prefabs/Ammunitions/&lt;demo prefab&gt;.
		/// </summary>
		public DemoAmmunition CreateDemoAmmunition(Type ammunitionType) {
			DemoAmmunitionsPrefabs demoAmmunitionPrefab = sDemoAmmunitionsPrefabs[ammunitionType];
			string path = Folders.Prefabs + "/" + SpecialFolders.Ammunitions + "/" + demoAmmunitionPrefab;
			if (mCreatedDemoPools.Add(demoAmmunitionPrefab)) {
				PoolManager.Instance.CreatePool(path, GameConstants.DESELECTED_BOMB_POOL_SIZE);
			}
			return PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<DemoAmmunition>(path);
		}
	}
}
