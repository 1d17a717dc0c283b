/*
 * Base class for ground enemies that are built from pieces and are hit through an
 * ExplosionReceiver. Awake subscribes to the receiver and caches the PieceManager for subclasses.
 * Each received explosion is passed to OnExplode only while the character is alive. The default
 * OnExplode disables the collider, sends every piece a payload built from the blast point and
 * radius, optionally makes the X scale positive, moves the object to the death z position and
 * calls Die. Subclasses override OnExplode to absorb hits or to add animation and sound.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(PieceManager))]
    [RequireComponent(typeof(DestroyWhenFall))]
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(ExplosionReceiver))]
    public abstract class StaticCharacter : Character
    {
        private PieceManager _mPieceManager;
        protected PieceManager PieceManager
        {
            get { return _mPieceManager; }
        }

        /// <summary>
        /// Subclasses can override this to return false and keep a mirrored X scale through death.
        /// </summary>
        protected virtual bool FixScaleOnExplode
        {
            get { return true; }
        }

        protected override void Awake()
        {
            base.Awake();

            var explosionReceiver = GetComponent<ExplosionReceiver>();
            explosionReceiver.OnExplosionReceived += OnExplosionReceived;

            _mPieceManager = GetComponent<PieceManager>();
        }

        private void OnExplosionReceived(Vector3 point, float radius)
        {
            // Once the character is no longer alive, further explosions are ignored.
            if (CurrentCharacterState == CharacterState.Alive)
            {
                OnExplode(point, radius);
            }
        }

        protected virtual void OnExplode(Vector3 point, float radius)
        {
            GetComponent<Collider>().enabled = false;
            // The generator runs once per piece, and every piece gets a payload built from the
            // same point and radius.
            PieceManager.RunAllPiecesWithGenerator((basePiece) =>
            {
                return PiecesHelper.CreateDefaultActionPayload(point, radius);
            });

            if (FixScaleOnExplode)
            {
                var defaultScale = transform.localScale;
                // Only X is made positive, e.g. a scale of (-1, 1, 1) becomes (1, 1, 1).
                transform.localScale = new Vector3(Mathf.Abs(defaultScale.x), defaultScale.y, defaultScale.z);
            }
            transform.position = new Vector3(transform.position.x, transform.position.y, GameConstants.Z_POSITION_ON_DIE);

            // Die is called last, after the collider is disabled, the pieces are released and the
            // z position is moved.
            Die();
        }
    }
}
