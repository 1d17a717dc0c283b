/*
 * Carries what a mine unlock view needs: the quantity to reward, the minutes until unlock, the
 * mine's map identification and an action to run on close. Values are set once in the constructor
 * and exposed only through getters.
 */
using System;
using peldador.NewToyWars.Map;

namespace peldador.MedievalToyWars.Views
{
    public class MineUnlockDatapack
    {
        private int _mQuantityToReward;
        private int _mMinutesToUnlock;
        private Action _mOnCloseAction;
        private MapElementIdentification _mMineIdentification;

        public MineUnlockDatapack (int quantityToReward, int minutesToUnlock, MapElementIdentification mineIdentification, Action onCloseAction)
        {
            _mQuantityToReward = quantityToReward;
            _mMinutesToUnlock = minutesToUnlock;
            _mMineIdentification = mineIdentification;
            // The close action is stored as given and may be null.
            _mOnCloseAction = onCloseAction;
        }

        public int QuantityToReward {
            get {
                return _mQuantityToReward;
            }
        }

        public int MinutesToUnlock {
            get {
                return _mMinutesToUnlock;
            }
        }

        public MapElementIdentification MineIdentification {
            get {
                return _mMineIdentification;
            }
        }

        public Action OnCloseAction {
            get {
                return _mOnCloseAction;
            }
        }
    }
}
