/*
 * Carries the outcome of a finished level: whether it was won, the stars earned, the level played
 * and the level to go to next.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Views
{ 
	public class LevelEndedDatapack
	{
		private bool _mWon;
		
		/// <summary>
		/// Nullable, so a pack can carry no star count at all; readers must handle null.
		/// </summary>
		private NumberOfStars? _mNumberOfStars;
		
		private LevelIdentification _mLevelIdentification;
    /// <summary>
    /// Filled from the constructor's nextToLevelToGo parameter and kept separate from the level
    /// that was played.
    /// </summary>
    private LevelIdentification _mNextLevelToGo;
		
    public LevelEndedDatapack (bool won, NumberOfStars? numberOfStars, LevelIdentification levelIdentification, LevelIdentification nextToLevelToGo)
		{
			this._mWon = won;
			this._mNumberOfStars = numberOfStars;
			this._mLevelIdentification = levelIdentification;
      this._mNextLevelToGo = nextToLevelToGo;
		}
		
		public bool Won
		{
			get
			{
				return _mWon;
			}
		}
		
		public NumberOfStars? NumberOfStars
		{
			get
			{
				return _mNumberOfStars;
			}
		}
		
		public LevelIdentification LevelIdentification
		{
			get
			{
				return _mLevelIdentification;
			}
		}

    public LevelIdentification NextLevelToGo
    {
      get
      {
        return _mNextLevelToGo;
      }
    }
	}
}
