/*
 * Gives a character a chance to drop a diamond box when it dies. On the death event the position
 * is stored, and on the next frame a random roll decides the drop. A drop can only happen while
 * the level is running and no shared cooldown is active. Each drop starts a cooldown held in a
 * static flag, so it blocks every instance. The box is shown on the dynamic layer relative to the
 * input-receiving parent; catching or losing it is logged to analytics, and catching also adds to
 * the earned-diamonds total.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(Character))]
    public class RandomDiamondDrop : MonoBehaviour
    {
        [Range(0, 1)]
        [SerializeField]
        private float _chance = 0.05f;

        [SerializeField]
        private float _dropQuantity = 5;

        public float Chance
        {
            get { return _chance; }
            set { _chance = value; }
        }

        public float DropQuantity
        {
            get { return _dropQuantity; }
            set { _dropQuantity = value; }
        }

        private const float MINIMUM_CHANCE = 0;
        private const float MAXIMUM_CHANCE = 1;
        private Character mCharacter;
        private Vector2 mKilledGlobalPosition;
        private bool mDroppedDiamonds;
        private bool mReportedEvents;
        private BaseLevelController mLevelController;

        /// <summary>
        /// Static, so it is shared by every instance. One drop blocks all others until
        /// RemoveCooldown runs.
        /// </summary>
        private static bool sIsInCooldown = false;

        private void Awake()
        {
            mReportedEvents = false;
            mDroppedDiamonds = false;
            mLevelController = FindObjectOfType<BaseLevelController>();
            mCharacter = GetComponent<Character>();
            mCharacter.OnDie += OnDie;
        }

        private void OnDie(Character characterIdentifier)
        {
            // The position is captured at death because the roll and spawn happen a frame later.
            mKilledGlobalPosition = characterIdentifier.transform.position;
            TryToDropDiamonds();
        }

        private void TryToDropDiamonds()
        {
            // The state check, the roll and the spawn all run on the next frame, so the level
            // state tested is the one at that time.
            NextFrameScheduler.Schedule(() =>
            {
                if (WillDropDiamonds())
                {
                    mDroppedDiamonds = true;
                    sIsInCooldown = true;
                    // The cooldown flag is cleared by RemoveCooldown after
                    // ORC_DIAMOND_DROP_COOLDOWN_IN_SECONDS.
                    GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, RemoveCooldown, 1, GameConstants.ORC_DIAMOND_DROP_COOLDOWN_IN_SECONDS);
                    var size = gameObject.GetSize(true, false);
                    var inputReceivable = GetComponentInParent<IInputReceivable>();

                    // The drop position is relative to the IInputReceivable parent. For example, a
                    // kill at (12, 5) under a parent at (10, 1) gives (2, 4).
                    var relativePosition = 
                        new Vector2(mKilledGlobalPosition.x - inputReceivable.transform.position.x, 
                        mKilledGlobalPosition.y - inputReceivable.transform.position.y);

                    // The box is placed half the object's height below that point, e.g. relative y
                    // 4 with size.y 2 gives y 3.
                    var diamondY = relativePosition.y - size.y / 2;
                    var diamond = PoolManager.Instance.PopWithoutPoolElement<DiamondBox>();
                    diamond.Show(GameplayView.DynamicLayer,
                        new Vector3(relativePosition.x,
                        diamondY,
                        transform.position.z - GameConstants.DIAMOND_BOX_Z_OFFSET),
                        DropQuantity, OnCatchDrop, OnLostDrop);
                }
            });
        }

        private static void RemoveCooldown()
        {
            sIsInCooldown = false;
        }

        private void OnLostDrop()
        {
            AnalyticsController.LogEventWithParameters(new DroppedADiamondChest(false));
        }

        private void OnCatchDrop()
        {
            ValuesAccountant.IncrementTotalDiamondsEarnedFromEnemies((int)(DropQuantity));
            AnalyticsController.LogEventWithParameters(new DroppedADiamondChest(true));
        }

        private bool WillDropDiamonds()
        {
            if (mLevelController.State == LevelControllerState.Running && !sIsInCooldown)
            {
                var chance = Random.Range(MINIMUM_CHANCE, MAXIMUM_CHANCE);
                // Unity's float Random.Range includes both ends. With Chance 0.05, any roll in [0,
                // 0.05] drops; with Chance 1, every roll drops.
                return chance <= Chance;
            }

            return false;
        }

        private void OnDestroy()
        {
            // Unsubscribes from the character so the death event no longer refers to this
            // destroyed component.
            mCharacter.OnDie -= OnDie;
        }
    }
}
