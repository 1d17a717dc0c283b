/*
 * On Start, looks up the equipped cannon alias in the cannons database and applies that skin to
 * this object. It sets the base sprite id, the bomb exit offset of the Cannon component, and the
 * turret's local x and y.
 */
using peldador.MedievalToyWars.Databases;
using peldador.NewToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [RequireComponent(typeof(Cannon))]
    [DisallowMultipleComponent]
    public class CannonSkinReceiver : MonoBehaviour
    {
        #region Inspector

        [SerializeField]
        private tk2dBaseSprite _base;

        [SerializeField]
        private Transform _turretTransform;

        #endregion

        private void Start()
        {
            var actualCannon = SkinCentral.GetActualCannon();
            var cannon = CannonsDatabase.Instance.Entries[actualCannon];

            _base.spriteId = cannon.BaseSpriteId;

            var realCannon = GetComponent<Cannon>();

            realCannon.BombExitOffset = cannon.BombExitOffset;

            // Z is taken from the turret's current position, so only x and y come from the skin.
            _turretTransform.transform.localPosition = new Vector3(
                cannon.TurretOffset.x, cannon.TurretOffset.y,
                _turretTransform.transform.localPosition.z);
        }
    }
}
