using System;
using System.Linq;
using System.Reflection;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.Tests
{
	/// <summary>
	/// Builds what the editor's prefabs hold (the components and the fields the editor sets) and
	/// registers them under their Resources paths.
	/// </summary>
	public static class TestPrefabs
	{
		public static void Set(object target, string field, object value) {
			Type type = target.GetType();
			FieldInfo fieldInfo = null;
			while (fieldInfo == null && type != null) {
				fieldInfo = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				type = type.BaseType;
			}
			fieldInfo.SetValue(target, value);
		}

		public static GameObject Child(GameObject parent, string name, params Type[] components) {
			var child = new GameObject(name, components);
			child.transform.parent = parent.transform;
			child.transform.localPosition = Vector3.zero;
			return child;
		}

		static tk2dSpriteCollectionData Atlas() {
			var atlas = new GameObject("Atlas").AddComponent<tk2dSpriteCollectionData>();
			atlas.spriteDefinitions = new[] {
				new tk2dSpriteDefinition { name = "background", boundsSize = new Vector3(64, 64, 0), untrimmedBoundsSize = new Vector3(64, 64, 0), texelSize = new Vector2(0.01f, 0.01f) },
				new tk2dSpriteDefinition { name = "button", boundsSize = new Vector3(64, 32, 0), untrimmedBoundsSize = new Vector3(64, 32, 0), texelSize = new Vector2(0.01f, 0.01f) },
			};
			return atlas;
		}

		static tk2dSlicedSprite Sprite(GameObject parent, string name, tk2dSpriteCollectionData atlas, int spriteId, Vector2 dimensions) {
			var sprite = Child(parent, name).AddComponent<tk2dSlicedSprite>();
			sprite.Collection = atlas;
			sprite.spriteId = spriteId;
			sprite.dimensions = dimensions;
			return sprite;
		}

		/// <summary>
		/// A layer prefab: a root with a disabled Camera (LayerManager enables it) and one slice
		/// in front of the camera holding the content.
		/// </summary>
		public static GameObject Layer<TView>(out TView view, out GameObject slice) where TView : Component {
			var root = new GameObject(typeof(TView).Name);
			root.SetActive(false);
			root.AddComponent<Camera>().enabled = false;
			view = root.AddComponent<TView>();
			slice = Child(root, "Slice", typeof(LayerSlice));
			slice.transform.localPosition = new Vector3(0, 0, 1);
			return root;
		}

		public static GameObject Button(GameObject slice, string name, Vector3 localPosition) {
			var button = Child(slice, name, typeof(BoxCollider), typeof(ITouchable));
			button.transform.localPosition = localPosition;
			button.GetComponent<BoxCollider>().size = new Vector3(0.64f, 0.32f, 0.2f);
			return button;
		}

		public static void Register(GameObject root, ViewsNames viewName) {
			Resources.Register(Folders.Prefabs + "/" + Folders.Views + "/" + viewName, root);
			root.SetActive(true);
		}

		public static void PopupView() {
			var atlas = Atlas();
			PopupView popupView;
			GameObject slice;
			var root = Layer(out popupView, out slice);
			var text = Child(slice, "Text").AddComponent<tk2dTextMesh>();
			text.wordWrapWidth = 120;
			var buttons = new PopupButton[3];
			for (int i = 0; i < buttons.Length; i++) {
				var button = Button(slice, "PopupButton" + i, new Vector3(0, -0.9f, -0.02f));
				Sprite(button, "Background", atlas, 1, new Vector2(64, 32));
				Child(button, "Label").AddComponent<tk2dTextMesh>();
				buttons[i] = button.AddComponent<PopupButton>();
			}
			var close = Button(slice, "PopupCloseButton", Vector3.zero);
			Set(popupView, "_closeButton", close);
			Set(popupView, "_text", text);
			Set(popupView, "_popupBackground", Sprite(slice, "Background", atlas, 0, new Vector2(350, 150)));
			Set(popupView, "_king", Sprite(slice, "King", atlas, 0, new Vector2(50, 60)));
			Set(popupView, "_buttons", buttons);
			Register(root, ViewsNames.PopupView);
		}

		public static void PauseView() {
			PauseView pauseView;
			GameObject slice;
			var root = Layer(out pauseView, out slice);
			Set(pauseView, "_playButton", Button(slice, "PlayButton", new Vector3(-0.6f, 0f, 0f)));
			Set(pauseView, "_soundButton", Button(slice, "SoundButton", new Vector3(0.6f, 0f, 0f)));
			Set(pauseView, "_mapButton", Button(slice, "MapButton", new Vector3(-0.6f, -0.5f, 0f)));
			Set(pauseView, "_retryButton", Button(slice, "RetryButton", new Vector3(0.6f, -0.5f, 0f)));
			var muteButton = Button(slice, "MuteButton", new Vector3(0f, 0.5f, 0f));
			var icon = muteButton.AddComponent<tk2dBaseSprite>();
			var mute = muteButton.AddComponent<peldador.MedievalToyWars.InterfaceElements.MuteButton>();
			Set(mute, "_icon", icon);
			Set(pauseView, "_muteButton", mute);
			Set(pauseView, "_levelIdentifier", Child(slice, "LevelIdentifier").AddComponent<tk2dTextMesh>());
			Register(root, ViewsNames.PauseView);
		}

		public static GameObject Find(GameObject layer, string name) {
			return layer.GetComponentsInChildren<Transform>(true).First(child => child.name == name).gameObject;
		}

		/// <summary>
		/// A touch on the object, through the screen point its layer's camera shows it at.
		/// </summary>
		public static void Press(GameObject layer, GameObject target) {
			Input.mousePosition = layer.GetComponent<Camera>().WorldToScreenPoint(target.transform.position);
			Input.SetMouseButton(0, true);
			Engine.RunFrames(1, 0.02f);
			Input.SetMouseButton(0, false);
			Engine.RunFrames(1, 0.02f);
		}
	}
}
