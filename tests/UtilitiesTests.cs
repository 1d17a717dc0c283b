/*
 * Drives game behaviours frame by frame through Engine.RunFrames after TestScene.Fresh resets the
 * shared scene: the tutorial hand's fade, the king's chat typing, a skipped typing run, and which
 * version updates run for an older save.
 */
using System.Collections.Generic;
using peldador.Player;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Localization;
using peldador.NewToyWars.UpdateSystem;
using peldador.Utils.UpdateSystem;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class UtilitiesTests
	{
		[Fact]
		public void TheTutorialHandFadesInThroughCodeAnimationManagerAndEndsOnTime() {
			TestScene.Fresh();
			var hand = new GameObject("Hand").AddComponent<TutorialHand>();
			var sprite = hand.GetComponent<tk2dBaseSprite>();
			int ended = 0;
			hand.OnHandAnimationEnded += endedHand => ended++;

			hand.SetFadingInAnimation(0.3f);
			Assert.Equal(0f, sprite.color.a);
			Engine.RunFrames(2, 0.1f);
			// Two frames of 0.1 against a 0.3 fade give 0.2 / 0.3 = 2/3 alpha, with the end event
			// not fired yet.
			Assert.Equal(2f / 3f, sprite.color.a, 3);
			Assert.Equal(0, ended);
			Engine.RunFrames(2, 0.1f);
			// After 0.4 seconds the fade is past its 0.3 length, so alpha is held at 1 and the end
			// event fires once.
			Assert.Equal(1f, sprite.color.a);
			Assert.Equal(1, ended);
		}

		[Fact]
		public void TheKingChatTypesItsTextThenShowsOk() {
			TestScene.Fresh();
			Prefabs.Register();
			KingChat chat = KingChat.Create();
			chat.Initialize(DynamicInputReceivable.Create(null), KingChatTextMode.TypingMachine, "Sire!", true, () => { });
			var textMesh = chat.transform.Find("TextMesh").GetComponent<tk2dTextMesh>();
			GameObject okButton = chat.transform.Find("OkButton").gameObject;
			Assert.Equal(string.Empty, textMesh.text);

			chat.StartSaying(0.1f);
			Engine.RunFrames(3, 0.1f);
			Assert.True(chat.IsTyping);
			// Xunit's StartsWith takes the expected prefix first, so this checks that the shown
			// text is a prefix of "Sire!".
			Assert.StartsWith(textMesh.text, "Sire!");
			Assert.InRange(textMesh.text.Length, 2, 4);
			Assert.False(okButton.activeSelf);
			Engine.RunFrames(5, 0.1f);
			Assert.Equal("Sire!", textMesh.text);
			Assert.False(chat.IsTyping);
			Assert.True(okButton.activeSelf);
		}

		[Fact]
		public void ASkippedTextIsWrittenWholeAndEndsUncompleted() {
			TestScene.Fresh();
			var textMesh = new GameObject("Chat").AddComponent<tk2dTextMesh>();
			var typing = textMesh.gameObject.AddComponent<TypingBehaviour>();
			typing.TypingMethod = new peldador.tk2d.tk2dTypingMethod(textMesh);
			typing.TextInterpreter = new NormalTextInterpreter();
			var finished = new List<bool>();
			typing.FinishedTyping += completed => finished.Add(completed);

			typing.Begin("Long live the king", 0.1f);
			Engine.RunFrames(2, 0.1f);
			// Ending after two frames writes the rest of the text at once and reports false to
			// FinishedTyping, a single time.
			typing.End(false);
			Assert.Equal("Long live the king", textMesh.text);
			Assert.Equal(new[] { false }, finished);
			Assert.False(typing.IsTyping);
		}

		class RecordedUpdate : IUpdate
		{
			readonly List<string> mRan;
			readonly string mName;
			public RecordedUpdate(List<string> ran, string name) { mRan = ran; mName = name; }
			public void Run() { mRan.Add(mName); }
		}

		[Fact]
		public void AnOlderSaveRunsTheUpdatesUpToTheShippedVersion() {
			TestScene.Fresh();
			PersistenceBridge.Initialize("key", "vector", "salt");
			BundleIdentifierDatabase.Initialize();
			float shipped = BundleIdentifierDatabase.Instance.Entries.Version;
			// The save is set half a version behind the shipped one, so only updates above it and
			// up to the shipped version are due.
			SaveManager.SetVersion(shipped - 0.5f);
			var ran = new List<string>();
			var updateSystem = UpdateSystemManagerWrapper.UpdateSystem;
			updateSystem.AddUpdate(shipped, new RecordedUpdate(ran, "shipped"));
			updateSystem.AddUpdate(shipped - 0.25f, new RecordedUpdate(ran, "between"));
			updateSystem.AddUpdate(shipped - 0.5f, new RecordedUpdate(ran, "saved"));
			updateSystem.AddUpdate(shipped + 0.5f, new RecordedUpdate(ran, "future"));

			Assert.True(updateSystem.HasUpdate);
			updateSystem.RunUpdates();
			// The update at the saved version and the one beyond the shipped version are skipped,
			// and the rest run in ascending version order although they were added out of order.
			Assert.Equal(new[] { "between", "shipped" }, ran);
			Assert.Equal(shipped, SaveManager.GetVersion());
			// Running again adds nothing, since the save's version was raised to the shipped one.
			updateSystem.RunUpdates();
			Assert.Equal(2, ran.Count);
		}
	}
}
