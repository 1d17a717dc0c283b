/*
 * Builds store item views for a fixed array of items, making a view through the subclass's
 * CreateView on every Build. Each view is given its item and then shown, which refreshes its
 * external prices before the subclass's own display step. BuildAll and BuildFiltering yield
 * lazily, so nothing is created until enumeration, and each enumeration asks CreateView for a
 * fresh set of views rather than reusing earlier ones.
 */
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace peldador.NewToyWars.Store
{
    public abstract class BaseStoreBuilder<TStoreItem, TStoreItemView> : IStoreBuilder<TStoreItem, TStoreItemView>
        where TStoreItem : IStoreItem
        where TStoreItemView : BaseStoreItemView<TStoreItem>
    {
        private TStoreItem[] mStoreItems;

        protected abstract TStoreItemView CreateView();

        public BaseStoreBuilder(TStoreItem[] storeItems)
        {
            this.mStoreItems = storeItems;
        }

        private void InitializeView(TStoreItem storeItem, TStoreItemView loadedStoreItemView)
        {
            // Views that already report IsInitialized are left alone, so a CreateView that hands
            // back an existing view keeps that view's first item.
            if (!loadedStoreItemView.IsInitialized)
            {
                loadedStoreItemView.Initialize(storeItem);
            }
        }

        public TStoreItemView Build(TStoreItem storeItem)
        {
            TStoreItemView storeItemView = CreateView();

            InitializeView(storeItem, storeItemView);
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
