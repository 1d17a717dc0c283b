namespace peldador.MedievalToyWars
{
    using System;
    using peldador.MedievalToyWars.Levels.Elements;
    using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
    using peldador.MedievalToyWars.Store;
    using peldador.NewToyWars;
    using peldador.NewToyWars.Databases;
    using peldador.NewToyWars.Levels.Elements;
    using peldador.NewToyWars.Levels.Identification;
    using peldador.Utils;
    using UnityEngine;

    /// <summary>
    /// Static facade over SoundManager. Nothing here runs until Initialize has been called and
    /// SoundManager has raised OnInitialized, which is when the fade driver object is created.
    /// </summary>
    public static class SoundController
    {
        /// <summary>
        /// Music volume change applied per second during a fade.
        /// </summary>
        private const float VOLUME_CHANGE_RATE_PER_SECOND = 0.5f;

        /// <summary>
        /// Lowest music volume reached when fading out.
        /// </summary>
        private const float MINIMUM_VOLUME_POSSIBLE = 0.1f;

        /// <summary>
        /// Starting music volume.
        /// </summary>
        private static float sStartingMusicVolume = 0f;

        /// <summary>
        /// The semaphore counts lower-volume requests from several callers. Music fades down while
        /// any lock is held and fades back up only when the last one is released.
        /// </summary>
        private static Semaphore sLowerVolumeSemaphore = new Semaphore(LowerVolumeSemaphoreStateChanged);

        private static SoundManager.SongCallBack sq;

        /// <summary>
        /// Current volume fade operation.
        /// In case of none it's set to none action.
        /// </summary>
        private static VolumeFadeOperation sCurrentVolumeFadeOperation = VolumeFadeOperation.None;

        public static void Initialize()
        {
            // Setup waits for SoundManager's own initialization, so the starting volume is read
            // from a ready manager and not from defaults.
            SoundManager.OnInitialized += SoundManager_OnInitialized;
        }

        /// <summary>
        /// Restores the crossfade duration.
        /// Theoretical internal method to restore the crossfade duration.
        /// </summary>
        private static void RestoreCrossfade()
        {
            SoundManager.SetCrossDuration(GameConstants.DEFAULT_CROSSFADE_DURATION);
        }

        /// <summary>
        /// Removes the crossfade duration by setting it to 0.
        /// Theoretical internal method to remove the crossfade duration.
        /// </summary>
        private static void RemoveCrossfade()
        {
            SoundManager.SetCrossDuration(0);
        }

        private static void SoundManager_OnInitialized()
        {
            SoundManager.Instance.Init();
            // Applies the saved mute setting without writing it back, which is why
            // SoundManager.Mute is called directly and not this class's Mute.
            SoundManager.Mute(SaveManager.IsMuted());

            SoundManager.SetCrossDuration(GameConstants.DEFAULT_CROSSFADE_DURATION);
            // Presumably keeps SoundManager from reacting to scene changes, which is why the music
            // callbacks below check the loaded scene themselves.
            SoundManager.SetIgnoreLevelLoad(true);
            SoundManager.SetVolumeMusic(GameConstants.DEFAULT_MUSIC_VOLUME);
            // Captured after the music volume is set to 0.9 above, so an Increase fade returns to
            // the volume the music started at.
            sStartingMusicVolume = SoundManager.GetVolumeMusic();

            // Create a GameObject only for Update method which will invoke the Operation update method.
            // This GameObject is needed to handle volume fade operation.
            GameObject soundControllerObject = new GameObject("SoundController");
            // The fade driver must survive scene loads; if it were destroyed, a fade in progress
            // would stop at whatever volume it had reached.
            UnityEngine.Object.DontDestroyOnLoad(soundControllerObject);
            GameObjectBridgeBehaviour gameObjectBridge = soundControllerObject.AddComponent<GameObjectBridgeBehaviour>();
            // Hands the static Update to the bridge so it is called once per frame with that
            // frame's delta time.
            gameObjectBridge.Initialize(Update, null, null);
        }

        /// <summary>
        /// Theoretical update method used for volume fade operation.
        /// </summary>
        /// <param name="deltaTime">Delta time measured between this and previous call.</param>
        private static void Update(float deltaTime)
        {
            float currentVolume = SoundManager.GetVolumeMusic();

            // With no fade in progress the music volume is left alone, so other code may set it
            // freely.
            if (sCurrentVolumeFadeOperation != VolumeFadeOperation.None)
            {
                // At 0.5 per second, a full fade from 0.9 down to the 0.1 floor takes 1.6 seconds,
                // for example 0.8 / 0.5.
                var volumeChange = VOLUME_CHANGE_RATE_PER_SECOND * deltaTime;
                float newVolume = 0;

                if (sCurrentVolumeFadeOperation == VolumeFadeOperation.Increase)
                {
                    // Clamped to the starting volume so it never overshoots. The exact equality
                    // check below works because Min returns that same value once the cap is
                    // reached.
                    newVolume = Mathf.Min(currentVolume + volumeChange, sStartingMusicVolume);

                    if (newVolume == sStartingMusicVolume)
                    {
                        sCurrentVolumeFadeOperation = VolumeFadeOperation.None;
                    }
                }
                else if (sCurrentVolumeFadeOperation == VolumeFadeOperation.Decrease)
                {
                    // Music never goes fully silent; 0.1 is the floor, and Max returns exactly
                    // that value, so the equality check ends the fade.
                    newVolume = Mathf.Max(currentVolume - volumeChange, MINIMUM_VOLUME_POSSIBLE);

                    if (newVolume == MINIMUM_VOLUME_POSSIBLE)
                    {
                        sCurrentVolumeFadeOperation = VolumeFadeOperation.None;
                    }
                }
                else
                {
                    // Do nothing.
                }

                // Update volume for music which is currently played.
                SoundManager.SetVolumeMusic(newVolume);
            }
        }

        /// <summary>
        /// Set operation track variable to a specific operation
        /// depending of the state of the Semaphore.
        /// </summary>
        /// <param name="semaphore">Semaphore which has changed.</param>
        private static void LowerVolumeSemaphoreStateChanged(Semaphore semaphore)
        {
            // Fired by the semaphore on lock changes. Taking the first lock starts a fade down and
            // releasing the last starts a fade back up, replacing any fade still in progress.
            if (semaphore.IsLocked)
            {
                sCurrentVolumeFadeOperation = VolumeFadeOperation.Decrease;
            }
            else
            {
                sCurrentVolumeFadeOperation = VolumeFadeOperation.Increase;
            }
        }

        /// <summary>
        /// Adds lower volume lock to Semaphore.
        /// </summary>
        public static void AddLowerVolumeLock()
        {
            sLowerVolumeSemaphore.AddLock();
        }

        /// <summary>
        /// Removes lower volume lock from Semaphore.
        /// </summary>
        public static void RemoveLowerVolumeLock()
        {
            sLowerVolumeSemaphore.RemoveLock();
        }

        /// <summary>
        /// Removes all the locks that keep the volume lowered,
        /// so the volume goes back up.
        /// </summary>
        public static void RemoveAllLowerLocks()
        {
            // Releases locks one at a time until none remain, so the semaphore settles in its
            // unlocked state and the fade-up begins.
            while (sLowerVolumeSemaphore.IsLocked)
            {
                sLowerVolumeSemaphore.RemoveLock();
            }
        }

        /// <summary>
        /// Returns if the application is currently muted.
        /// </summary>
        /// <returns>Returns if the app is muted.</returns>
        public static bool IsMuted()
        {
            return SoundManager.IsMuted();
        }

        /// <summary>
        /// Mutes/Unmutes the application.
        /// </summary>
        /// <param name="muted">Determines if the app gets muted or unmuted.</param>
        /// <param name="writeToPreferences">Determines if the peldador mute save will be used.</param>
        public static void Mute(bool muted, bool writeToPreferences = true)
        {
            SoundManager.Mute(muted);

            // Pass false for a temporary mute that must not replace the player's saved choice.
            if (writeToPreferences)
            {
                SaveManager.SetIsMuted(muted);
            }
        }

        /// <summary>
        /// Plays a sound for the animation flag given its parameters.
        /// </summary>
        /// <param name="chapterId">The chapter number.</param>
        /// <param name="flagAnimationType">The animation type.</param>
        public static void PlaySoundAnimationFlag(int chapterId, FlagAnimationType flagAnimationType)
        {
            switch (flagAnimationType)
            {
                case FlagAnimationType.Available:

                    SoundManager.PlaySFX("sfx-redflag");
                    break;

                case FlagAnimationType.Blocked:

                    SoundManager.PlaySFX("sfx-skull");
                    break;
            }
        }

        /// <summary>
        /// Plays that clouds are open for coming to a chapter.
        /// </summary>
        public static void PlayCloudsSound()
        {
            SoundManager.PlaySFX("sfx-clouds");
        }

        /// <summary>
        /// Plays the flag rise sound.
        /// </summary>
        public static void PlayFlagRiseSound()
        {
            SoundManager.PlaySFX("sfx-flag-rise");
        }

        /// <summary>
        /// Plays the flag shine sound.
        /// </summary>
        public static void PlayFlagShineSound()
        {
            SoundManager.PlaySFX("sfx-flag-shine");
        }

        /// <summary>
        /// Plays a star note given its type and number.
        /// </summary>
        /// <param name="type">The type of note. Can be "enter" or "stay".</param>
        /// <param name="number">The number of the note.</param>
        /// <see cref="GeometryAnimator"/>
        public static void PlayStarNoteSound(string type, int number)
        {
            // The key is built from the type and number, for example type "enter" and number 2
            // give "sfx-flag-enter-2", so a matching clip must exist for each pair used.
            SoundManager.PlaySFX(string.Format("sfx-flag-{0}-{1}", type, number));
        }

        /// <summary>
        /// Plays the cannon recoil sound.
        /// </summary>
        /// <param name="ammunitionType">The type of ammunition that is going to be shot.</param>
        public static void PlayCannonStartAiming(Type ammunitionType)
        {
            string soundToPlay = null;
            // Exact type match, so a subclass of these ammunitions gets no recoil sound key.
            if (ammunitionType.Equals(typeof(RockAmmunition)))
            {
                soundToPlay = "sfx-bomb-recoil1";
            }
            else if (ammunitionType.Equals(typeof(BombAmmunition)))
            {
                soundToPlay = "sfx-bomb-recoil2";
            }
            else if (ammunitionType.Equals(typeof(FireBombAmmunition)))
            {
                soundToPlay = "sfx-bomb-recoil3";
            }
            else
            {
            }

            SoundManager.PlaySFX(soundToPlay);
        }

        /// <summary>
        /// Plays the canon shot sound.
        /// </summary>
        /// <param name="ammunitionShot">The shot bullet.</param>
        public static void PlayCannonShot(Ammunition ammunitionShot)
        {
            Type ammunitionType = ammunitionShot.GetType();

            string soundToPlay = null;
            // Rock and bomb share one firing sound and only the fire bomb has its own.
            if (ammunitionType.Equals(typeof(RockAmmunition)) || ammunitionType.Equals(typeof(BombAmmunition)))
            {
                soundToPlay = "sfx-fire";
            }
            else if (ammunitionType.Equals(typeof(FireBombAmmunition)))
            {
                soundToPlay = "sfx-fire2";
            }
            else
            {
            }

            SoundManager.PlaySFX(soundToPlay);
        }

        /// <summary>
        /// Plays the explosion sound given the explosion type.
        /// </summary>
        /// <param name="explosionType">The explosion type.</param>
        public static void PlayExplosion(ExplosionTypes explosionType)
        {
            string soundToPlay = null;
            switch (explosionType)
            {
                case ExplosionTypes.WeakExplosion:

                    soundToPlay = "sfx-bullet1";
                    break;

                case ExplosionTypes.MediumExplosion:

                    soundToPlay = "sfx-bullet2";
                    break;

                case ExplosionTypes.HeavyExplosion:

                    soundToPlay = "sfx-bullet3";
                    break;

                default:
                    break;
            }

            SoundManager.PlaySFX(soundToPlay);
        }

        /// <summary>
        /// Plays the character death sound.
        /// </summary>
        /// <param name="character">The character that is dying.</param>
        public static void PlayDeathSound(Character character)
        {
            Type characterType = character.GetType();

            bool isVoiced = false;
            string voiceToPlay = null;
            // Exact type checks, so subclasses of these characters do not match. isVoiced marks
            // the voices that are picked from a sound group.
            if (characterType.Equals(typeof(Soldier)))
            {
                voiceToPlay = "sfx-human-death";
                isVoiced = true;
            }
            else if (characterType.Equals(typeof(Orc)))
            {
                voiceToPlay = "sfx-orc-death";
                isVoiced = true;
            }
            else if (characterType.Equals(typeof(Beholder)))
            {
                voiceToPlay = "sfx-beholder-death";
            }
            else if (characterType.Equals(typeof(MageWithEagle)))
            {
                voiceToPlay = "sfx-eagle-death";
            }
            else if (characterType.Equals(typeof(Crow)))
            {
                voiceToPlay = "sfx-crow-death";
            }
            else if (characterType.Equals(typeof(Golem)))
            {
                voiceToPlay = "sfx-golem-death";
            }
            else if (characterType.Equals(typeof(GreyDwarf)))
            {
                isVoiced = true;
                voiceToPlay = "sfx-dwarf-death";
            }
            else if (characterType.Equals(typeof(Villager)))
            {
                isVoiced = true;
                voiceToPlay = "sfx-villager-death";
            }
            else if (characterType.Equals(typeof(GreyDwarfStatue)))
            {
                voiceToPlay = "sfx-statue-death";
            }
            else if (characterType.Equals(typeof(AlliedBalloon)))
            {
                voiceToPlay = "sfx-baloon-death";
            }
            else if (characterType.Equals(typeof(Gnome)))
            {
                voiceToPlay = "sfx-goblin-death";
            }
            else
            {
            }

            // Use capped SFXs in case of a character voices sound.
            SoundManager.PlayCappedSFX(isVoiced ? SoundManager.LoadFromGroup(voiceToPlay) : SoundManager.Load(voiceToPlay), voiceToPlay);
        }

        /// <summary>
        /// Plays the golem damage sound because it has no own
        /// death sound.
        /// </summary>
        public static void PlayGolemDamage()
        {
            SoundManager.PlaySFX("sfx-golem-damage");
        }

        /// <summary>
        /// Plays the machine parts of the shield opening.
        /// </summary>
        public static void PlayShieldUpSound()
        {
            SoundManager.PlaySFX("sfx-shield-up");
        }

        /// <summary>
        /// Plays the click sound of the target.
        /// </summary>
        public static void PlayTargetSound()
        {
            SoundManager.PlaySFX("sfx-target");
        }

        /// <summary>
        /// Plays the shield break sound depending on the character.
        /// </summary>
        /// <param name="character">The character whose shield is broken.</param>
        public static void PlayShieldBreakSound(Character character)
        {
            string soundToPlay = null;
            // Uses "is", unlike the type checks above, so subclasses also match here. Other
            // characters leave the key null.
            if (character is Soldier ||
                character is AlliedBalloon)
            {
                soundToPlay = "sfx-shield-break";
            }
            else if (character is Villager)
            {
                soundToPlay = "sfx-villager-shieldbreak";
            }
            else if (character is MageWithEagle)
            {
                soundToPlay = "sfx-mage-shieldbreak";
            }

            SoundManager.PlaySFX(soundToPlay);
        }

        /// <summary>
        /// Plays the game over sound depending on the result.
        /// </summary>
        /// <param name="won">If you won the game.</param>
        public static void PlayGameEndedSound(bool won)
        {
            string soundToPlay = null;
            if (won)
            {
                soundToPlay = "sfx-game-over-success";
            }
            else
            {
                soundToPlay = "sfx-game-over-fail";
            }

            // Ducks only the music, down to 0.2, for this result sound; all other arguments are
            // given explicitly so that ducking can be set.
            SoundManager.PlaySFX(soundToPlay, false, 0.0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.OnlyDuckMusic, 0.2f, 1f);
        }

        /// <summary>
        /// Plays the correct star sound index.
        /// </summary>
        /// <param name="indexOfStar">The index of the star.</param>
        public static void PlayStarSound(int indexOfStar)
        {
            string soundToPlay = string.Format("sfx-game-over-star-{0}", indexOfStar);

            SoundManager.PlaySFX(soundToPlay);
        }

        /// <summary>
        /// Plays the loot box open sound.
        /// </summary>
        public static void PlayLockOpenSound()
        {
            SoundManager.PlaySFX("sfx-lock-open");
        }

        /// <summary>
        /// Plays the appareance of a new aura.
        /// </summary>
        public static void PlayAuraSound()
        {
            SoundManager.PlaySFX("sfx-unlock");
        }

        /// <summary>
        /// Plays the lossing of a star.
        /// </summary>
        public static void PlayStarLossSound()
        {
            SoundManager.PlaySFX("sfx-star-loss");
        }

        /// <summary>
        /// Theoretical sound play method for beholder explosion.
        /// </summary>
        public static void PlayArcaneExplosionSound()
        {
            SoundManager.PlaySFX("sfx-beholder-explosion");
        }

        /// <summary>
        /// Plays an specific sound when player interacts with a button.
        /// </summary>
        /// <param name="isDown">Determines wether user has pressed (down) or released (up) a button.</param>
        public static void PlayButtonEffect(bool isDown)
        {
            SoundManager.PlaySFX(isDown ? "sfx-btn-down" : "sfx-btn-up");
        }

        /// <summary>
        /// Plays an specific sound when sliding panels in and out.
        /// </summary>
        /// <param name="isEntering">Determines wether is entering or geting out.</param>
        public static void PlaySlideEffect(bool isEntering)
        {
            SoundManager.PlaySFX(isEntering ? "sfx-slide-in" : "sfx-slide-out");
        }

        /// <summary>
        /// Plays the game start sound.
        /// </summary>
        public static void PlayGameStart()
        {
            SoundManager.PlaySFX("sfx-game-start");
        }

        /// <summary>
        /// Plays the flag click sound.
        /// </summary>
        public static void PlayFlagClick()
        {
            SoundManager.PlaySFX("sfx-flag-click");
        }

        /// <summary>
        /// Plays the store panel sound.
        /// </summary>
        /// <param name="isOpening">Is the panel opening?</param>
        /// <see cref="BuyElementItem"/>
        /// <see cref="BuyDiamondsItem"/>
        public static void PlayStoreSound(bool isOpening)
        {
            // isOpening is not used; opening and closing play the same sound.
            SoundManager.PlaySFX("sfx-store-open");
        }

        /// <summary>
        /// Plays the diamonds spoon effect sound.
        /// </summary>
        /// <see cref="DiamondSpoonComponent"/>
        public static void PlayDiamondEffect()
        {
            SoundManager.PlaySFX("sfx-diamond");
        }

        /// <summary>
        /// Plays the diamonds arrival at zero effect sound.
        /// </summary>
        /// <see cref="DiamondSpoonComponent"/>
        public static void PlayDiamondArrivalEffect()
        {
            SoundManager.PlaySFX("sfx-diamond-counter");
        }

        /// <summary>
        /// Plays the diamond drop sound.
        /// </summary>
        public static void PlayDiamondDrop()
        {
            SoundManager.PlaySFX("sfx-diamond-drop");
        }

        /// <summary>
        /// Plays the map music.
        /// </summary>
        public static void PlayMapMusic()
        {
            // The crossfade is switched on only while this music call is made and off again
            // afterwards, so other music changes switch without one.
            RestoreCrossfade();
            SoundManager.Play(MusicsDatabase.Instance.Entries.GetAudioClip("NTO-map-music-intro"), false, () =>
            {
                // Prevent looped music loaded after the scene has changed.
                if (Application.loadedLevelName.Equals(Scenes.Map.ToString()))
                {
                    // The loop clip is started without a crossfade once the intro ends, and only
                    // if the map scene is still loaded.
                    SoundManager.PlayImmediately(MusicsDatabase.Instance.Entries.GetAudioClip("NTO-map-music-loop"), true);
                }
            });
            RemoveCrossfade();
        }

        /// <summary>
        /// Plays the gameplay music for the given chapter.
        /// </summary>
        /// <param name="chapter">The chapter number.</param>
        public static void PlayGameplayMusic(ChapterIdentification chapter)
        {
            RestoreCrossfade();

            AudioClip intro = MusicsDatabase.Instance.Entries.GetAudioClip(string.Format("bgm-chapter{0}", chapter.ChapterId));
            AudioClip loop = MusicsDatabase.Instance.Entries.GetAudioClip(string.Format("bgm-chapter{0}-loop", chapter.ChapterId));

            // If this chapter's intro or loop is already playing, nothing is done, so reloading a
            // level does not restart its music.
            if (SoundManager.GetCurrentSong() != intro)
            {
                // With no loop clip, the intro is played on loop instead.
                if (loop == null || SoundManager.GetCurrentSong() != loop)
                {
                    if (loop == null)
                    {
                        SoundManager.Play(intro, true);
                    }
                    else
                    {
                        SoundManager.Play(intro, false, () =>
                        {
                            // Prevent looped music loaded after the scene has changed.
                            if (LevelNameProcessor.IsGameplayLevel(Application.loadedLevelName))
                            {
                                    // The loop clip is started only if a gameplay level is still
                                    // loaded when the intro ends.
                                    SoundManager.PlayImmediately(loop, true);
                                }
                        });
                    }
                }
            }

            RemoveCrossfade();
        }

        /// <summary>
        /// Plays the scroll sound of the fused bomb.
        /// </summary>
        public static void PlayBombScroll()
        {
            SoundManager.PlaySFX("sfx-bomb-scroll");
        }

        /// <summary>
        /// Plays the bomb danger sound.
        /// </summary>
        public static void PlayBombDanger()
        {
            SoundManager.PlaySFX("sfx-bomb-final");
        }

        /// <summary>
        /// Plays the sound for when an item is bought. 
        /// </summary>
        public static void PlayBoughtSound()
        {
            SoundManager.PlaySFX("sfx-bought");
        }

        /// <summary>
        /// Plays the equip sound for a specific store item.
        /// </summary>
        /// <param name="skinStoreItem">The store item that has been selected.</param>
        public static void PlayEquipSound(SkinStoreItem skinStoreItem)
        {
            // Only hats and cannons have equip sounds; other skin items play nothing.
            if (skinStoreItem is HatStoreItem)
            {
                SoundManager.PlaySFX("sfx-hat-equip");
            }
            else if (skinStoreItem is CannonStoreItem)
            {
                SoundManager.PlaySFX("sfx-canon-equip");
            }
            else
            {
            }
        }

        /// <summary>
        /// Call this method when showing a message about not having sth to do.
        /// </summary>
        public static void PlayClickFailSound()
        {
            SoundManager.PlaySFX("sfx-click-fail");
        }

        /// <summary>
        /// Plays the sound when the king is thinking and the gnome approaches.
        /// </summary>
        public static void PlayGnomeIn()
        {
            SoundManager.PlaySFX("sfx-gnome-in");
        }

        /// <summary>
        /// Plays the sound when the gnome appears and the king is speaking.
        /// </summary>
        public static void PlayGnomeOut()
        {
            SoundManager.PlaySFX("sfx-gnome-out");
        }

        /// <summary>
        /// Plays the sound when the king is speaking and it's gnome's turn to speak
        /// and vice-versa.
        /// </summary>
        public static void PlayGnomeTransition()
        {
            SoundManager.PlaySFX("sfx-gnome-transition");
        }

        /// <summary>
        /// Plays the king's speech that always keeps a specific length,
        /// because it's looped during the game over dialog. 
        /// </summary>
        public static void PlayKingSpeech()
        {
            // Taken from a group, so each call may pick a different clip.
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("sfx-king-speech"));
        }

        /// <summary>
        /// Fade operation states.
        /// </summary>
        private enum VolumeFadeOperation
        {
            None,
            Increase,
            Decrease
        }
    }
}
