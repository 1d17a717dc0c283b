/*
 * Sound effect clip names held as string constants and loosely grouped by use: deaths, shields,
 * game over, locks and bomb recoil, interface buttons and slides, diamonds and flags, bombs, shop
 * equipment, and the gnome and king. Most are fixed names. The two FORMAT constants are
 * string.Format patterns that the caller fills in.
 */
namespace peldador.MedievalToyWars {
	public static class SFXs {
		public const string SFX_SKULL			= "sfx-skull";
		public const string SFX_REDFLAG		  	= "sfx-redflag";
		/// <summary>
		/// The first fire clip carries no number and its partner is sfx-fire2, so there is no
		/// sfx-fire1.
		/// </summary>
		public const string SFX_FIRE			= "sfx-fire";
		public const string SFX_FIRE_2			= "sfx-fire2";
		/// <summary>
		/// Bullet clips are numbered 1 to 3, with the digit joined directly to the name and no
		/// hyphen.
		/// </summary>
		public const string SFX_BULLET_1		= "sfx-bullet1";
		public const string SFX_BULLET_2		= "sfx-bullet2";
		public const string SFX_BULLET_3		= "sfx-bullet3";
		public const string SFX_HUMAN_DEATH		= "sfx-human-death";
		public const string SFX_ORC_DEATH		= "sfx-orc-death";
		public const string SFX_EAGLE_DEATH		= "sfx-eagle-death";
		public const string SFX_BEHOLDER_DEATH	= "sfx-beholder-death";

		public const string SFX_CROW_DEATH		= "sfx-crow-death";

		public const string SFX_GOLEM_DEATH		= "sfx-golem-death";
		public const string SFX_SHIELD_BREAK	= "sfx-shield-break";
		/// <summary>
		/// Shield break clips vary by unit. The mage and villager names join shield and break
		/// without a hyphen, unlike sfx-shield-break.
		/// </summary>
		public const string SFX_MAGE_SHIELD_BREAK= "sfx-mage-shieldbreak";
		public const string SFX_VILLAGER_SHIELD_BREAK 	= "sfx-villager-shieldbreak";
		public const string SFX_SHIELD_UP	= "sfx-shield-up";
		public const string SFX_GOLEM_DAMAGE	= "sfx-golem-damage";
		public const string SFX_GAME_OVER_FAIL	= "sfx-game-over-fail";
		public const string SFX_GAME_OVER_SUCCESS        	= "sfx-game-over-success";
		/// <summary>
		/// Star sound pattern in which {0} takes the star value, so 2 gives sfx-game-over-star-2.
		/// </summary>
		public const string SFX_GAME_OVER_STAR_FORMAT		= "sfx-game-over-star-{0}";

        public const string SFX_LOCK_OPEN       = "sfx-lock-open";
        public const string SFX_UNLOCK          = "sfx-unlock";
        /// <summary>
        /// Three recoil variants numbered 1 to 3, with the digit joined directly to the name.
        /// </summary>
        public const string SFX_BOMB_RECOIL_1   = "sfx-bomb-recoil1";
        public const string SFX_BOMB_RECOIL_2   = "sfx-bomb-recoil2";
        public const string SFX_BOMB_RECOIL_3   = "sfx-bomb-recoil3";

        public const string SFX_STAR_LOSS		= "sfx-star-loss";
        public const string SFX_BEHOLDER_EXPLOSION = "sfx-beholder-explosion";

  		public const string SFX_BUTTON_UP       = "sfx-btn-up";
        public const string SFX_BUTTON_DOWN     = "sfx-btn-down";
		public const string SFX_SLIDE_IN        = "sfx-slide-in";
    	public const string SFX_SLIDE_OUT       = "sfx-slide-out";

		public const string SFX_GAME_START       = "sfx-game-start";

		public const string SFX_FLAG_CLICK 		= "sfx-flag-click";

		public const string SFX_DWARF_DEATH 	= "sfx-dwarf-death";
		public const string SFX_VILLAGER_DEATH 	= "sfx-villager-death";
		public const string SFX_STORE_OPEN 		= "sfx-store-open";

		public const string SFX_DIAMOND 		= "sfx-diamond";
		public const string SFX_DIAMOND_COUNTER = "sfx-diamond-counter";
		public const string SFX_DIAMOND_DROP 	= "sfx-diamond-drop";
		/// <summary>
		/// Flag note pattern with two placeholders filled in order, so the arguments 1 and 3 give
		/// sfx-flag-1-3.
		/// </summary>
		public const string SFX_FLAG_NOTE_FORMAT 		= "sfx-flag-{0}-{1}";
		public const string SFX_FLAG_RISE 		= "sfx-flag-rise";
		public const string SFX_FLAG_SHINE 		= "sfx-flag-shine";
		public const string SFX_CLOUDS 			= "sfx-clouds";

		public const string SFX_BOMB_SCROLL 	= "sfx-bomb-scroll";
		public const string SFX_BOMB_FINAL 		= "sfx-bomb-final";

		public const string SFX_BALOON_DEATH	= "sfx-baloon-death";
		public const string SFX_GOBLIN_DEATH 	= "sfx-goblin-death";
		public const string SFX_STATUE_DEATH 	= "sfx-statue-death";

		public const string SFX_TARGET		= "sfx-target";

		public const string SFX_BOUGHT		= "sfx-bought";
		public const string SFX_HAT_EQUIP	= "sfx-hat-equip";
		/// <summary>
		/// The clip name is spelled sfx-canon-equip, while the identifier uses CANNON.
		/// </summary>
		public const string SFX_CANNON_EQUIP= "sfx-canon-equip";

		public const string SFX_CLICK_FAIL 	= "sfx-click-fail";

		public const string SFX_GNOME_IN 	= "sfx-gnome-in";
		public const string SFX_GNOME_OUT 	= "sfx-gnome-out";
		public const string SFX_GNOME_TRANSITION = "sfx-gnome-transition";

		public const string SFX_KING_SPEECH     = "sfx-king-speech";
	}
}
