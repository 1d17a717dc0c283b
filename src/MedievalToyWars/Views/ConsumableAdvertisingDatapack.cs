
/*
 * Read-only holder of the consumable that ConsumableAdvertisingView reads from its data pack to
 * set the displayed price and icon.
 */
namespace peldador.MedievalToyWars.Views
{
	public class ConsumableAdvertisingDatapack
	{
		private Consumables _mConsumableToAdvertise;
		
		public ConsumableAdvertisingDatapack (Consumables consumableToAdvertise)
		{
			this._mConsumableToAdvertise = consumableToAdvertise;
		}
		
		public Consumables ConsumableToAdvertise
		{
			get
			{
				return _mConsumableToAdvertise;
			}
		}
	}
}
