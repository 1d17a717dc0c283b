/*
 * Serializable data for one hat skin with two read-only sprite ids. HatReceiver applies SpriteId
 * to the worn hat sprite, and the other id is for the store.
 */
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [Serializable]
    public class HatSkin
    {
        #region Inspector

        [SerializeField]
        private int _spriteId;

        [SerializeField]
        private int _storeSpriteId;

        #endregion

        [HideInInspector]
        public int SpriteId
        {
            get { return _spriteId; }
        }

        [HideInInspector]
        public int StoreSpriteId
        {
            get { return _storeSpriteId; }
        }
    }
}
