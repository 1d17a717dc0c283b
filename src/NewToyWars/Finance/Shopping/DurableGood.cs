/*
 * Buyable good with an identity made of its runtime type name followed by the subclass's specific
 * part. A class Foo returning "1" gives "Foo1".
 */
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping {
    public abstract class DurableGood : BuyableGood {

        #region Methods

        public string GetIdentification() {
            return this.GetType().Name + GetSpecificIdentification();
        }


        public abstract string GetSpecificIdentification();

        #endregion
    }
}
