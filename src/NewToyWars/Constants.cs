using UnityEngine;

namespace peldador.NewToyWars
{
    /// <summary>
    /// Kind of a repository for some of the game's magical constants. So much of them exist that segregating
    /// them in a custom class is necessary, in order to retreive the information they hold. It's more readable
    /// to be able to omit the instance of the class from which the constant is retreived and instead, query
    /// directly from the custom <see cref="Constants"/> class. The idea is to refer to the class instead of the
    /// class instance.
    /// </summary>
    public static class Constants
    {
        #region Maps.

        /// <summary>
        /// Boundary distances from map OR maps connected to its corresponding tolerance to snap another map to it.
        /// This constant is not refered to as a top, bottom, left and right boundaries because it may relate
        /// to some condition that is not exactly a boundary (eg: a host level like in completing a fork path).
        /// </summary>
        public const float LEVEL_BOUNDARY_ABSOLUTE_OFFSET = 0.75f;

        public const float LEVEL_BOUNDARY_DIMENSION = 0.15f;

        /// <summary>
        /// Fill the placeholders with the three capture group keys below, in chapter, group, level
        /// order. For example, "Level1_2_3" then yields chapter 1, group 2, level 3.
        /// </summary>
        public const string LEVEL_SCENE_NAME_REGEX_FORMAT = @"Level(?<{0}>[0-9]+)_(?<{1}>[0-9]+)_(?<{2}>[0-9]+)";

        public const string CHAPTER_CAPTURE_GROUP_KEY = "chapterIdentifier";

        public const string GROUP_CAPTURE_GROUP_KEY = "groupIdentifier";

        public const string LEVEL_CAPTURE_GROUP_KEY = "levelIdentifier";

        public const string LEVEL_SHORTCUT_GAME_OBJECT_NAME_FORMAT = "LevelShortcut{0}_{1}_{2}";

        /// <summary>
        /// This produces names that the regex above matches: chapter 1, group 2, level 3 gives
        /// "Level1_2_3".
        /// </summary>
        public const string SCENE_NAME_OF_LEVEL_FORMAT = "Level{0}_{1}_{2}";

        public const string LEVEL_IDENTIFICATION_SEPARATOR = "-";

        public const string LEVEL_IDENTIFICATION_UNDERSCORE_SEPARATOR = "_";

        public const float LEVEL_SHORTCUT_ANIMATION_DELAY = 0.8f;

        /// <summary>
        /// With the next two maxima, this bounds the addressable levels to 100 × 100 × 100 =
        /// 1,000,000.
        /// </summary>
        public const int MAXIMUM_NUMBER_OF_CHAPTERS = 100;

        public const int MAXIMUM_NUMBER_OF_GROUPS_PER_CHAPTER = 100;

        public const int MAXIMUM_NUMBER_OF_LEVELS_PER_GROUP = 100;

        public const float BOMB_EXIT_OFFSET_SPHERE_RADIUS = 0.01f;

        public const float TRAJECTORY_DELIMITER_TIME_INCREMENT = 0.01f;
        
        public const float TRAJECTORY_DELIMITER_Z_COORDINATE = 8.45f;
        
        /// <summary>
        /// This is compared against squared distances: 0.01 corresponds to a real distance of 0.1.
        /// </summary>
        public const float TRAJECTORY_DELIMITER_DISTANCE_TO_CALCULATE_COLLISION_SQUARED = 0.01f;

        public const float Z_COORDINATE_TO_TEST_LINECASTS = 8.75f;

        public const float COMPLETE_TRAJECTORY_MINIMUM_Y = -1.35f;
        
        /// <summary>
        /// This is a squared value: 0.3 means a shot needs a magnitude of about 0.548.
        /// </summary>
        public const float SQUARED_MINIMUM_MAGNITUDE_TO_SHOT = 0.3f; 

        public const string MAP_ELEMENT_NAME_FORMAT = "{0}_{1}";

        #endregion

        #region Resource consumption and generation.

        /// <summary>
        /// Zero marks a generator that has never been used.
        /// </summary>
        public const long CURRENCY_GENERATOR_EMPTY_LAST_TIME_USED = 0;

        public const int SECONDS_IN_A_MINUTE = 60;

        #endregion

        #region For attributes.

        public const int DEFAULT_MESSAGE_PRIORITY = 0;

        #endregion
        
        #region For miscellaneous components.

        /// <summary>
        /// Declared static readonly because a Vector3 cannot be a const.
        /// </summary>
        public static readonly Vector3 LINEAR_MOVEMENT_CUBE_SIZE = new Vector3(0.02f, 0.02f, 0.02f);

        public static readonly float LINEAR_MOVEMENT_CUBE_Z_POSITION = 10f;

        public const float DEFAULT_SENOIDAL_MOVEMENT_WAVE_LENGTH_MULTIPLIER = 0.3f;

        public const float DEFAULT_SENOIDAL_MOVEMENT_Y_OFFSET = 0.3f;

        #endregion
    }
}
