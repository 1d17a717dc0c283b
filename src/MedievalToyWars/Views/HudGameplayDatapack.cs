/*
 * Wraps the ballistic level controller so a HUD view can receive it as a single read-only data
 * pack object.
 */
using UnityEngine;
using peldador.MedievalToyWars.Levels;

namespace peldador.MedievalToyWars.Views
{
	public class HudGameplayDatapack
	{
		private BallisticLevelController _mBallisticLevelController;
				
		public HudGameplayDatapack (BallisticLevelController ballisticLevelController)
		{
			this._mBallisticLevelController = ballisticLevelController;
		}

		public BallisticLevelController BallisticLevelController
		{
			get
			{
				return _mBallisticLevelController;
			}
		}
	}
}
