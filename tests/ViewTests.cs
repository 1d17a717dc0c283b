/*
 * Tests the layer system as the game uses it: a popup view is loaded, given a datapack and pressed
 * through its layer's camera, and texts are looked up for a device language with no file of its
 * own.
 */
using peldador.Player;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace peldador.Tests
{
	public class ViewTests
	{
		/// <summary>
		/// Resets the scene and sets up persistence before the layers, which is what the popup test
		/// needs.
		/// </summary>
		static void Layers() {
			TestScene.Fresh();
			PersistenceBridge.Initialize("key", "vector", "salt");
			TestScene.Layers();
		}

		[Fact]
		public void APopupShowsItsDatapackAndAButtonRunsItsActionAndClosesIt() {
			Layers();
			Prefabs.Register();
			int yes = 0, no = 0, closed = 0;
			GameObject popup = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
			LayerManager.Instance.AddLayerOnTop(popup, true, new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium, "Leave the kingdom?", () => closed++,
				new PopupDatapack.ButtonDefinition("NO", () => { no++; LayerManager.Instance.RemoveLayer(popup, false, true); }, true),
				new PopupDatapack.ButtonDefinition("YES", () => { yes++; LayerManager.Instance.RemoveLayer(popup, false, true); }, false)));
			Engine.RunFrames(3, 0.02f);
			Assert.Equal("Leave the kingdom?", popup.GetComponent<PopupView>().Text);
			Transform slice = popup.transform.GetChild(0);
			// For this two-button popup Buttons2 stays hidden and Buttons1 carries the YES
			// definition, the second one given.
			Assert.False(slice.Find("Buttons2").gameObject.activeSelf);
			GameObject yesButton = slice.Find("Buttons1").gameObject;
			Assert.Equal("YES", yesButton.GetComponent<PopupButton>().TextMesh.text);

			Touches.Press(popup, yesButton);
			Engine.RunFrames(3, 0.02f);
			Assert.Equal(1, yes);
			Assert.Equal(0, no);
			Assert.Equal(1, closed);
			// The YES action removes the layer, which runs the close callback once and destroys
			// the popup, so Unity's overloaded == reports it as null.
			Assert.False(LayerManager.Instance.IsLayerAdded(popup));
			Assert.True(popup == null);
		}

		[Fact]
		public void TextsComeFromTheShippedLanguageFileWithEnglishWhenTheDeviceLanguageIsMissing() {
			TestScene.Fresh();
			Application.systemLanguage = SystemLanguage.German;
			LocalizationManager.Initialize();
			// German is set as the device language, yet the text comes out in English.
			Assert.Equal("Yes", LocalizationManager.GetText(LocalizationReferences.Sessions.INTERFACE, LocalizationReferences.Keys.YES_TEXT));
			Assert.True(LocalizationManager.ContainsKey(LocalizationReferences.Sessions.INTERFACE, LocalizationReferences.Keys.NO_TEXT));
			Assert.False(LocalizationManager.ContainsKey(LocalizationReferences.Sessions.KING, LocalizationReferences.Keys.NO_TEXT));
		}
	}
}
