namespace peldador.MedievalToyWars.Store
{
    using peldador.NewToyWars.Destroyer;
    using peldador.NewToyWars.Store;

    /// <summary>
    /// Poolable store item view.
    /// </summary>
    public abstract class BasePoolableStoreItemView<TStoreItem> : BaseStoreItemView<TStoreItem>
        where TStoreItem : IStoreItem
    {
        /// <summary>
        /// The destroy component on the same GameObject; a view is removed and torn down only
        /// through this component.
        /// </summary>
        BaseObjectDestroyMethod mObjectDestroyMethod;

        /// <summary>
        /// Called when object is instantiated.
        /// </summary>
        protected virtual void Awake()
        {
            // A BaseObjectDestroyMethod is required on the same GameObject; without one these
            // calls throw.
            mObjectDestroyMethod = this.GetComponent<BaseObjectDestroyMethod>();
            mObjectDestroyMethod.OnDestroy += OnDestroyWithDestroyer;
        }

        /// <summary>
        /// Called when object destroy method is invoked.
        /// </summary>
        /// <param name="destroyMethod">Destroying method that will destroy this view.</param>
        private void OnDestroyWithDestroyer(BaseObjectDestroyMethod destroyMethod)
        {
            // Cleanup runs when the destroy component fires, so a subclass's OnDestroy runs on
            // that path, pooled or not.
            OnDestroy();
        }

        /// <summary>
        /// Called when object is destroyed.
        /// </summary>
        protected abstract void OnDestroy();

        /// <summary>
        /// Removes the view.
        /// </summary>
        public override void Remove()
        {
            // Removal goes through the destroyer, which then raises the OnDestroy handler set up
            // in Awake.
            this.mObjectDestroyMethod.Destroy();
        }
    }
}
