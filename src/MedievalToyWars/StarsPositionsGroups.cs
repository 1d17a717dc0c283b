/*
 * Win star layouts; the leading underscores let the names begin with digits.
 */
namespace peldador.MedievalToyWars {
	public enum StarsPositionsGroups {
		_1StarWin,
		_2StarsWin,
		_3StarsWin
	}
}
