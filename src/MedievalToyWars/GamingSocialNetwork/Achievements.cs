/*
 * Achievement identifiers for the gaming social network. There are seventeen entries, each valued
 * at its zero-based position, so inserting one in the middle shifts every later value.
 */
namespace peldador.MedievalToyWars.GamingSocialNetwork {
	public enum Achievements {
		TinyToGetStarted,
		WithATinyHelpFromMyFriends,
		TinyBang,
		InTheEyeOfTheBeholder,
		Headshot,
		SendMyRegardsToLinkTingle,
		BigTroubleInTinyEmpire,
		StoneUponFallenStone,
		TakingTheBlack,
		ThanksForTheAidBrownWizard,
		OneTwoThreeTinyLadies,
		HeadsWithRoll,
		TheSandsOfTinyAreRunningLow,
		SayGoodbieToMyTinyFriend,
		DressedToKill,
		WhoShootsThemAnyway,
		GlitteringPrizes
	}
}
