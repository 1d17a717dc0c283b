/*
 * Listener told of a purchase; the price is a nullable value and may be absent.
 */
namespace peldador.NewToyWars.Finance.Shopping {
	public interface IOnBuyListener {
		void OnBuy(Price? price);
	}
}
