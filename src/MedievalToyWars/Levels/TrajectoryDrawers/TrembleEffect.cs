using peldador.NewToyWars.Levels;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
    /// <summary>
    /// Shakes the parents given to it each time something explodes: a number of swings on x, and
    /// quicker, smaller ones on y over the same time, after which they are back where they rest.
    /// </summary>
    public class TrembleEffect : MonoBehaviour
    {
        private static readonly float SHAKING_TIME = GameConstants.TREMBLE_EFFECT_NUMBER_OF_SHAKES * GameConstants.TREMBLE_EFFECT_SHAKE_TIME_X;

        private Vector3[] mRestingLocalPositions;
        private float mElapsedTime = SHAKING_TIME;

        public GameObject[] ParentsToShake { get; set; }

        /// <summary>
        /// Explosions are listened to for as long as the effect lives.
        /// </summary>
        private void Awake()
        {
            ExplosionManager.OnExplode += OnExplode;
        }

        private void OnDestroy()
        {
            ExplosionManager.OnExplode -= OnExplode;
        }

        /// <summary>
        /// An explosion during a shake starts it over, from the same resting positions.
        /// </summary>
        private void OnExplode(Vector3 position, float radius)
        {
            if (mElapsedTime >= SHAKING_TIME)
            {
                mRestingLocalPositions = new Vector3[ParentsToShake.Length];
                for (int i = 0; i < ParentsToShake.Length; i++)
                {
                    mRestingLocalPositions[i] = ParentsToShake[i].transform.localPosition;
                }
            }
            mElapsedTime = 0f;
        }

        private void Update()
        {
            if (mElapsedTime >= SHAKING_TIME)
                return;

            mElapsedTime = Mathf.Min(mElapsedTime + Time.deltaTime, SHAKING_TIME);
            // Each swing is half a sine wave, so both axes start and end at rest: at the end x has
            // made the number of shakes and y, whose swings last a whole number of its own times, too.
            Vector3 offset = new Vector3(
                Mathf.Sin(mElapsedTime / GameConstants.TREMBLE_EFFECT_SHAKE_TIME_X * Mathf.PI) * GameConstants.TREMBLE_EFFECT_SHAKE_X,
                Mathf.Sin(mElapsedTime / GameConstants.TREMBLE_EFFECT_SHAKE_TIME_Y * Mathf.PI) * GameConstants.TREMBLE_EFFECT_SHAKE_Y,
                0f);
            for (int i = 0; i < ParentsToShake.Length; i++)
            {
                ParentsToShake[i].transform.localPosition = mRestingLocalPositions[i] + offset;
            }
        }
    }
}
