/*
 * Runs a gnome that shows up for a while and then runs away, and that drops a diamond box when
 * exploded. Awake destroys it at once if GnomeAppearanceManager refuses it; otherwise Start plays
 * a come-in effect and a scheduler chain follows: ShowSprite, then AdviseEscape after 4 seconds,
 * whose Prerun_Single end loops Prerun_Loop and schedules BeginEscaping, whose Run end destroys
 * the gnome. Exploding clears those schedules, shows a DiamondBox worth RewardingAmount, and
 * starts the death animation, particles and appearance cooldown. Analytics events record whether
 * each gnome that appeared was killed and whether its diamonds were caught, partly from OnDestroy.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.GamingSocialNetwork;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    [RequireComponent(typeof(RandomTimeActionMaker))]
    public class Gnome : StaticCharacter
    {
        private tk2dSpriteAnimator mAnimator;
        private ParticleSystem mParticleSystem;
        private PausableBehaviour mPausableBehaviour;
        private DiamondBox mDiamondBox;
        private DestroyWhenFall mDestroyWhenFall;

        /// <summary>
        /// These three flags decide in OnDestroy which analytics event, if any, is logged.
        /// </summary>
        private bool mGotDiamonds = false;
        private bool mAppeared = false;
        private bool mWasKilled = false;

        public int RewardingAmount { get { return GameConstants.GNOME_NUMBER_OF_DIAMONDS_PER_KILL; } }

        protected override void Awake()
        {
            base.Awake();

            this.mAnimator = this.GetComponent<tk2dSpriteAnimator>();
            // The completion callback drives the escape steps in OnAnimationCompleted.
            this.mAnimator.AnimationCompleted = this.OnAnimationCompleted;

			var randomTimeActionMaker = this.GetComponent<RandomTimeActionMaker>();
			randomTimeActionMaker.DoActionDelegate = this.PlayStartAnimation;

			this.mParticleSystem = this.GetComponentInChildren<ParticleSystem>();
			this.mParticleSystem.gameObject.SetActive(false);

			// The sprite stays hidden until ShowSprite runs, GNOME_TIME_TO_SHOW_SPRITE after
			// Start.
			this.mAnimator.Sprite.GetComponent<Renderer>().enabled = false;

            // The scheduled callbacks follow this behaviour's pause state.
            var pausableBehaviour = this.GetComponent<PausableBehaviour>();
            pausableBehaviour.PauseStateChanged += this.OnPauseStateChanged;

            this.mDestroyWhenFall = this.GetComponent<DestroyWhenFall>();

            this.mWasKilled = false;
            this.mGotDiamonds = false;

            // Runs last, so a refused gnome is destroyed after its setup; mAppeared stays false
            // and OnDestroy then logs nothing.
            this.CheckAppearance();
        }

        /// <summary>
        /// Pauses or resumes the three scheduled callbacks together with the gnome.
        /// </summary>
        private void OnPauseStateChanged(PausableBehaviour pausableBehaviour)
        {
            GameTimeScheduler.SetPause(this.ShowSprite, pausableBehaviour.IsPaused);
            GameTimeScheduler.SetPause(this.AdviseEscape, pausableBehaviour.IsPaused);
            GameTimeScheduler.SetPause(this.BeginEscaping, pausableBehaviour.IsPaused);
        }


        private void Start()
        {
            var comeInEffect = PoolManager.Instance.PopWithoutPoolElement<GnomeComeInEffect>();
            // Placed at the sprite's top: y is raised by the untrimmed half height, and z is
            // lowered by GNOME_COME_IN_EFFECT_Z_OFFSET.
            comeInEffect.Run(new Vector3(this.transform.position.x,
                                         this.transform.position.y + this.mAnimator.Sprite.CurrentSprite.GetUntrimmedBounds().extents.y,
                                         this.transform.position.z - GameConstants.GNOME_COME_IN_EFFECT_Z_OFFSET));

            SoundController.PlayGnomeIn ();

            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, this.ShowSprite, 1, GameConstants.GNOME_TIME_TO_SHOW_SPRITE);
        }

        private void ShowSprite()
        {
            this.mAnimator.Sprite.GetComponent<Renderer>().enabled = true;
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, this.AdviseEscape, 1, 4f);
        }

        private void PlayStartAnimation()
        {
            this.mAnimator.Play(GnomeAnimations.Idle.ToString());
        }

        /// <summary>
        /// Drives the escape: the end of Prerun_Single starts the loop and schedules the run 4
        /// seconds later; the end of Run destroys the gnome, which OnDestroy counts as an escape.
        /// </summary>
        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            if (clip.name.Equals(GnomeAnimations.Prerun_Single.ToString()))
            {
                animator.Play(GnomeAnimations.Prerun_Loop.ToString());

                GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, this.BeginEscaping, 1, 4f);
            } else if (clip.name.Equals(GnomeAnimations.Run.ToString()))
            {
                this.Disappear();
            }
        }


        private void CheckAppearance()
        {
            this.mAppeared = GnomeAppearanceManager.CanAppear();
            if (!this.mAppeared)
            {
                this.Disappear();
            }
        }

        private void AdviseEscape()
        {
            SoundController.PlayGnomeTransition ();
            this.mAnimator.Play(GnomeAnimations.Prerun_Single.ToString());
        }

        private void BeginEscaping()
        {
            SoundController.PlayGnomeOut ();
            this.mAnimator.Play(GnomeAnimations.Run.ToString());
        }

        private void Disappear()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// RemoveSchedules first stops the pending escape. The box is placed at the gnome's offset
        /// from the parent input receivable, with z lowered by DIAMOND_BOX_Z_OFFSET; passing null
        /// for onLost means only a catch is reported back.
        /// </summary>
        protected override void OnExplode(UnityEngine.Vector3 point, float radius)
        {
            this.RemoveSchedules();

            var inputReceivable = this.GetComponentInParent<IInputReceivable>();
            var inputReceivableTransform = inputReceivable.transform;
            var diamondBoxPosition =
                new Vector2(this.transform.position.x - inputReceivableTransform.position.x,
                            this.transform.position.y - inputReceivableTransform.position.y);
            
            this.mDiamondBox = PoolManager.Instance.PopWithoutPoolElement<DiamondBox>();
            this.mDiamondBox.Show(GameplayView.DynamicLayer,
                                  new Vector3(diamondBoxPosition.x, diamondBoxPosition.y, this.transform.position.z - GameConstants.DIAMOND_BOX_Z_OFFSET),
                                  this.RewardingAmount,
                                  this.OnCatchDiamonds,
                                  null);
            
            base.OnExplode(point, radius);

            this.mAnimator.Play(GnomeAnimations.Dead.ToString());

			// Show particles
			this.mParticleSystem.transform.parent = this.transform.parent;
			this.mParticleSystem.gameObject.SetActive(true);
			this.mParticleSystem.Play();

            // Set cool down
            GnomeAppearanceManager.SetOnKillCooldown();

            // Play sound
            SoundController.PlayDeathSound(this);

            // Disable destroying when falling
            this.mDestroyWhenFall.enabled = false;

            // Marks the kill for OnDestroy, which then logs a missed catch instead of an escape.
            this.mWasKilled = true;

            // Logged at once with killed set to true; escapes are logged from OnDestroy with
            // false.
            this.BroadcastGnomeSpawnEvent(true);

            // Increment
            ValuesAccountant.IncrementTotalGnomesEverKilled(1);

            SocialNetwork.ReportAchievement(Achievements.SayGoodbieToMyTinyFriend);
        }

        /// <summary>
        /// Catch callback from the DiamondBox; setting mGotDiamonds keeps OnDestroy from also
        /// logging a missed catch when the gnome is destroyed later.
        /// </summary>
        private void OnCatchDiamonds()
        {
            this.mGotDiamonds = true;

            this.BroadcastKilledGnomeEvent(true);

            ValuesAccountant.IncrementTotalDiamondsEarnedFromGnomes(this.RewardingAmount);
        }

        private void BroadcastGnomeSpawnEvent(bool killed)
        {
            AnalyticsController.LogEventWithParameters(new SpawnedGnome(killed));
        }

        private void BroadcastKilledGnomeEvent(bool collectedDiamonds)
        {
            AnalyticsController.LogEventWithParameters(new KilledGnome(collectedDiamonds));
        }

        /// <summary>
        /// Removes every scheduled ShowSprite, AdviseEscape and BeginEscaping bound to this gnome,
        /// so none of them fires after death or destruction.
        /// </summary>
        private void RemoveSchedules()
        {
            GameTimeScheduler.RemoveAll(this.ShowSprite);
            GameTimeScheduler.RemoveAll(this.AdviseEscape);
            GameTimeScheduler.RemoveAll(this.BeginEscaping);
        }

        /// <summary>
        /// Logs only for gnomes that appeared: not killed means it escaped (SpawnedGnome false),
        /// and killed without a catch so far logs KilledGnome false.
        /// </summary>
        private void OnDestroy()
        {
            this.RemoveSchedules();

            if (this.mAppeared)
            {
                if (this.mWasKilled)
                {
                    if (!this.mGotDiamonds)
                    {
                        this.BroadcastKilledGnomeEvent(false);
                    }
                } else {
                    this.BroadcastGnomeSpawnEvent(false);
                }
            }
        }
    }
}
