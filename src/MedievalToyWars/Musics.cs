/*
 * Music clip names. The gameplay names are string.Format patterns, so chapter 1 yields
 * bgm-chapter1 and bgm-chapter1-loop.
 */
namespace peldador.MedievalToyWars {
	public static class Musics {
		public const string MAP_MUSIC_INTRO		= "NTO-map-music-intro";
		public const string MAP_MUSIC_LOOP		= "NTO-map-music-loop";
		public const string BGM_GAMEPLAY_FORMAT	= "bgm-chapter{0}";
		public const string BGM_GAMEPLAY_LOOP_FORMAT	= "bgm-chapter{0}-loop";
	}
}
