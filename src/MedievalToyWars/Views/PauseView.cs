/*
 * Pause overlay for a level. Physics is paused in Awake and resumed in OnDestroy, so it stays
 * paused for as long as this object exists. Play closes the layer, mute toggles sound through the
 * MuteButton, map loads the Map scene, and retry reloads the current scene by name. The datapack
 * is the running level controller, and it supplies the level number shown. The slide sound and
 * volume lock follow the layer's show and removal effects, and Escape closes the overlay.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Loading;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;


namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections]
    public class PauseView : IInputReceivable
    {
        #region Serialized fields.

        [SerializeField]
        private GameObject _playButton;
        [SerializeField]
        private GameObject _soundButton;
        [SerializeField]
        private GameObject _mapButton;
        [SerializeField]
        private GameObject _retryButton;
        [SerializeField]
        private MuteButton _muteButton;
        [SerializeField]
        private tk2dTextMesh _levelIdentifier;

		#endregion

        #region Unity cycle.

        private void Awake()
        {
            // Paired with Resume in OnDestroy; the pause lasts until this view's object is
            // destroyed.
            PhysicsPauseManager.Instance.Pause();
            
            RegisterButtonAction(_playButton.name,
                                 gameobject => { },
                                 gameobject => Close());
            RegisterButtonAction(_muteButton.name,
                                 gameobject => { },
                                 gameobject => 
                                 {
                                     _muteButton.EvaluateMute();
                                 });
            RegisterButtonAction(_mapButton.name,
                                 gameobject => { },
                                 gameobject =>
                                 {
                                     GoToMap();
                                 });
            RegisterButtonAction(_retryButton.name,
                                 gameobject => { },
                                 gameobject => LoadingManager.LoadAnotherScene(Application.loadedLevelName));
        }

		public override void OnStart()
		{
		}

        private void OnDestroy()
        {
            PhysicsPauseManager.Instance.Resume();
        }

        #endregion

        #region Behaviour.

        private void Close()
        {
            LayerManager.Instance.RemoveLayer(gameObject, false, true);
        }

        private void GoToMap()
        {
            LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
        }

        #endregion

		#region IInputReceivable implementation.

        public override void OnDataPackReceived(object dataPack)
        {
			// The datapack must be a BaseLevelController; its level identification is used to find
			// the chapter.
			var levelController = (BaseLevelController)dataPack;
			var levelIndentification = levelController.LevelIdentification;
            var chapter = ChaptersDatabase.GetChapter(levelIndentification);
            // The level's zero-based position within its chapter, shown as one-based, so the third
            // level has index 2 and displays 3.
            var levelIndex = chapter.GetAllLevels().IndexOf(levelIndentification);
            this._levelIdentifier.text = LocalizationManager.GetText("INTERFACE", "LEVEL_NAME_TEXT").ToUpperInvariant() + " " + (levelIndex + 1);
        }

		public override void OnLayerEffectStarted(bool removing)
		{
            // The slide sound is played with true when showing and false when removing.
            SoundController.PlaySlideEffect(!removing);
            
			if (removing)
				SoundController.RemoveLowerVolumeLock();
			else
				SoundController.AddLowerVolumeLock();
		}

		public override bool OnEscapeKeyDown()
		{
			Close();

			return true;
		}


		#endregion
    }
}
