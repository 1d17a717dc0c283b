using System;

namespace peldador.NewToyWars.Attributes
{
    /// <summary>
    /// Mark a <see cref="Collections.BaseTypedCollection{T}"/> with a <see cref="RestrictNumberOfUsedCollectionsAttribute"/> to mark that the
    /// collection can be only used a specified number of times (each time consisting in a usage by the <see cref="Collections.BaseTypedCollection{T}"/> constructor)
    /// in single scene. Collections that need this attribute are singleton collections that should be diposed between scenes, but are not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RestrictNumberOfUsedCollectionsAttribute : Attribute
    {
        private int _mMaxNumberOfUsedCollections;

        /// <summary>
        /// The value is stored unchecked, so zero or negative limits are kept as given.
        /// </summary>
        public RestrictNumberOfUsedCollectionsAttribute(int maxNumberOfUsedCollections)
        {
            _mMaxNumberOfUsedCollections = maxNumberOfUsedCollections;
        }

        /// <summary>
        /// The default limit is one use per scene, which applies wherever the attribute is used
        /// without an argument.
        /// </summary>
        public RestrictNumberOfUsedCollectionsAttribute() : this(1)
        {
        }

        public int MaxNumberOfUsedCollections
        {
            get { return _mMaxNumberOfUsedCollections; }
        }
    }
}
