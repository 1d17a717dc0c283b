/*
 * Builds store item views, which a subclass supplies from a cache, for a fixed array of items
 * given at construction. Initialize calls CreateModel for every item in that array. Each Build
 * fetches the item's view through GetCachedView, initializes it only on first use and then shows
 * it, which refreshes its prices. BuildAll and BuildFiltering are iterators, so nothing is built
 * until they are enumerated, and enumerating them twice builds and shows every view again.
 */
using peldador.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace peldador.NewToyWars.Store
{
    public abstract class BaseCachedStoreBuilder<TStoreItem, TStoreItemView> : IStoreBuilder<TStoreItem, TStoreItemView>
        where TStoreItem : IStoreItem
        where TStoreItemView : BaseStoreItemView<TStoreItem>
    {
        private TStoreItem[] mStoreItems;

        protected abstract void CreateModel(TStoreItem storeItem);

        protected abstract TStoreItemView GetCachedView(TStoreItem storeItem);

        public BaseCachedStoreBuilder(TStoreItem[] storeItems)
        {
            this.mStoreItems = storeItems;
        }

        public void Initialize()
        {
            foreach (var storeItem in mStoreItems)
            {
                CreateModel(storeItem);
            }
        }


        public TStoreItemView Build(TStoreItem storeItem)
        {
            TStoreItemView storeItemView = GetCachedView(storeItem);
           
            // A cached view keeps the item it was first given, since BaseStoreItemView.Initialize
            // acts only once; later builds only refresh its prices and display.
            if (!storeItemView.IsInitialized)
            {
                storeItemView.Initialize(storeItem);
            }

            storeItemView.Show();

            return storeItemView;
        }

        public IEnumerable<TStoreItemView> BuildAll()
        {
            foreach (var storeItem in mStoreItems)
            {
                yield return Build(storeItem);
            }
        }

        /// <summary>
        /// Lazy, as BuildAll: only the items the filter accepts are built.
        /// </summary>
        public IEnumerable<TStoreItemView> BuildFiltering(Predicate<TStoreItem> filter)
        {
            //extension of linq (in lib)
            foreach (var storeItem in mStoreItems.Where(filter.Invoke))
            {
                yield return Build(storeItem);
            }
        }
    }
}
