/*
 * Runs a cannon level: it counts the allied and enemy characters among its children, tracks the
 * shots left in the level's ammunition queue, and decides win or loss and the star rating. Cannon
 * fire, character deaths, falls and ammunition destruction arrive as events. Their handlers update
 * the counters and whether the player may shoot. LateUpdate only judges the end once no shot is in
 * flight and nothing is falling. After the game has ended, later deaths are ignored and shooting
 * stays off.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements;

namespace peldador.MedievalToyWars.Levels
{
    using peldador.Utils;
    using peldador.Utils.Pause;

    [RequireComponent(typeof(LevelBoundaries))]
    [RequireComponent(typeof(PausableBehaviour))]
    public class BallisticLevelController : BaseLevelController
    {
        /// <summary>
        /// Raised after each shot with the number of shots left, which is 0 after the final shot.
        /// </summary>
        public delegate void BallisticLevelControllerCannonShotHandler(int numberOfRemainingShots);
        /// <summary>
        /// Raised with the runtime type of the queue entry that the pool generator will produce
        /// next.
        /// </summary>
        public delegate void BallisticLevelControllerAmmunitionSelectHandler(Type ammunitionType);

        public event BallisticLevelControllerCannonShotHandler CannonShot;
        public event BallisticLevelControllerAmmunitionSelectHandler AmmunitionSelected;

        private AimListener mAimListener;

        /// <summary>
        /// The shot in flight. It is set on fire and cleared when the shot is destroyed, and while
        /// it is set, LateUpdate skips the endgame check.
        /// </summary>
        private Ammunition mLastLaunchedAmmunition;

        private PausableBehaviour mPausableBehaviour;

        /// <summary>
        /// Totals are counted once in Awake. The remaining counts start equal to them and drop on
        /// each death, and the ratio between the two drives the star rating.
        /// </summary>
        private int mNumberOfAllies;
        private int mNumberOfEnemies;

        private int mNumberOfRemainingAllies;
        private int mNumberOfRemainingEnemies;
        private int mNumberOfRemainingShots;

        private bool mGameIsEnded;

        /// <summary>
        /// Flying characters that have begun falling and have not yet died; each death removes its
        /// character from the set.
        /// </summary>
        private HashSet<FlyingCharacter> mFallingCharacters = new HashSet<FlyingCharacter>();

        protected override void Awake()
        {
            base.Awake();

            var cannon = GetComponentInChildren<Cannon>();
            cannon.OnFire += CannonOnFire;
            
            mAimListener = GetComponent<AimListener>();
            mPausableBehaviour = GetComponent<PausableBehaviour>();

            // Counting must come first; the shot count is set before SetActualAmmunition because
            // that method uses it to pick the queue entry.
            CalculateNumberOfCharactersAndListenEvents();
            mNumberOfRemainingShots = LevelData.AmmunitionsQueue.Length;
            SetActualAmmunition();

            mGameIsEnded = false;

            CurrentNumberOfStars = NumberOfStars.Three;
        }

		private void LateUpdate()
		{
            if (mGameIsEnded || mPausableBehaviour.IsPaused)
                return;

            if (mLastLaunchedAmmunition == null && mFallingCharacters.Count == 0)
            {
                CheckEndgame();
            }
		}

        private void SetActualAmmunition()
        {
            // The index grows as shots are spent. With a queue of 3 and 3 shots left it picks
            // entry 0, after one shot entry 1, and after two shots entry 2.
            Type ammunitionType = LevelData.AmmunitionsQueue[LevelData.AmmunitionsQueue.Length - mNumberOfRemainingShots].GetType();
            PoolAmmunitionGenerator.AmmunitionToGenerate = ammunitionType;

            if (AmmunitionSelected != null)
            {
                AmmunitionSelected(ammunitionType);
            }
        }
        
        private void CalculateNumberOfCharactersAndListenEvents()
        {
            mNumberOfAllies = mNumberOfEnemies = 0;

            // Only characters under this object at Awake are counted and subscribed, and
            // characters of any other faction go into neither count.
            var characters = GetComponentsInChildren<Character>();
            foreach (Character character in characters)
            {
                character.OnDie += CharacterOnDie;

                if (character is FlyingCharacter)
                {
                    var flyingCharacter = (FlyingCharacter) character;
                    flyingCharacter.BeginFalling += FlyingCharacterBeginFalling;
                }

                switch (character.Faction.GetFaction())
                {
                    case Factions.Ally:
                        ++mNumberOfAllies;
                        break;
                    case Factions.Enemy:
                        ++mNumberOfEnemies;
                        break;
                }
            }

            mNumberOfRemainingAllies = mNumberOfAllies;
            mNumberOfRemainingEnemies = mNumberOfEnemies;
        }

        private void FlyingCharacterBeginFalling(FlyingCharacter flyingCharacter)
		{
            mFallingCharacters.Add(flyingCharacter);
        }

		private void CharacterOnDie(Character character)
        {
            // Unsubscribes first, so a character is counted at most once even if its death event
            // fires again.
            character.OnDie -= CharacterOnDie;

            if (mGameIsEnded)
                return;

            // A villager always drops the rating to zero stars, and a villager that is not a
            // flying character also ends the game as a loss at once.
            var isVillager = character is Villager;

            if (character is FlyingCharacter)
            {
                var flyingCharacter = (FlyingCharacter) character;
                // The dead character leaves the falling set before the counts below, so it drops
                // out of both sides of the comparison.
                mFallingCharacters.Remove(flyingCharacter);
            }
            else if (isVillager)
            {
                InvokeEndgame(false);
            }
            
            switch (character.Faction.GetFaction())
            {
                case Factions.Ally:
                    --mNumberOfRemainingAllies;
                    break;
                case Factions.Enemy:
                    --mNumberOfRemainingEnemies;
                    break;
            }

            CalculateNumberOfStars(isVillager);
            int fallingAllies = mFallingCharacters.Count(fallingCharacter => fallingCharacter.Faction.GetFaction() == Factions.Ally);
            int fallingEnemies = mFallingCharacters.Count(fallingCharacter => fallingCharacter.Faction.GetFaction() == Factions.Enemy);

            // If every remaining ally or every remaining enemy is already falling, the outcome is
            // settled but not final, so the state becomes WillEnd. For example, 2 enemies left and
            // both falling gives 2 == 2. The ally test is skipped in levels without allies, where
            // 0 == 0 would hold anyway.
            if ((mNumberOfAllies > 0 && mNumberOfRemainingAllies == fallingAllies) ||
                 mNumberOfRemainingEnemies == fallingEnemies)
            {
                State = LevelControllerState.WillEnd;
            }
        }

        private void CheckEndgame()
        {
            bool shouldEndgame = false;
            bool playerWon = false;

            // Loss comes first: no allies left, or enemies remaining with no shots left. Win comes
            // next, when no enemies remain. Otherwise play continues. Losing the last ally while
            // the last enemy also dies therefore counts as a loss.
            if ((mNumberOfAllies > 0 && mNumberOfRemainingAllies == 0) ||
                (mNumberOfRemainingEnemies > 0 && mNumberOfRemainingShots == 0))
            {
                shouldEndgame = true;
                playerWon = false;
            }
            else if (mNumberOfRemainingEnemies == 0)
            {
                shouldEndgame = true;
                playerWon = true;
            }

            if (shouldEndgame)
                InvokeEndgame(playerWon);
        }

        private void InvokeEndgame(bool won)
        {
            mGameIsEnded = true;
            mAimListener.CanShoot = false;

            // Spending every shot lowers the rating by one enum value, unless its integer value is
            // already 1 or less.
            if (mNumberOfRemainingShots == 0 && (int) CurrentNumberOfStars > 1)
            {
                int tmpNumberOfStars = (int) CurrentNumberOfStars;
                CurrentNumberOfStars = (NumberOfStars) (tmpNumberOfStars - 1);
            }

            // Stars are only reported on a win; a loss passes null.
            Endgame(won, won ? (NumberOfStars?)CurrentNumberOfStars : null);
        }

        private void CalculateNumberOfStars(bool killedVillager)
        {
            if (killedVillager)
            {
                CurrentNumberOfStars = NumberOfStars.Zero;
            }
            else if (mNumberOfRemainingAllies == mNumberOfAllies)
            {
                CurrentNumberOfStars = NumberOfStars.Three;
            }
            else
            {
                // With 4 allies, 3 left gives 0.75 and Two stars, 2 left gives 0.5 and One star
                // because the bound is strict, and 0 left gives Zero. Equal counts take the
                // earlier branch, so a level with no allies gets Three without dividing by zero.
                var rate = (mNumberOfRemainingAllies*1f)/(mNumberOfAllies*1f);
                if (rate > 0.5f)
                {
                    CurrentNumberOfStars = NumberOfStars.Two;
                }
                else if (rate > 0)
                {
                    CurrentNumberOfStars = NumberOfStars.One;
                }
                else
                {
                    CurrentNumberOfStars = NumberOfStars.Zero;
                }
            }
        }

        private void CannonOnFire(Cannon cannon, Vector2 velocity, Ammunition ammunition)
        {
            mLastLaunchedAmmunition = ammunition;
            // This subscription is removed again in AmmunitionOnDestroyed.
            mLastLaunchedAmmunition.OnDestroyed += AmmunitionOnDestroyed;

            // We can not check endgame status during an ammunition is in the air
            mAimListener.CanShoot = false;
            mNumberOfRemainingShots--;

            if (mNumberOfRemainingShots > 0)
            {
                SetActualAmmunition();
            }
            else
            {
                // After the last shot nothing more is selected from the queue, and the level is
                // marked WillEnd instead.
                State = LevelControllerState.WillEnd;
            }

            if (CannonShot != null)
            {
                CannonShot(mNumberOfRemainingShots);
            }
        }

        private void AmmunitionOnDestroyed(Ammunition ammunition)
        {
            // Unsubscribes from the stored shot, not the argument. Clearing the field lets
            // LateUpdate resume endgame checks.
            mLastLaunchedAmmunition.OnDestroyed -= AmmunitionOnDestroyed;
            mLastLaunchedAmmunition = null;

            // Shooting comes back only while shots remain and the game is still running.
            if (mNumberOfRemainingShots > 0 && !mGameIsEnded)
            {
                mAimListener.CanShoot = true;
            }
        }
    }
}
