using System.Collections;
using peldador.Cloud;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.GamingSocialNetwork;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.UpdateSystem;
using peldador.NotificationServices;
using peldador.NotificationServices.NativeToolkit;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// The Boot scene's script. It sets the game's systems going in the order their comments
	/// require, then leaves Boot for the Splash and, after the splash delay, the Map. It lives
	/// for the whole run.
	/// </summary>
	public class Main : MonoBehaviour
	{
		public delegate void TrullyPausedHandler(bool paused);

		/// <summary>
		/// Raised when the application itself is paused or resumed, not the game inside it.
		/// </summary>
		public static event TrullyPausedHandler OnTrullyPaused;

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);

			// Persistence first: every save read goes through it.
			PersistenceBridge.Initialize(GameConstants.SAVE_KEY, GameConstants.SAVE_VECTOR, GameConstants.SAVE_SALT);
			if (!SaveManagerAdditions.HasFirstTimeOpenedGameKey()) {
				SaveManagerAdditions.SetFirstTimeOpenedGame(System.DateTime.Now.Ticks);
			}
			DatabasesInitializer.InitializeAllDatabases();
			UpdateSystemManagerWrapper.UpdateSystem.RunUpdates();
			ChaptersDatabase.LoadAll();
			GameplayTextureLoader.RegisterAllTextureCollections();
			CurrencyManager.Initialize();
			LevelsToStartDatabase.Instance.StartAll();
			LevelStateManager.Notifier = new DefaultLevelStateNotifier();

			LocalizationManager.Initialize();
			LayerManager.Initialize(GameConstants.TARGET_WIDTH, GameConstants.TARGET_HEIGHT, GameConstants.TARGET_ORTOGRAPHIC_SIZE);
			GameTimeScheduler.Create();
			NextFrameScheduler.Create();
			LoadingManager.Initialize(LoadingView.Create, GameConstants.LOADING_FORCED_TIME);
			LoadingManagerAdditions.Initialize();
			SoundController.Initialize();

			AdsManager.Initialize();
			AnalyticsInitializer.Initialize();
			AnalyticsController.TryReportOpenedGameAfterDaysEvent();
			NotificationsCentral.Initialize(new NativeToolkitNotificationsService());
			// Before the settings manager: it asks the server as soon as it wakes.
			CloudIdentification.Initialize(GameConstants.CLOUD_GAME_ID, GameConstants.CLOUD_HOST);
			ExternalSettingsManager.Initialize(ExternalSettings.CreateDefault());
			ExplosionEffectGenerator.Initialize();
			AmmunitionFactory.AmmunitionGenerator = PoolAmmunitionGenerator.Instance;
			InternalPurchaseManager.Initialize();
			StoreConfiguration.Initialize();
			ConsumableAdvertisingManager.InitiateAdvertisingLogic();
			SocialNetwork.Initialize();
			SocialNetwork.Authenticate(null);
			tk2dUITime.Init();
		}

		private void Start()
		{
			LoadingManager.LoadAnotherScene(Scenes.Splash.ToString(), () => StartCoroutine(LoadMapAfterSplash()));
		}

		private IEnumerator LoadMapAfterSplash()
		{
			yield return new WaitForSeconds(GameConstants.SPLASH_DELAY);
			LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
		}

		private void OnApplicationPause(bool paused)
		{
			if (OnTrullyPaused != null) {
				OnTrullyPaused(paused);
			}
			if (paused) {
				AnalyticsController.ReportGameClosedEvents();
				PersistenceBridge.PersistenceManager.Save();
			}
		}

		private void OnApplicationQuit()
		{
			PersistenceBridge.PersistenceManager.Save();
		}
	}
}
