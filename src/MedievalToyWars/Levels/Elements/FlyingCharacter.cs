/*
 * Turns a moving character into a falling body on its first explosion and kills it when it then
 * hits something or is exploded again. Awake hooks up the ExplosionReceiver and, for a
 * LimitedLineMovement, the turn notifications that feed the abstract OnTurn. OnExplosionReceived
 * disables the movement, adds a Rigidbody in 2D mode and raises BeginFalling, after which a
 * collision or a second explosion calls Kill. Kill calls the subclass hook, destroys the object
 * and makes a new explosion of _explosionRadius at the contact point.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Movements;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(ExplosionReceiver))]
    public abstract class FlyingCharacter : Character
    {
        public delegate void FlyingCharacterHandler(FlyingCharacter flyingCharacter);

        public event FlyingCharacterHandler BeginFalling;

        /// <summary>
        /// Set together with _mIsFalling on the first explosion, so a character starts falling only
        /// once.
        /// </summary>
        private bool mAlreadyReceivedExplosion;
        /// <summary>
        /// Frame of the first explosion; collisions in that same frame don't kill the character.
        /// </summary>
        private int mFrameNumberWhenHit;
        private bool _mIsFalling;
        private BaseMovement _mBaseMovement;

        /// <summary>
        /// Radius of the explosion made when this character is killed.
        /// </summary>
        [SerializeField] private float _explosionRadius;
        protected bool IsFalling { get { return this._mIsFalling; } }

        protected BaseMovement Movement { get { return this._mBaseMovement; } }


        protected override void Awake()
        {
            base.Awake();

            ExplosionReceiver explosionReceiver = this.GetComponent<ExplosionReceiver>();
            explosionReceiver.OnExplosionReceived += this.OnExplosionReceivedEvent;
            this._mBaseMovement = this.GetComponent<BaseMovement>();

            if (this._mBaseMovement is LimitedLineMovement) {
                LimitedLineMovement limitedLineMovement = (LimitedLineMovement)_mBaseMovement;
                limitedLineMovement.OnChangeWay += this.MovementOnChangeWay;
            }

            this._mIsFalling = false;
        }

        /// <summary>
        /// Only SenoidalMovement or a horizontal LinearMovement reports a turn; a vertical linear
        /// movement changes way without calling OnTurn.
        /// </summary>
        private void MovementOnChangeWay(LimitedLineMovement movement, LinearMovementWay newWay)
        {
            if (movement is SenoidalMovement || (movement is LinearMovement && ((LinearMovement) movement).Direction == LinearMovementDirection.Horizontal)) {
                this.OnTurn(newWay);
            }
        }

        /// <summary>
        /// Requires the character to be alive and falling, in a later frame than the hit. The
        /// contacts are boxed by their min and max x and y, and the box centre is averaged with the
        /// character position. Example: contacts (0,0) and (2,4) give centre (1,2); with the
        /// character at (3,6) it dies at (2,4), keeping its own z.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (this.CurrentCharacterState == CharacterState.Alive && this.IsFalling && Time.frameCount > mFrameNumberWhenHit) {
                // Get the surrounding points

                // Determine the real points
                // 1. Get the rectangle points that holds all points
                float minX = collision.contacts[0].point.x;
                float maxX = minX;
                float minY = collision.contacts[0].point.y;
                float maxY = minY;

                for (int i = 1; i < collision.contacts.Length; i++) {
                    minX = Mathf.Min(minX, collision.contacts[i].point.x);
                    maxX = Mathf.Max(maxX, collision.contacts[i].point.x);
                    minY = Mathf.Min(minY, collision.contacts[i].point.y);
                    maxY = Mathf.Max(maxY, collision.contacts[i].point.y);
                }
                
                // 2. Create a point that lies in the middle
                Vector3 contactPoint = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, this.transform.position.z);

                this.Kill((this.transform.position + contactPoint) / 2);
            }
        }

        /// <summary>
        /// Ignores explosions once the character is no longer alive.
        /// </summary>
        private void OnExplosionReceivedEvent(Vector3 point, float radius)
        {
            if (this.CurrentCharacterState == CharacterState.Alive) {
                this.OnExplosionReceived(point, radius);
            }
        }

        /// <summary>
        /// A first explosion while not falling starts the fall; any explosion while falling kills
        /// at the explosion point. Subclasses may override this.
        /// </summary>
        protected virtual void OnExplosionReceived(Vector3 point, float radius)
        {
            if (!this.IsFalling)
            {
                // If didn't receive the explosion yet
                if (!this.mAlreadyReceivedExplosion)
                {
                    // Disable movement
                    this._mBaseMovement.Disable();

                    this.gameObject.AddComponent<Rigidbody>();
                    this.gameObject.GetComponent<Rigidbody>().Set2DMode();
                    // Moves the character to the depth Z_POSITION_ON_DIE.
                    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, GameConstants.Z_POSITION_ON_DIE);

                    this.OnExplode(point);

                    this._mIsFalling = true;
                    this.mFrameNumberWhenHit = Time.frameCount;

                    if (this.BeginFalling != null)
                    {
                        this.BeginFalling(this);
                    }

                    mAlreadyReceivedExplosion = true;
                }
            } else
            {
                this.Kill(point);
            }
        }

        protected abstract void OnKill(Vector3 contactPoint);

        protected abstract void OnExplode(Vector3 contactPoint);

        protected abstract void OnTurn(LinearMovementWay newWay);

        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame, so the explosion below is still
        /// made from this object's values.
        /// </summary>
        private void Kill(Vector3 contactPoint)
        {
            this.OnKill(contactPoint);
            Die();
            Destroy(this.gameObject);
            ExplosionManager.Make(contactPoint, this._explosionRadius);
        }
    }
}
