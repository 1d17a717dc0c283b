/*
 * Serializable data for one cannon skin: sprite ids for the store and for the cannon base, plus a
 * bomb exit offset and a turret offset, all read-only. CannonSkinReceiver applies the base sprite
 * id and both offsets, and it uses only the x and y of the turret offset.
 */
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [Serializable]
    public class CannonSkin
    {
        #region Inspector

        [SerializeField]
        private int _storeSpriteId;

        [SerializeField]
        private int _baseSpriteId;

        [SerializeField]
        private Vector2 _bombExitOffset;

        [SerializeField]
        private Vector2 _turretOffset;

        #endregion

        [HideInInspector]
        public int StoreSpriteId
        {
            get { return _storeSpriteId; }
        }

        [HideInInspector]
        public int BaseSpriteId
        {
            get { return _baseSpriteId; }
        }

        [HideInInspector]
        public Vector2 BombExitOffset
        {
            get { return _bombExitOffset; }
        }

        [HideInInspector]
        public Vector2 TurretOffset
        {
            get { return _turretOffset; }
        }
    }
}
