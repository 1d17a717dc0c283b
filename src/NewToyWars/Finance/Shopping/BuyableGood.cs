/*
 * Base for anything a shop package can grant. DoEffect applies it using extra data supplied by the
 * caller.
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping {
    public abstract class BuyableGood {

        #region Methods

        public abstract void DoEffect(object additionalData);

        #endregion
    }
}
