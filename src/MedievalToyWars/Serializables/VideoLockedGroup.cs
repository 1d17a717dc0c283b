using peldador.NewToyWars.Serializables;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables
{
    /// <summary>
    /// Group whose levels from LockedLevelIndex onward are locked.
    /// </summary>
    public class VideoLockedGroup : Group
    {
        #region Inspector

        [SerializeField]
        private int _lockedLevelIndex;

        #endregion

        /// <summary>
        ///     Gets the index from when levels are locked.
        /// </summary>
        public int LockedLevelIndex
        {
            get { return _lockedLevelIndex; }
        }
    }
}
