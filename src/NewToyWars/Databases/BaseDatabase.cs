using System.Linq;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Databases
{
    /// <summary>
    /// Base class for collections that wrap a database.
    /// </summary>
    public abstract class BaseDatabase<T> where T : ScriptableObject
    {
        /// <summary>
        /// Each database instance holds its own loaded asset despite the static-style prefix.
        /// </summary>
        private T _sEntriesInstance;

        /// <summary>
        /// Constructor is required for initialization through reflection.
        /// </summary>
        protected BaseDatabase()
        {
            // Loading here means Entries is set before any subclass constructor body runs.
            Load();
        }

        /// <summary>
        /// Exposes the database's instance as a <typeparamref name="T"/>.
        /// </summary>
        public T Entries
        {
            get { return _sEntriesInstance; }
        }

        /// <summary>
        /// Returns <code>true</code> if the database's instance exists (is not <code>null</code>, or, in Unity, is not "missing").
        /// </summary>
        public bool Exists
        {
            // T is a ScriptableObject, so Unity's overloaded equality applies and destroyed assets
            // also count as missing.
            get { return Entries != null; }
        }

        /// <summary>
        /// Point scene-independent logic to the templates' folder. The path assumes the user will query a ScriptableObject
        /// asset from a Resources folder, which means the path starts with <code>Resources/</code> and then continues downards.
        /// </summary>
        private string GetScriptableObjectPath()
        {
            // The path is relative to a Resources folder and has no extension, for example
            // "<folder>/BundleIdentifier".
            return Folders.ScriptableObjects.ToString() + "/" + typeof(T).Name;
        }

        /// <summary>
        /// Load the database's instance at the path produced by <see cref="GetScriptableObjectPath"/>.
        /// </summary>
        public void Load()
        {
            // Unity returns null when no matching asset exists at the path; calling this again
            // reloads it.
            _sEntriesInstance = Resources.Load<T>(GetScriptableObjectPath());
        }
    }
}
