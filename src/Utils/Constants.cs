/*
 * Holds the shared names, path pieces, format strings and character sets used across the
 * utilities, together with two cached characters. Most of the values are compile-time constants.
 * NewLine and Blank are filled in once by the static constructor, which runs before either of them
 * is first read.
 */
using UnityEngine;

namespace peldador.Utils
{
    static class Constants
    {
        /// <summary>
        /// Asset paths are joined with a backslash, while Resources paths use a forward slash.
        /// </summary>
        internal const string ASSET_DIRECTORY_SEPARATOR = "\\";
        internal const string RESOURCE_DIRECTORY_SEPARATOR = "/";
        /// <summary>
        /// Used with string.Format as name then extension, for example "icon" and "png" give
        /// "icon.png".
        /// </summary>
        internal const string FILE_NAME_WITH_EXTENSION_FORMAT = "{0}.{1}";
        internal const string DOT = ".";
        internal const string ASSETS_FOLDER_NAME = "Assets";
        internal const string RESOURCES_FOLDER_NAME = "Resources";
        internal const string CLEAR_ARRAY_TITLE = "Clear array";
        internal const string ARRAY_PROPERTY_PATH = "Array";
        /// <summary>
        /// These time-scale values are 0 to stop scaled time and 1 for normal speed.
        /// </summary>
        internal const float PAUSED_TIME_SCALE = 0f;
        internal const float NORMAL_TIME_SCALE = 1f;
        internal const string SCHEDULER_OBJECT_NAME = "GameScheduler";
        internal const string NEXT_FRAME_SCHEDULER_NAME = "NextFrameScheduler";
        internal const string MENU_MANAGER_OBJECT_NAME = "MenuManager";
        /// <summary>
        /// SchedulePayload treats a call count equal to this zero as unlimited, so zero cannot mean
        /// "never call".
        /// </summary>
        internal const uint INFINITY_NUMBER_OF_TIMES_TO_CALL = 0;
        internal const string ASSET_FILE_NAME_FORMAT = "asset";
        internal const int LEFT_MOUSE_BUTTON_INDEX = 0;
        internal const string LOCALE_FOLDER_NAME = "Locale";
        
        //External App General identifier
        internal const string UNITY_3D_PACKAGE_IDENTIFIER = "com.unity3d.player.UnityPlayer";

        //Facebook
        internal const string FACEBOOK_PROFILE_INTENT_FORMAT = @"fb://profile/{0}";
        /// <summary>
        /// Each {0} is filled with a profile id by string.Format; FacebookExtensions passes the
        /// intent form and this web form together.
        /// </summary>
        internal const string FACEBOOK_PROFILE_URL_FORMAT = @"http://www.facebook.com/{0}";
        internal const string FACEBOOK_PACKAGE_IDENTIFIER = "com.facebook.katana";
        
        //Twitter
        internal const string TWITTER_PROFILE_INTENT_FORMAT = @"twitter://user?screen_name={0}";
        internal const string TWITTER_PROFILE_URL_FORMAT = @"https://twitter.com/#!/{0}";
        internal const string TWITTER_PACKAGE_IDENTIFIER = "com.twitter.android";
        
        /// <summary>
        /// This is compared against a device model that has already been upper-cased, so it has to
        /// stay upper-case to match.
        /// </summary>
        internal const string AMAZON_IDENTIFIER_STRING = "AMAZON";
        internal const string LOWER_CASE_NORMAL_CHARACTERS = "abcdefghijklmnopqrstuvwxyzß";
        internal const string UPPER_CASE_NORMAL_CHARACTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        internal const string LOWER_CASE_ACCENTUADED_CHARACTERS = "äàáâãçéêíöóôõüúñ";
        internal const string UPPER_CASE_ACCENTUADED_CHARACTERS = "ÄÀÁÂÃÇÉÊÍÖÓÔÕÜÚ";
        internal const string SPACE_ACCENTS_SYMBOLS_AND_MARKS = " !'(),-.:;?¿¡\\/$";
        internal const string NUMBERS = "0123456789";
        /// <summary>
        /// Because every part is a constant, the joined set is also built at compile time.
        /// </summary>
        internal const string CHARACTERS_STRING = LOWER_CASE_NORMAL_CHARACTERS + UPPER_CASE_NORMAL_CHARACTERS + LOWER_CASE_ACCENTUADED_CHARACTERS +
				UPPER_CASE_ACCENTUADED_CHARACTERS + SPACE_ACCENTS_SYMBOLS_AND_MARKS + NUMBERS;

        /// <summary>
        /// These are set only in the static constructor and exposed read-only through NewLine and
        /// Blank.
        /// </summary>
        static char _sNewLine;
        static char _sBlank;

        static Constants()
        {
            // Parsing a one-character string yields that character; if parsing failed, the out
            // value would be '\0'.
            char.TryParse("\n", out _sNewLine);
            char.TryParse(" ", out _sBlank);
        }

        internal static char NewLine
        {
            get { return _sNewLine; }
        }

        internal static char Blank
        {
            get { return _sBlank; }
        }
    }
}
