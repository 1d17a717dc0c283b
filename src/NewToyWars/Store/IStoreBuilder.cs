/*
 * Builds store item views for a single item, for all items, or for the items matching a predicate;
 * each view type is bound to its item type.
 */
using System;
using System.Collections.Generic;

namespace peldador.NewToyWars.Store {
	public interface IStoreBuilder<TStoreItem, TStoreItemView> 
		where TStoreItem : IStoreItem
		where TStoreItemView : BaseStoreItemView<TStoreItem> {
		TStoreItemView Build(TStoreItem storeItem);
		IEnumerable<TStoreItemView> BuildAll();
		IEnumerable<TStoreItemView> BuildFiltering(Predicate<TStoreItem> filter);
	}
}
