/*
 * Base controller for one level, moving its State from Loaded in Awake to Running in Start to
 * Ended in Endgame. Awake resolves the level identification from the current level name and loads
 * its data. Start and OnDestroy run the level's start actions and their OnLevelEnded counterparts.
 * On a win, Endgame records the result through MapUnlocker, grants shop packages priced in the
 * chapter's currency and runs the completion actions. Both after a win and after an earlier
 * accomplishment, it picks the next level to offer before raising OnEndGame.
 */
using System.Linq;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Serializables.Actions;
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
	public abstract class BaseLevelController : MonoBehaviour
	{
		/// <summary>
		/// nextLevelToGo is null when no suitable next level is found, or when the level was
		/// neither won now nor accomplished before.
		/// </summary>
		public delegate void BaseLevelControllerEndgameHandler(bool won, NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo);

		public event BaseLevelControllerEndgameHandler OnEndGame;

		/// <summary>
		/// Raised only on a win, and before OnEndGame.
		/// </summary>
		public delegate void BaseLevelControllerGameWinHandler(LevelFinishResult levelFinishResult, NumberOfStars numberOfStars);

		public event BaseLevelControllerGameWinHandler OnWinGame;

		#region Variables
		
		private LevelIdentification _mLevelIdentification;
		private Level _mLevelData;
		private NumberOfStars _mCurrentNumberOfStars;
		private LevelControllerState _mState;

		#endregion

		#region Getters and setters

		public LevelIdentification LevelIdentification
		{
			get { return _mLevelIdentification; }
		}

		public Level LevelData
		{
			get { return _mLevelData; }
		}

		public NumberOfStars CurrentNumberOfStars
		{
			get { return _mCurrentNumberOfStars; }
			protected set { _mCurrentNumberOfStars = value; }
		}

		public LevelControllerState State
		{
			get { return _mState; }
			protected set
			{
				_mState = value;
			}
		}

		#endregion

		#region Awake and Start

		/// <summary>
		/// Start and OnDestroy read LevelData, so overrides must call this base method first.
		/// </summary>
		protected virtual void Awake()
		{
			_mState = LevelControllerState.Loaded;

			_mLevelIdentification = NewToyWars.Levels.Identification.LevelNameProcessor.GetCurrentLevelIdentification();
			_mLevelData = LevelsDatabase.GetLevel(_mLevelIdentification);
		}

		/// <summary>
		/// Saves this level as the flag to focus, then runs each start action with this controller.
		/// </summary>
		protected virtual void Start()
		{
			_mState = LevelControllerState.Running;

            SaveManager.SetFlagToFocus (LevelIdentification);

            var onLevelStartedActions = LevelData.OnLevelStartedActions;
			if (onLevelStartedActions != null)
			{
				foreach (var onLevelStartedAction in onLevelStartedActions)
				{
					onLevelStartedAction.Run(this);
				}
			}
		}

		#endregion

		#region Endgame

		/// <summary>
		/// numberOfStars must have a value when won is true, since .Value is read. A loss on a
		/// level that was already Accomplished skips the win block but still looks for a next
		/// level.
		/// </summary>
		public void Endgame (bool won, NumberOfStars? numberOfStars)
		{
			_mState = LevelControllerState.Ended;

			LevelIdentification nextLevelToGo = null;
            bool exitToMapAction = false;
			var currentState = LevelStateManager.GetLevelState (LevelIdentification);
			if (won || currentState.LevelState == LevelStates.Accomplished)
			{
				if (won)
				{
					LevelFinishResult levelFinishResult = MapUnlocker.FinishLevel(LevelIdentification, numberOfStars.Value);
					// Shop items are granted only the first time the level is accomplished or when
					// it gains stars.
					if (levelFinishResult == LevelFinishResult.Accomplish || levelFinishResult == LevelFinishResult.UpgradeInStars)
					{
						ChapterCurrencyType chapterCurrencyType = CurrencyManager.Instance.GetCurrencyFromChapter(LevelIdentification);
						UnlockShopItems(chapterCurrencyType.Alias);
					}
					var onLevelCompletedActions = LevelData.OnLevelCompletedActions;
					if (onLevelCompletedActions != null)
					{
						foreach (var onLevelCompletedAction in onLevelCompletedActions)
						{
							onLevelCompletedAction.Run(LevelIdentification, levelFinishResult);
						    // Every action runs. Any BaseExitToMapAction with NeedsToExit sets the
						    // flag, which is raised once however many actions ask for it.
						    if (onLevelCompletedAction is BaseExitToMapAction)
						    {
						        var baseExitToMapAction = (BaseExitToMapAction) onLevelCompletedAction;
						        if (baseExitToMapAction.NeedsToExit)
						        {
                                    exitToMapAction = true;
						        }
						    }
						}
					}

				    if (exitToMapAction)
				    {
                        UnlockAdvisor.IsPending = true;
				    }

                    if (OnWinGame != null)
					{
						OnWinGame (levelFinishResult, numberOfStars.Value);
					}
				}


				if (nextLevelToGo == null)
				{
					nextLevelToGo = FindAutomaticallyNextLevel();
				}
			}

			if (OnEndGame != null)
			{
				OnEndGame(won, numberOfStars, nextLevelToGo);
			}
		}

		/// <summary>
		/// For example, a package priced [coins 50, chapter 1] matches the chapter alias once. It
		/// is then bought with that currency if CanBuy confirms that the balance covers the amount.
		/// </summary>
		private void UnlockShopItems(string currencyAlias)
		{
			var shopPackages = ShoppingManager.GetShopPackages();
			foreach (var shopPackage in shopPackages)
			{
                var prices = ShoppingManager.GetLocalPrices(shopPackage);
			    if (prices != null)
			    {
			        int count = prices.Count(price => price.CurrencyAlias.Equals (currencyAlias));
			        if (count > 0)
			        {
                        if (ShoppingManager.CanBuy (shopPackage, currencyAlias))
                        {
                            ShoppingManager.Buy (shopPackage, currencyAlias);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// A next level in the same group is accepted only if MapUnlocker.TryUnlockLevel succeeds.
		/// One in another group is accepted only if its state is Available or later in LevelStates
		/// order. Returns null otherwise.
		/// </summary>
		private LevelIdentification FindAutomaticallyNextLevel()
		{
			LevelIdentification nextLevelToGo;
			Chapter chapter = ChaptersDatabase.GetChapter(LevelIdentification);
			var nextLevel = chapter.TryGetNextLevel(LevelIdentification);
			if (nextLevel != null)
			{
				bool goodNextLevel = false;
				if (nextLevel.GroupId.Equals(LevelIdentification.GroupId))
				{
					goodNextLevel = MapUnlocker.TryUnlockLevel(nextLevel);
				}
				else
				{
					var nextLevelState = LevelStateManager.GetLevelState(nextLevel);
					if (nextLevelState.LevelState >= LevelStates.Available)
					{
						goodNextLevel = true;
					}
				}
				if (goodNextLevel)
				{
					nextLevelToGo = nextLevel;
					return nextLevelToGo;
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Gives each start action its OnLevelEnded call, pairing with the Run calls made in Start.
		/// </summary>
		protected virtual void OnDestroy()
		{
			var onLevelStartedActions = LevelData.OnLevelStartedActions;
			if (onLevelStartedActions != null)
			{
				foreach (var onLevelStartedAction in onLevelStartedActions)
				{
					onLevelStartedAction.OnLevelEnded(this);
				}
			}
		}
	}
}
