using System.Collections.Generic;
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
			Assert.Equal(2f / 3f, sprite.color.a, 3);
			Assert.Equal(0, ended);
			Engine.RunFrames(2, 0.1f);
			Assert.Equal(1f, sprite.color.a);
			Assert.Equal(1, ended);
		}

		/// <summary>
		/// The KingChat prefab as the editor holds it, registered where KingChat.Create loads it.
		/// </summary>
		static void KingChatPrefab() {
			var root = new GameObject("KingChat");
			root.SetActive(false);
			var atlas = new GameObject("Atlas").AddComponent<tk2dSpriteCollectionData>();
			atlas.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "bubble", boundsSize = new Vector3(64, 64, 0), untrimmedBoundsSize = new Vector3(64, 64, 0), texelSize = new Vector2(0.01f, 0.01f) } };
			var background = TestPrefabs.Child(root, "Background").AddComponent<tk2dSlicedSprite>();
			background.Collection = atlas;
			background.dimensions = new Vector2(400, 150);
			var king = TestPrefabs.Child(root, "King").AddComponent<King>();
			king.transform.localPosition = new Vector3(-3f, 0f, 0f);
			var textMesh = TestPrefabs.Child(root, "Text").AddComponent<tk2dTextMesh>();
			// The editor's sample text sets the box the speech is formatted into.
			textMesh.text = "The king's speech fits in here\nin two lines of text at most";
			var chat = root.AddComponent<KingChat>();
			TestPrefabs.Set(chat, "_king", king);
			var okPositionsSetter = root.AddComponent<MultiplePositionsSetter>();
			TestPrefabs.Set(okPositionsSetter, "_groups", new MultiplePositionsSetter.PositionsGroup[0]);
			TestPrefabs.Set(chat, "_okPositionsSetter", okPositionsSetter);
			TestPrefabs.Set(chat, "_typingBehaviour", root.AddComponent<TypingBehaviour>());
			TestPrefabs.Set(chat, "_textMesh", textMesh);
			TestPrefabs.Set(chat, "_okButton", TestPrefabs.Child(root, "OkButton"));
			TestPrefabs.Set(chat, "_background", background);
			TestPrefabs.Set(chat, "_touchableAreasToCancel", new GameObject[0]);
			Resources.Register(Folders.Prefabs + "/" + SpecialFolders.Interface + "/" + typeof(KingChat).Name, root);
			root.SetActive(true);
		}

		[Fact]
		public void TheKingChatTypesItsTextThenShowsOk() {
			TestScene.Fresh();
			KingChatPrefab();
			KingChat chat = KingChat.Create();
			chat.Initialize(DynamicInputReceivable.Create(null), KingChatTextMode.TypingMachine, "Sire!", true, () => { });
			var textMesh = chat.transform.Find("Text").GetComponent<tk2dTextMesh>();
			GameObject okButton = chat.transform.Find("OkButton").gameObject;
			Assert.Equal(string.Empty, textMesh.text);

			chat.StartSaying(0.1f);
			Engine.RunFrames(3, 0.1f);
			Assert.True(chat.IsTyping);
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
			SaveManager.SetVersion(shipped - 0.5f);
			var ran = new List<string>();
			var updateSystem = UpdateSystemManagerWrapper.UpdateSystem;
			updateSystem.AddUpdate(shipped, new RecordedUpdate(ran, "shipped"));
			updateSystem.AddUpdate(shipped - 0.25f, new RecordedUpdate(ran, "between"));
			updateSystem.AddUpdate(shipped - 0.5f, new RecordedUpdate(ran, "saved"));
			updateSystem.AddUpdate(shipped + 0.5f, new RecordedUpdate(ran, "future"));

			Assert.True(updateSystem.HasUpdate);
			updateSystem.RunUpdates();
			Assert.Equal(new[] { "between", "shipped" }, ran);
			Assert.Equal(shipped, SaveManager.GetVersion());
			updateSystem.RunUpdates();
			Assert.Equal(2, ran.Count);
		}
	}
}
