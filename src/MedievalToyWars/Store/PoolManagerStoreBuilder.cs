/*
 * Builds store item views through PoolManager, with one pool per store item. CreateModel loads the
 * view prefab from Resources and registers it as a pool under a key made of the prefix, the item
 * type and the alias. It then pops a view, initializes it with the item and reports the pool
 * action as finished. GetCachedView pops from the same pool later on.
 */
using peldador.NewToyWars;
using static peldador.NewToyWars.Folders;
using peldador.NewToyWars.Store;
using peldador.Utils;


using UnityEngine;

namespace peldador.MedievalToyWars.Store
{
    public class PoolManagerStoreBuilder<TStoreItem, TStoreItemView> : BaseCachedStoreBuilder<TStoreItem, TStoreItemView> where TStoreItem : IStoreItem where TStoreItemView : BasePoolableStoreItemView<TStoreItem>
    {
        public delegate string ModelNameFetcher(TStoreItem storeItem);

        /// <summary>
        /// The model name fetcher method, used for retrieve the prefab name.
        /// </summary>
        ModelNameFetcher mModelNameFetcher;

        /// <summary>
        /// The model prefix, used in PoolManager.
        /// </summary>
        string mModelPrefix;

        public PoolManagerStoreBuilder(string prefix, TStoreItem[] storeItems, ModelNameFetcher modelNameFetcher) : base(storeItems)
        {
            mModelPrefix = prefix;
            mModelNameFetcher = modelNameFetcher;
        }

        public PoolManagerStoreBuilder(string prefix, TStoreItem[] storeItems) : this(prefix, storeItems, null)
        {            
        }

        /// <summary>
        /// With prefix Store, item type HatStoreItem and alias CROWN, the key is
        /// Store_HatStoreItem_CROWN; items of one type need distinct aliases to get separate pools.
        /// </summary>
        private string GetPoolAlias(TStoreItem storeItem)
        {
            return mModelPrefix + "_" + typeof(TStoreItem).Name + "_" + storeItem.Alias;
        }

        protected override void CreateModel(TStoreItem storeItem)
        {
            string prefabName;

            if (mModelNameFetcher != null)
            {
                prefabName = mModelNameFetcher(storeItem);
            }

            else
            {
                // Without a fetcher, every item uses the prefab named after the view type.
                prefabName = typeof(TStoreItemView).Name;
            }

            string path = Folders.Prefabs + "/" + SpecialFolders.Interface + "/" + prefabName;

            // Resources.Load returns null when no prefab of this type exists at the path, and the
            // next line then throws NullReferenceException.
            TStoreItemView loadedItem = Resources.Load<TStoreItemView>(path);
            PoolManager.Instance.CreatePool(GetPoolAlias(storeItem), loadedItem.gameObject);

            // Pops from the pool created just above, so CreatePool has to come first.
            TStoreItemView view = GetCachedView(storeItem);

            view.Initialize(storeItem);
            view.GetComponent<PoolElement>().OnPoolElementActionFinished();
        }

        protected override TStoreItemView GetCachedView(TStoreItem storeItem)
        {
            return PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<TStoreItemView>(GetPoolAlias(storeItem));
        }
    }
}
