using System;
using System.Collections.Generic;
using UnityEngine;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.Utils;
using peldador.MedievalToyWars.Levels;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Game constants.
	/// </summary>
	internal static class GameConstants
	{
		/// <summary>
		/// The application name.
		/// </summary>
		internal const string APP_NAME = "Tiny Empire";

		/// <summary>
		/// The save encryption key.
		/// </summary>
		internal const string SAVE_KEY = "YOUR_SAVE_KEY";

		/// <summary>
		/// The save encryption vector.
		/// </summary>
		internal const string SAVE_VECTOR = "YOUR_SAVE_VECTOR";

		/// <summary>
		/// The save encryption salt.
		/// </summary>
		internal const string SAVE_SALT = "YOUR_SAVE_SALT";

		/// <summary>
		/// The game id the settings server knows the game by.
		/// </summary>
		internal const string CLOUD_GAME_ID = "peldador";

		/// <summary>
		/// The settings server's host: this machine's stand-in (stubs/SettingsServer), which the player starts.
		/// </summary>
		internal const string CLOUD_HOST = "127.0.0.1:8917";

		/// <summary>
		/// The Unity Ads zone identifier.
		/// </summary>
		internal const string UNITY_ADS_ZONE_ID = "rewardedVideoZone";

		/// <summary>
		/// The interstitial cooldown.
		/// </summary>
		internal const float INTERSTITIAL_COOLDOWN = 120f;

		/// <summary>
		/// The maximum number of videos in a row.
		/// </summary>
		internal const int MAX_NUMBER_OF_VIDEOS_IN_A_ROW = 2;

		/// <summary>
		/// The number of videos in a slot.
		/// </summary>
		internal const int NUMBER_OF_VIDEOS_IN_SLOT = 10;

		/// <summary>
		/// The target width.
		/// </summary>
		internal const int TARGET_WIDTH = 1136;

		/// <summary>
		/// The target height.
		/// </summary>
		internal const int TARGET_HEIGHT = 640;

		/// <summary>
		/// The target ortographic size.
		/// </summary>
		internal const float TARGET_ORTOGRAPHIC_SIZE = 1f;

		/// <summary>
		/// The default frame rate.
		/// </summary>
		internal const int DEFAULT_FRAME_RATE = 60;

		/// <summary>
		/// The default hat name.
		/// </summary>
		internal const string DEFAULT_HAT_NAME = "NORMAL";

		/// <summary>
		/// The default cannon name.
		/// </summary>
		internal const string DEFAULT_CANNON_NAME = "NORMAL";

		/// <summary>
		/// The default crossfade duration.
		/// </summary>
		internal const float DEFAULT_CROSSFADE_DURATION = 1.5f;

		/// <summary>
		/// The lowered music volume.
		/// </summary>
		internal const float LOWERED_MUSIC_VOLUME = 0.1f;

		/// <summary>
		/// The volume fade velocity.
		/// </summary>
		internal const float VOLUME_FADE_VELOCITY = 0.5f;

		/// <summary>
		/// The default music volume.
		/// </summary>
		internal const float DEFAULT_MUSIC_VOLUME = 0.9f;

		/// <summary>
		/// The default typing delay.
		/// </summary>
		internal const float DEFAULT_TYPING_DELAY = 0.0125f;

		/// <summary>
		/// The default timeout.
		/// </summary>
		internal const float DEFAULT_TIMEOUT = 10f;

		/// <summary>
		/// The GUI shine star interval.
		/// </summary>
		internal const float GUI_SHINE_STAR_INTERVAL = 5f;

		/// <summary>
		/// The GUI shine diamond interval.
		/// </summary>
		internal const float GUI_SHINE_DIAMOND_INTERVAL = 5f;

		/// <summary>
		/// The video lock shine interval.
		/// </summary>
		internal const float VIDEO_LOCK_SHINE_INTERVAL = 5f;

		/// <summary>
		/// The shine time offset minimum.
		/// </summary>
		internal const float SHINE_TIME_OFFSET_MINIMUM = 0f;

		/// <summary>
		/// The shine time offset maximum.
		/// </summary>
		internal const float SHINE_TIME_OFFSET_MAXIMUM = 1f;

		/// <summary>
		/// The minimum squared magnitude launch velocity.
		/// </summary>
		internal const float MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY = 2.5f;

		/// <summary>
		/// The maximum squared magnitude launch velocity.
		/// </summary>
		internal const float MAXIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY = 14f;

		/// <summary>
		/// The ending size line renderer trajectory.
		/// </summary>
		internal const float ENDING_SIZE_LINE_RENDERER_TRAJECTORY = 0.01f;

		/// <summary>
		/// The material line renderer trajectory.
		/// </summary>
		internal const string MATERIAL_LINE_RENDERER_TRAJECTORY = "TrajectoryLineMaterial";

		/// <summary>
		/// The interval to draw trajectory.
		/// </summary>
		internal const float INTERVAL_TO_DRAW_TRAJECTORY = 0.1f;

		/// <summary>
		/// The trajectory animation frames per second.
		/// </summary>
		internal const float TRAJECTORY_ANIMATION_FRAMES_PER_SECOND = 10f;

		/// <summary>
		/// The x touch point multiplier.
		/// </summary>
		internal const float X_TOUCH_POINT_MULTIPLIER = 2.025f;

		/// <summary>
		/// The y touch point multiplier.
		/// </summary>
		internal const float Y_TOUCH_POINT_MULTIPLIER = 2.25f;

		/// <summary>
		/// The y touch point minimum.
		/// </summary>
		internal const float Y_TOUCH_POINT_MINIMUM = 0.5f;

		/// <summary>
		/// The y touch point maximum.
		/// </summary>
		internal const float Y_TOUCH_POINT_MAXIMUM = 0.7f;

		/// <summary>
		/// The number of explosions in pool.
		/// </summary>
		internal const int NUMBER_OF_EXPLOSIONS_IN_POOL = 5;

		/// <summary>
		/// The default mass.
		/// </summary>
		internal const float DEFAULT_MASS = 0.5f;

		/// <summary>
		/// The default explosion force.
		/// </summary>
		internal const float DEFAULT_EXPLOSION_FORCE = 1.2f;

		/// <summary>
		/// The force radius multiplier.
		/// </summary>
		internal const float FORCE_RADIUS_MULTIPLIER = 4f;

		/// <summary>
		/// The explosion radius modifier.
		/// </summary>
		internal const float EXPLOSION_RADIUS_MODIFIER = 10f;

		/// <summary>
		/// The upwards modifier.
		/// </summary>
		internal const float UPWARDS_MODIFIER = 0.1f;

		/// <summary>
		/// The minimum torque rotation.
		/// </summary>
		internal const float MINIMUM_TORQUE_ROTATION = -50f;

		/// <summary>
		/// The maximum torque rotation.
		/// </summary>
		internal const float MAXIMUM_TORQUE_ROTATION = 50f;

		/// <summary>
		/// The deselected bomb pool size.
		/// </summary>
		internal const int DESELECTED_BOMB_POOL_SIZE = 5;

		/// <summary>
		/// The z position of deselected bomb.
		/// </summary>
		internal const float Z_POSITION_OF_DESELECTED_BOMB = -0.01f;

		/// <summary>
		/// The z position of selected bomb.
		/// </summary>
		internal const float Z_POSITION_OF_SELECTED_BOMB = -0.03f;

		/// <summary>
		/// The time to move bombs.
		/// </summary>
		internal const float TIME_TO_MOVE_BOMBS = 0.3f;

		/// <summary>
		/// The time to fadeout bombs.
		/// </summary>
		internal const float TIME_TO_FADEOUT_BOMBS = 0.1f;

		/// <summary>
		/// The y dislocation for bomb selector enter.
		/// </summary>
		internal const float Y_DISLOCATION_FOR_BOMB_SELECTOR_ENTER = 0.03f;

		/// <summary>
		/// The y dislocation for bomb container exit.
		/// </summary>
		internal const float Y_DISLOCATION_FOR_BOMB_CONTAINER_EXIT = 0.05f;

		/// <summary>
		/// The disabled consumable alpha.
		/// </summary>
		internal const float DISABLED_CONSUMABLE_ALPHA = 0.2745f;

		/// <summary>
		/// The spacing between consumables.
		/// </summary>
		internal const float SPACING_BETWEEN_CONSUMABLES = 0.03f;

		/// <summary>
		/// The skull move start shake time.
		/// </summary>
		internal const float SKULL_MOVE_START_SHAKE_TIME = 0.3f;

		/// <summary>
		/// The skull move final time.
		/// </summary>
		internal const float SKULL_MOVE_FINAL_TIME = 0.4f;

		/// <summary>
		/// The skull move y shake.
		/// </summary>
		internal const float SKULL_MOVE_Y_SHAKE = 0.03f;

		/// <summary>
		/// The button force to map sprite index.
		/// </summary>
		internal const int BT_FORCE_TO_MAP_SPRITE_INDEX = 114;

		/// <summary>
		/// The button map index.
		/// </summary>
		internal const int BT_MAP_INDEX = 20;

		/// <summary>
		/// The material debug explosion radius.
		/// </summary>
		internal const string MATERIAL_DEBUG_EXPLOSION_RADIUS = "DebugSphereRadius";

		/// <summary>
		/// The life time debug sphere radius.
		/// </summary>
		internal const float LIFE_TIME_DEBUG_SPHERE_RADIUS = 2f;

		/// <summary>
		/// The collected stars format.
		/// </summary>
		internal const string COLLECTED_STARS_FORMAT = "{0}/{1}";

		/// <summary>
		/// The mage shield idle animation interval.
		/// </summary>
		internal const float MAGE_SHIELD_IDLE_ANIMATION_INTERVAL = 1f;

		/// <summary>
		/// The diamond quantity effect z position offset.
		/// </summary>
		internal const float DIAMOND_QUANTITY_EFFECT_Z_POSITION_OFFSET = -0.01f;

		/// <summary>
		/// The diamond quantity move y offset.
		/// </summary>
		internal const float DIAMOND_QUANTITY_MOVE_Y_OFFSET = 0.13f;

		/// <summary>
		/// The diamond quantity move y time.
		/// </summary>
		internal const float DIAMOND_QUANTITY_MOVE_Y_TIME = 0.6f;

		/// <summary>
		/// The diamond quantity fade out time.
		/// </summary>
		internal const float DIAMOND_QUANTITY_FADE_OUT_TIME = 0.3f;

		/// <summary>
		/// The mine diamond HUD particle spawn interval.
		/// </summary>
		internal const float MINE_DIAMOND_HUD_PARTICLE_SPAWN_INTERVAL = 0.08f;

		/// <summary>
		/// The diamond HUD particle z position.
		/// </summary>
		internal const float DIAMOND_HUD_PARTICLE_Z_POSITION = 3f;

		/// <summary>
		/// The diamond HUD particle move time.
		/// </summary>
		internal const float DIAMOND_HUD_PARTICLE_MOVE_TIME = 0.6f;

		/// <summary>
		/// The mine local notification icon.
		/// </summary>
		internal const string MINE_LOCAL_NOTIFICATION_ICON = "ic_stat_icon_notification";

		/// <summary>
		/// The mine local notification large icon.
		/// </summary>
		internal const string MINE_LOCAL_NOTIFICATION_LARGE_ICON = "ic_notification_large";

		/// <summary>
		/// The lost aura sprite name.
		/// </summary>
		internal const string LOST_AURA_SPRITE_NAME = "gradiente_gameover";

		/// <summary>
		/// The win aura sprite name.
		/// </summary>
		internal const string WIN_AURA_SPRITE_NAME = "gradiente_gamwin";

		/// <summary>
		/// The lost mark sprite name.
		/// </summary>
		internal const string LOST_MARK_SPRITE_NAME = "lost_mark";

		/// <summary>
		/// The win mark sprite name.
		/// </summary>
		internal const string WIN_MARK_SPRITE_NAME = "won_mark";

		/// <summary>
		/// The coin breaking disappear time.
		/// </summary>
		internal const float COIN_BREAKING_DISAPPEAR_TIME = 0.2f;

		/// <summary>
		/// The coin breaking z position.
		/// </summary>
		internal const float COIN_BREAKING_Z_POSITION = 6f;

		/// <summary>
		/// The coin breaking multiple spacing.
		/// </summary>
		internal const float COIN_BREAKING_MULTIPLE_SPACING = 0.05f;

		/// <summary>
		/// The shine padlock interval.
		/// </summary>
		internal const float SHINE_PADLOCK_INTERVAL = 5f;

		/// <summary>
		/// The space between buttons in popup.
		/// </summary>
		internal const float SPACE_BETWEEN_BUTTONS_IN_POPUP = 0.01f;

		/// <summary>
		/// The king x dislocation.
		/// </summary>
		internal const float KING_X_DISLOCATION = 0.12f;

		/// <summary>
		/// The space between store items.
		/// </summary>
		internal const float SPACE_BETWEEN_STORE_ITEMS = 0.08f;

		/// <summary>
		/// The tutorial title localized string format.
		/// </summary>
		internal const string TUTORIAL_TITLE_LOCALIZED_STRING_FORMAT = "TUTORIAL_{0}_TITLE";

		/// <summary>
		/// The tutorial localized string format.
		/// </summary>
		internal const string TUTORIAL_LOCALIZED_STRING_FORMAT = "TUTORIAL_{0}";

		/// <summary>
		/// The tutorial animation y position.
		/// </summary>
		internal const float TUTORIAL_ANIMATION_Y_POSITION = -0.0765208f;

		/// <summary>
		/// The tutorial animation z position.
		/// </summary>
		internal const float TUTORIAL_ANIMATION_Z_POSITION = -0.02f;

		/// <summary>
		/// The loading forced time.
		/// </summary>
		internal const float LOADING_FORCED_TIME = 1f;

		/// <summary>
		/// The horn off sprite index.
		/// </summary>
		internal const int BERRANTE_OFF_INDEX = 34;

		/// <summary>
		/// The horn on sprite index.
		/// </summary>
		internal const int BERRANTE_ON_INDEX = 32;

		/// <summary>
		/// The notification off sprite index.
		/// </summary>
		internal const int NOTIFICATION_OFF_INDEX = 56;

		/// <summary>
		/// The notification on sprite index.
		/// </summary>
		internal const int NOTIFICATION_ON_INDEX = 55;

		/// <summary>
		/// The tutorial hand fade in time.
		/// </summary>
		internal const float TUTORIAL_HAND_FADE_IN_TIME = 0.2f;

		/// <summary>
		/// The tutorial hand fade out time.
		/// </summary>
		internal const float TUTORIAL_HAND_FADE_OUT_TIME = 0.3f;

		/// <summary>
		/// The tutorial hand stayed alpha time.
		/// </summary>
		internal const float TUTORIAL_HAND_STAYED_ALPHA_TIME = 0.3f;

		/// <summary>
		/// The tutorial hand transition alpha time.
		/// </summary>
		internal const float TUTORIAL_HAND_TRANSITION_ALPHA_TIME = 0.5f;

		/// <summary>
		/// The tutorial panels remove time.
		/// </summary>
		internal const float TUTORIAL_PANELS_REMOVE_TIME = 0.75f;

		/// <summary>
		/// The tutorial paper open time.
		/// </summary>
		internal const float TUTORIAL_PAPER_OPEN_TIME = 0.333f;

		/// <summary>
		/// The tutorial title y dislocation.
		/// </summary>
		internal const float TUTORIAL_TITLE_Y_DISLOCATION = 0.1f;

		/// <summary>
		/// The tutorial title y dislocation moment percent.
		/// </summary>
		internal const float TUTORIAL_TITLE_Y_DISLOCATION_MOMENT_PERCENT = 0.65f;

		/// <summary>
		/// The splash delay.
		/// </summary>
		internal const float SPLASH_DELAY = 2f;

		/// <summary>
		/// The z position on die.
		/// </summary>
		internal const float Z_POSITION_ON_DIE = 8.3f;

		/// <summary>
		/// The flag idle minimum random time.
		/// </summary>
		internal const float FLAG_IDLE_MINIMUM_RANDOM_TIME = 8f;

		/// <summary>
		/// The flag idle maximum random time.
		/// </summary>
		internal const float FLAG_IDLE_MAXIMUM_RANDOM_TIME = 20f;

		/// <summary>
		/// The next level indicator y offset.
		/// </summary>
		internal const float NEXT_LEVEL_INDICATOR_Y_OFFSET = 0.03f;

		/// <summary>
		/// The video locked indicator y offset.
		/// </summary>
		internal const float VIDEO_LOCKED_INDICATOR_Y_OFFSET = 0.03f;

		/// <summary>
		/// The next level indicator z position.
		/// </summary>
		internal const float NEXT_LEVEL_INDICATOR_Z_POSITION = -1f;

		/// <summary>
		/// The video locked indicator z position.
		/// </summary>
		internal const float VIDEO_LOCKED_INDICATOR_Z_POSITION = -1f;

		/// <summary>
		/// The bird fade time.
		/// </summary>
		internal const float BIRD_FADE_TIME = 0.3f;

		/// <summary>
		/// The number of diamonds to spawn.
		/// </summary>
		internal const int NUMBER_OF_DIAMONDS_TO_SPAWN = 25;

		/// <summary>
		/// The time to update diamond counter.
		/// </summary>
		internal const float TIME_TO_UPDATE_DIAMOND_COUNTER = 0.2f;

		/// <summary>
		/// The delay to close diamond reward view.
		/// </summary>
		internal const float DELAY_TO_CLOSE_DIAMOND_REWARD_VIEW = 1f;

		/// <summary>
		/// The outer aura rotation per second.
		/// </summary>
		internal const float OUTER_AURA_ROTATION_PER_SECOND = 10f;

		/// <summary>
		/// The outer aura maximum scale multiplier.
		/// </summary>
		internal const float OUTER_AURA_MAXIMUM_SCALE_MULTIPLIER = 1.2f;

		/// <summary>
		/// The clouds fade out time.
		/// </summary>
		internal const float CLOUDS_FADE_OUT_TIME = 1f;

		/// <summary>
		/// The video reward initial cooldown.
		/// </summary>
		internal const float VIDEO_REWARD_INITIAL_COOLDOWN = 120f;

		/// <summary>
		/// The video reward maximum cooldown.
		/// </summary>
		internal const float VIDEO_REWARD_MAXIMUM_COOLDOWN = 420f;

		/// <summary>
		/// The video reward cooldown increment per cancel.
		/// </summary>
		internal const float VIDEO_REWARD_COOLDOWN_INCREMENT_PER_CANCEL = 90f;

		/// <summary>
		/// The video reward offering time the first time.
		/// </summary>
		internal const float VIDEO_REWARD_OFFERING_TIME_FIRST_TIME = 4f;

		/// <summary>
		/// The video reward offering time.
		/// </summary>
		internal const float VIDEO_REWARD_OFFERING_TIME = 2f;

		/// <summary>
		/// The gnome number of diamonds per kill.
		/// </summary>
		internal const int GNOME_NUMBER_OF_DIAMONDS_PER_KILL = 30;

		/// <summary>
		/// The gnome time to show sprite.
		/// </summary>
		internal const float GNOME_TIME_TO_SHOW_SPRITE = 0.7f;

		/// <summary>
		/// The gnome time to advise escape.
		/// </summary>
		internal const float GNOME_TIME_TO_ADVISE_ESCAPE = 4f;

		/// <summary>
		/// The gnome time to escape after advise.
		/// </summary>
		internal const float GNOME_TIME_TO_ESCAPE_AFTER_ADVISE = 4f;

		/// <summary>
		/// The gnome maximum chance to appear.
		/// </summary>
		internal const float GNOME_MAXIMUM_CHANCE_TO_APPEAR = 0.1f;

		/// <summary>
		/// The gnome cooldown in seconds on appearance.
		/// </summary>
		internal const int GNOME_COOLDOWN_IN_SECONDS_ON_APPEARANCE = 60;

		/// <summary>
		/// The gnome cooldown in seconds on kill.
		/// </summary>
		internal const int GNOME_COOLDOWN_IN_SECONDS_ON_KILL = 18000;

		/// <summary>
		/// The gnome come in effect z offset.
		/// </summary>
		internal const float GNOME_COME_IN_EFFECT_Z_OFFSET = 0.0001f;

		/// <summary>
		/// The diamond box z offset.
		/// </summary>
		internal const float DIAMOND_BOX_Z_OFFSET = 0.0002f;

		/// <summary>
		/// The orc diamond drop cooldown in seconds.
		/// </summary>
		internal const float ORC_DIAMOND_DROP_COOLDOWN_IN_SECONDS = 30f;

		/// <summary>
		/// The orc diamond drop chance.
		/// </summary>
		internal const float ORC_DIAMOND_DROP_CHANCE = 0.05f;

		/// <summary>
		/// The orc diamond drop quantity.
		/// </summary>
		internal const float ORC_DIAMOND_DROP_QUANTITY = 5f;

		/// <summary>
		/// The diamond box diamond offset.
		/// </summary>
		internal const float DIAMOND_BOX_DIAMOND_OFFSET = 0.02f;

		/// <summary>
		/// The diamond box diamond animation time.
		/// </summary>
		internal const float DIAMOND_BOX_DIAMOND_ANIMATION_TIME = 0.5f;

		/// <summary>
		/// The diamond box y drop offset.
		/// </summary>
		internal const float DIAMOND_BOX_Y_DROP_OFFSET = 0.134f;

		/// <summary>
		/// The currency sprite name format.
		/// </summary>
		internal const string CURRENCY_SPRITE_NAME_FORMAT = "{0}Coin_Frame00";

		/// <summary>
		/// The flag number indicator color change time.
		/// </summary>
		internal const float FLAG_NUMBER_INDICATOR_COLOR_CHANGE_TIME = 0.8f;

		/// <summary>
		/// The tremble effect shake x.
		/// </summary>
		internal const float TREMBLE_EFFECT_SHAKE_X = 0.15f;

		/// <summary>
		/// The tremble effect shake y.
		/// </summary>
		internal const float TREMBLE_EFFECT_SHAKE_Y = 0.1f;

		/// <summary>
		/// The tremble effect number of shakes.
		/// </summary>
		internal const int TREMBLE_EFFECT_NUMBER_OF_SHAKES = 12;

		/// <summary>
		/// The tremble effect shake time x.
		/// </summary>
		internal const float TREMBLE_EFFECT_SHAKE_TIME_X = 0.05f;

		/// <summary>
		/// The tremble effect shake time y.
		/// </summary>
		internal const float TREMBLE_EFFECT_SHAKE_TIME_Y = 0.03f;

		/// <summary>
		/// The map indicator z position.
		/// </summary>
		internal const float MAP_INDICATOR_Z_POSITION = 4f;

		/// <summary>
		/// The map indicator top offset.
		/// </summary>
		internal const float MAP_INDICATOR_TOP_OFFSET = 0.32f;

		/// <summary>
		/// The map indicator bottom offset.
		/// </summary>
		internal const float MAP_INDICATOR_BOTTOM_OFFSET = 0f;

		/// <summary>
		/// The map indicator left offset.
		/// </summary>
		internal const float MAP_INDICATOR_LEFT_OFFSET = 0f;

		/// <summary>
		/// The map indicator right offset.
		/// </summary>
		internal const float MAP_INDICATOR_RIGHT_OFFSET = 0f;

		/// <summary>
		/// The map indicator sprite blink time.
		/// </summary>
		internal const float MAP_INDICATOR_SPRITE_BLINK_TIME = 0.5f;

		/// <summary>
		/// The map indicator collider increment x.
		/// </summary>
		internal const float MAP_INDICATOR_COLLIDER_INCREMENT_X = 0.05f;

		/// <summary>
		/// The map indicator collider increment y.
		/// </summary>
		internal const float MAP_INDICATOR_COLLIDER_INCREMENT_Y = 0.05f;

		/// <summary>
		/// The explosion radius scale time.
		/// </summary>
		internal const float EXPLOSION_RADIUS_SCALE_TIME = 0.2f;

		/// <summary>
		/// The explosion radius starting size percentage.
		/// </summary>
		internal const float EXPLOSION_RADIUS_STARTING_SIZE_PERCENTAGE = 0.5f;

		/// <summary>
		/// The explosion radius size increment percentage.
		/// </summary>
		internal const float EXPLOSION_RADIUS_SIZE_INCREMENT_PERCENTAGE = 0.2f;

		/// <summary>
		/// The reference coin pack to calculate free gems.
		/// </summary>
		internal const ShopPackages REFERENCE_COIN_PACK_TO_CALCULATE_FREE_GEMS = ShopPackages.PileOfGems;

		/// <summary>
		/// The days to show sale.
		/// </summary>
		internal const int DAYS_TO_SHOW_SALE = 1;

		/// <summary>
		/// The days to show sale again.
		/// </summary>
		internal const int DAYS_TO_SHOW_SALE_AGAIN = 2;

		// <summary>
		/// The cooldown between the 10 videos offering (in ticks).
		/// </summary>
		internal static readonly long VIDEO_COOLDOWN_IN_TICKS = new TimeSpan(0, NUMBER_OF_VIDEOS_IN_SLOT, 0, 0).Ticks;
		
		/// <summary>
		/// The scale and time for currency icon scale animation.
		/// </summary>
		internal static readonly TimeAndScale[] TIME_AND_SCALE_CURRENCY_ICON_SCALE_ANIMATION = new TimeAndScale[2]
		{
			new TimeAndScale(0.1f, new Vector3(3.5f, 3.5f, 1.0f)),
			new TimeAndScale(0.2f ,new Vector3(2.0f, 2.0f, 1.0f))
		};
		
		/// <summary>
		/// The starting color available line renderer trajectory.
		/// </summary>
		internal static readonly Color STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN = new Color(1f, 0.7529f, 0.0157f, 1f);
		
		/// <summary>
		/// The ending color available line renderer trajectory.
		/// </summary>
		internal static readonly Color ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN = new Color(1f, 0.5098f, 0.0157f, 1f);
		
		/// <summary>
		/// The starting color available line renderer trajectory.
		/// </summary>
		/// <remarks>Used when releasing and squared magnitude equals the maximum.</remarks>
		internal static readonly Color STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX = Color.red;
		
		/// <summary>
		/// The ending color available line renderer trajectory.
		/// </summary>
		/// <remarks>Used when releasing and squared magnitude equals the maximum.</remarks>
		internal static readonly Color ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX = Color.red;
		
		/// <summary>
		/// The starting color unavailable line renderer trajectory.
		/// </summary>
		internal static readonly Color STARTING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY = new Color(Color.black.r, Color.black.g, Color.black.b, 0.5f);
		
		/// <summary>
		/// The ending color unavailable line renderer trajectory.
		/// </summary>
		internal static readonly Color ENDING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0.5f);

		/// <summary>
		/// The trajectory configurations.
		/// </summary>
		internal static readonly Dictionary<Type, TrajectoryConfiguration> TRAJECTORY_CONFIGURATIONS = new Dictionary<Type, TrajectoryConfiguration>();

		/// <summary>
		/// The time and scale for selected bomb animation.
		/// </summary>
		internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION = new TimeAndScale[2]
		{
			new TimeAndScale(0.1f, new Vector3(2.4f, 2.4f, 1.0f)),
			new TimeAndScale(0.2f ,new Vector3(2.0f, 2.0f, 1.0f))
		};
		
		/// <summary>
		/// The animations times for bomb selector enter.
		/// </summary>
		internal static readonly float[] ANIMATIONS_TIMES_FOR_BOMB_SELECTOR_ENTER = new float[3] { TIME_TO_MOVE_BOMBS, 0.4f, 0.6f };
		
		/// <summary>
		/// The animations times for bomb container exit.
		/// </summary>
		internal static readonly float[] ANIMATIONS_TIMES_FOR_BOMB_CONTAINER_EXIT = new float[2] { 0.2f, 0.8f };

		/// <summary>
		/// The time and scale for stars in game over.
		/// </summary>
		internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_STARS_IN_GAME_OVER = new TimeAndScale[3]
		{
			new TimeAndScale(0.0f, Vector3.zero),
			new TimeAndScale(0.3f, new Vector3(2.5f, 2.5f, 1.0f)),
			new TimeAndScale(0.4f ,new Vector3(2.0f, 2.0f, 1.0f))
		};
		
		/// <summary>
		/// The time and scale for buttons in game over.
		/// </summary>
		internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_BUTTONS_IN_GAME_OVER = new TimeAndScale[3]
		{
			new TimeAndScale(0.0f, Vector3.zero),
			new TimeAndScale(0.3f, new Vector3(1.25f, 1.25f, 1.0f)),
			new TimeAndScale(0.4f , Vector3.one)
		};
		
		
		
		/// <summary>
		/// The time and scale for animation when a mine is selected.
		/// </summary>
		internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_MINE_SCALE_ANIMATION = new TimeAndScale[3]
		{
			new TimeAndScale(0f, new Vector3(3f, 3f, 1f)),
			new TimeAndScale(0.2f ,new Vector3(3.75f, 3.75f, 1f)),
			new TimeAndScale(0.4f, new Vector3(3f, 3f, 1f))
		};
		
		/// <summary>
		/// The mine balloon animation time dislocation and scale.
		/// </summary>
		internal static readonly TimeAndScale[] MINE_BALLOON_TIME_AND_SCALE = new TimeAndScale[3]
	    {
			new TimeAndScale(0f, new Vector3(1f, 1f, 1f)),
			new TimeAndScale(0.225f, new Vector3(1.2f, 1.2f, 1f)),
			new TimeAndScale(0.45f, new Vector3(1f, 1f, 1f))
		};
		
		/// <summary>
		/// The mine hand offset.
		/// </summary>
		internal static readonly Vector3 MINE_HAND_OFFSET = new Vector3(0.037f, -0.1754f, -0.001f);
		
		/// <summary>
		/// The coin breaking y dislocation values.
		/// </summary>
		internal static readonly TimeAndVector3[] COIN_BREAKING_Y_DISLOCATION_VALUES = new TimeAndVector3[2]
		{
		    new TimeAndVector3(0.3f, new Vector3(0.0f, 0.45f)),
			new TimeAndVector3(0.4f, new Vector3(0.0f, 0.4f))
		};
		
		/// <summary>
		/// The loading text animation colors.
		/// </summary>
		internal static readonly TimeAndColor[] LOADING_TEXT_ANIMATION_COLORS = new TimeAndColor[]
		{
			new TimeAndColor(0.1f, new Color(0.1647f, 0.2392f, 0.298f)),
			new TimeAndColor(0.2f, new Color(0.1294f, 0.1451f, 0.1608f)),
			new TimeAndColor(0.3f, new Color(0.1215f, 0.1176f, 0.1176f))
		};
		
		/// <summary>
		/// The time and scale from video locked indicator.
		/// </summary>
		internal static readonly TimeAndScale[] VIDEO_LOCKED_INDICATOR_TIME_AND_SCALE = new TimeAndScale[3]
		{
			new TimeAndScale(0.0f, new Vector3(2.0f, 2.0f, 2.0f)),
			new TimeAndScale(0.45f, new Vector3(2.4f, 2.4f, 1.0f)),
			new TimeAndScale(0.9f ,new Vector3(2.0f, 2.0f, 1.0f))
		};
		
		/// <summary>
		/// The flag hand offset.
		/// </summary>
		internal static readonly Vector3 FLAG_HAND_OFFSET = new Vector3(0.037f, -0.061f, -0.001f);
		
		/// <summary>
		/// The outer aura scale animation times.
		/// </summary>
		internal static readonly float[] OUTER_AURA_SCALE_ANIMATION_TIMES = new float[2]
	    {
			0.3f, 0.4f
		};
		
		
		
		/// <summary>
		/// The won level mark color.
		/// </summary>
		internal static readonly Color WON_LEVEL_MARK_COLOR = new Color(0.4156f, 0.796f, 0.9921f, 1f);
		
		/// <summary>
		/// The lost level mark colors.
		/// </summary>
		internal static readonly Color[] LOST_LEVEL_MARK_COLORS = new Color[2]
		{
			new Color(0.3607f, 0.1254f, 0.0823f, 1f),
			new Color(0.6196f, 0.5137f, 0.2431f, 1f)
		};
		
		/// <summary>
		/// The shop package to use in video reward
		/// </summary>
		internal static readonly ShopPackages SHOP_PACKAGE_TO_USE_IN_VIDEO_REWARD = ShopPackages.FreeGems;
		
		/// <summary>
		/// The diamond box appear animation times.
		/// </summary>
		internal static readonly TimeAndScale[] DIAMOND_BOX_APPEAR_ANIMATION_TIMES = new TimeAndScale[3]
		{
			new TimeAndScale(0.0f, new Vector3(0.0f, 0.0f, 1.0f)),
			new TimeAndScale(0.2f, new Vector3(1.2f, 1.2f, 1.0f)),
			new TimeAndScale(0.3f ,new Vector3(1.0f, 1.0f, 1.0f))
		};
		
		/// <summary>
		/// The diamond box drop times.
		/// </summary>
		internal static readonly float[] DIAMOND_BOX_DROP_TIMES = new float[3]
		{
		    0.2f, 0.3f, 0.4f
		};
		
		/// <summary>
		/// The diamond box disappear animation times.
		/// </summary>
		internal static readonly TimeAndScale[] DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES = new TimeAndScale[2]
		{
			new TimeAndScale(0.0f, new Vector3(1.0f, 1.0f, 1.0f)),
			new TimeAndScale(0.2f, new Vector3(0.0f, 0.0f, 1.0f))
		};
			
		/// <summary>
		/// The currency text colors.
		/// </summary>
		internal static readonly Color[] CURRENCY_TEXT_COLORS = new Color[2]
		{
			new Color(0.98039f, 0.68627f, 0.22745f),
			new Color(0.95294f, 0.54117f, 0.98823f)
		};
		
		/// <summary>
		/// The flag number indicator fade times.
		/// </summary>
		internal static readonly TimeAndFloat[] FLAG_NUMBER_INDICATOR_FADE_TIMES = new TimeAndFloat[2]
		{
			new TimeAndFloat(0f, 0f),
			new TimeAndFloat(0.2f, 1f)
		};
		
		/// <summary>
		/// The flag number indicator win background color.
		/// </summary>
		internal static readonly Color FLAG_NUMBER_INDICATOR_WIN_BACKGROUND_COLOR = new Color(0f, 0.43921f, 0.733333f);
		
		/// <summary>
		/// The time and scale for map indicator animation.
		/// </summary>
		internal static readonly TimeAndScale[] MAP_INDICATOR_ANIMATION_TIMES = new TimeAndScale[3]
		{
			new TimeAndScale(0.0f, Vector3.one),
			new TimeAndScale(0.2f ,new Vector3(1.2f, 1.2f, 1.0f)),
			new TimeAndScale(0.4f , Vector3.one)
		};
		
		/// <summary>
		/// The fade times for explosion radius fade out animation.
		/// </summary>
		internal static readonly TimeAndFloat[] EXPLOSION_RADIUS_FADE_OUT_ANIMATION_TIMES = new TimeAndFloat[]
		{
			new TimeAndFloat(0f,1f),
			new TimeAndFloat(0.2f, 0f)
		};

		/// <summary>
		/// Fills the trajectory configurations for each ammunition type.
		/// </summary>
		static GameConstants()
		{
			TRAJECTORY_CONFIGURATIONS[typeof(RockAmmunition)] = new TrajectoryConfiguration(0.07f, new TrajectoryAnimationConfiguration(typeof(RockAmmunition), 5f, 60f, 3, 1.85f));
			// Entries are assigned through the indexer, not Add. A second assignment for the same
			// key replaces the first without error, and the last one written wins. Add would throw
			// ArgumentException on a duplicate key instead. Keys are compared as exact Type
			// objects. A type derived from one of these three classes has no entry of its own
			// unless it is added here, and reading the indexer for a type with no entry throws
			// KeyNotFoundException. TryGetValue returns false instead of throwing. This line
			// differs from the rock entry only in the first value, 0.05f against 0.07f, and the
			// last value, 1.7f against 1.85f. The other arguments, 5f, 60f and 3, are the same on
			// all three lines apart from the count on the fire bomb line.
			TRAJECTORY_CONFIGURATIONS[typeof(BombAmmunition)] = new TrajectoryConfiguration(0.05f, new TrajectoryAnimationConfiguration(typeof(BombAmmunition), 5f, 60f, 3, 1.7f));
			// The fire bomb entry shares its first value, 0.07f, with the rock entry. It differs
			// from both other entries in its integer argument, 4 against 3, and in its last value,
			// 1.3f, the smallest of the three. The readonly modifier on TRAJECTORY_CONFIGURATIONS
			// fixes only the reference to the dictionary. Because the field is internal, any code
			// in this assembly can still add, replace or remove entries after this constructor has
			// run. Dictionary is not synchronised for writes that run at the same time as reads.
			// The CLR makes the writes in this constructor finish before any other thread can see
			// the class.
			TRAJECTORY_CONFIGURATIONS[typeof(FireBombAmmunition)] = new TrajectoryConfiguration(0.07f, new TrajectoryAnimationConfiguration(typeof(FireBombAmmunition), 5f, 60f, 4, 1.3f));
		}
	}
}
