using System;
using System.Linq;
using System.Reflection;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Effects;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.Player
{
	/// <summary>
	/// The editor's prefabs that the game loads, registered under their Resources paths as the
	/// editor would ship them. They are blank placeholders (the art is not here): each holds the
	/// components the code looks up and a child for each serialized field it binds, named after the
	/// field; a field whose name ends in Button is a touchable button.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>
		/// The views that a line loads through ViewLoader; the pooled ones are registered apart.
		/// </summary>
		static readonly ViewsNames[] VIEWS = {
			ViewsNames.GuiMapView, ViewsNames.HudGameplayView, ViewsNames.PauseView, ViewsNames.SettingsView, ViewsNames.StoreView,
			ViewsNames.PopupView, ViewsNames.TutorialView, ViewsNames.MineUnlockView, ViewsNames.ConsumableAdvertisingView,
			ViewsNames.KingChatView, ViewsNames.ChapterCompletedView, ViewsNames.ChapterAdvertisingView, ViewsNames.SkinUnlockView,
			ViewsNames.KingChatWithImageView, ViewsNames.CreditsView, ViewsNames.SaleView
		};

		static readonly Type[] INTERFACE = { typeof(KingChat), typeof(StoreButtons), typeof(PaidGameChapterCard), typeof(WebVersionChallengeLevelsCard), typeof(HatCard), typeof(CannonCard) };

		static tk2dSpriteCollectionData sAtlas;
		static tk2dSpriteAnimation sLibrary;
		// The buttons of the prefab being built: a layer's stand in rows at its top, a piece's
		// (a card or a chat) in two columns down its middle, so the pieces a layer lines up never
		// cover its buttons nor each other's.
		static int sButtons;
		static bool sInLayer;

		public static void Register() {
			// The art the prefabs share, an asset as theirs is: one sprite, and a short clip for each
			// animation that the game plays by name.
			var art = new GameObject("Art");
			Resources.Register(Folders.Prefabs + "/" + art.name, art);
			sAtlas = art.AddComponent<tk2dSpriteCollectionData>();
			sAtlas.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "sprite", boundsSize = new Vector3(64, 64, 0), untrimmedBoundsSize = new Vector3(64, 64, 0), texelSize = new Vector2(0.01f, 0.01f) } };
			sLibrary = art.AddComponent<tk2dSpriteAnimation>();
			sLibrary.clips = typeof(PopupView).Assembly.GetTypes().Where(type => type.IsEnum && (type.Name.EndsWith("Animations") || type.Name.EndsWith("Effects"))).SelectMany(Enum.GetNames)
				.Concat(Enumerable.Range(0, 4).Select(chapter => ChapterDataRetriever.GetCoinBreakingAnimationName(new ChapterIdentification(chapter))))
				.Select(name => new tk2dSpriteAnimationClip { name = name, fps = 10f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once, frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame() } }).ToArray();

			foreach (ExplosionTypes explosionType in Enum.GetValues(typeof(ExplosionTypes))) {
				Pooled(SpecialFolders.Explosions + "/" + explosionType, typeof(ExplosionEffect), typeof(ParticleSystem), typeof(OneShotParticleDestroyer));
			}
			foreach (ViewsNames view in VIEWS) {
				Register(Folders.Views + "/" + view, Layer(Type.GetType(typeof(PopupView).Namespace + "." + view + ", " + typeof(PopupView).Assembly.FullName)));
			}
			Register(Folders.Views + "/" + typeof(LevelEndedView).Name, Pooled(Layer(typeof(LevelEndedView))));
			Register(Folders.Views + "/" + typeof(MiniLoadingView).Name, Pooled(Layer(typeof(MiniLoadingView))));
			foreach (Type piece in INTERFACE) {
				Register(SpecialFolders.Interface + "/" + piece.Name, Pooled(Piece(piece.Name, piece)));
			}
			foreach (Type ammunition in new[] { typeof(RockAmmunition), typeof(BombAmmunition), typeof(FireBombAmmunition) }) {
				GameObject prefab = Pooled(SpecialFolders.Ammunitions + "/" + ammunition.Name, ammunition, typeof(BoxCollider));
				prefab.GetComponent<BoxCollider>().size = new Vector3(0.08f, 0.08f, 0.08f);
				Set(prefab.GetComponent<ExplosiveAmmunition>(), "_explosionRadius", 0.2f);
			}
			foreach (DemoAmmunitionsPrefabs demo in Enum.GetValues(typeof(DemoAmmunitionsPrefabs))) {
				Pooled(SpecialFolders.Ammunitions + "/" + demo, typeof(DemoAmmunition));
			}
			GameObject diamondBox = Pooled(typeof(DiamondBox).Name, typeof(BoxCollider), typeof(ITouchable), typeof(DiamondBox));
			diamondBox.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			Field(typeof(ShinningDiamond), "Diamond", diamondBox);
			Field(typeof(TutorialHand), "TutorialHand", diamondBox);
			foreach (Type effect in new[] { typeof(ArcaneEffect), typeof(FeatherCrowEffect), typeof(FeatherEffect), typeof(GnomeComeInEffect) }) {
				Pooled("Effects/" + effect.Name, typeof(ParticleSystem), effect);
			}
			Pooled("Effects/" + typeof(DiamondEffect).Name, typeof(tk2dBaseSprite), typeof(DiamondEffect));
			Pooled("Effects/" + typeof(CoinBreakingEffect).Name, typeof(CoinBreakingEffect));
			foreach (Tutorials tutorial in Enum.GetValues(typeof(Tutorials))) {
				Register(SpecialFolders.Tutorials + "/" + tutorial, Piece(tutorial.ToString(), typeof(TutorialAnimation)));
			}
			Resources.Register(SpecialFolders.Materials + "/TrajectoryLineMaterial", new Material());
		}

		static void Register(string path, GameObject prefab) {
			Resources.Register(Folders.Prefabs + "/" + path, prefab);
			prefab.SetActive(true);
		}

		static GameObject Pooled(GameObject prefab) {
			prefab.AddComponent<PoolElement>();
			prefab.AddComponent<PoolElementDestroyMethod>();
			return prefab;
		}

		/// <summary>
		/// A pooled prefab holding these components, registered under the path.
		/// </summary>
		static GameObject Pooled(string path, params Type[] components) {
			GameObject prefab = Pooled(Piece(path.Substring(path.LastIndexOf('/') + 1), components));
			Register(path, prefab);
			return prefab;
		}

		/// <summary>
		/// A prefab holding these components, in this order, and what they bind.
		/// </summary>
		static GameObject Piece(string name, params Type[] components) {
			var prefab = new GameObject(name);
			prefab.SetActive(false);
			sButtons = 0;
			sInLayer = false;
			foreach (Type component in components) {
				Wire(prefab.AddComponent(component), prefab);
			}
			return prefab;
		}

		/// <summary>
		/// A layer view: a root with a disabled Camera (LayerManager enables it) and one slice in
		/// front of the camera holding the content.
		/// </summary>
		static GameObject Layer(Type view) {
			GameObject root = Piece(view.Name);
			sInLayer = true;
			root.AddComponent<Camera>().enabled = false;
			GameObject slice = Child(root, "Slice", typeof(LayerSlice));
			slice.transform.localPosition = new Vector3(0, 0, 1);
			Wire(root.AddComponent(view), slice);
			if (view == typeof(StoreView)) {
				// The counter of the diamonds that the layers below show, which the store lines up with theirs.
				Field(typeof(CurrencyCounter), "DiamondsCurrencyCounter", slice);
			} else if (view == typeof(HudGameplayView)) {
				GameObject bar = root.GetComponentsInChildren<ConsumablesBar>(true)[0].gameObject;
				Field(typeof(ConsumableIcon), "ShieldIcon", bar);
				Field(typeof(ConsumableIcon), "CompleteProjectileTrajectoryIcon", bar);
				Set(root.GetComponentsInChildren<CurrencyCounter>(true)[0], "_updateAutomatically", true);
			}
			return root;
		}

		/// <summary>
		/// Sets a field as the editor does, private ones and those of a base class too.
		/// </summary>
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

		/// <summary>
		/// Gives each serialized field of the component that the editor would bind (objects and
		/// components, and arrays of them) a child of its own, and each enum field the value that
		/// the object's name names.
		/// </summary>
		static void Wire(Component component, GameObject parent) {
			foreach (tk2dBaseSprite sprite in component.GetComponents<tk2dBaseSprite>()) {
				sprite.Collection = sAtlas;
			}
			foreach (tk2dSpriteAnimator animator in component.GetComponents<tk2dSpriteAnimator>()) {
				animator.Library = sLibrary;
			}
			for (Type type = component.GetType(); (type.Namespace ?? string.Empty).StartsWith("peldador", StringComparison.Ordinal); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) {
						continue;
					}
					string name = char.ToUpperInvariant(field.Name.TrimStart('_')[0]) + field.Name.TrimStart('_').Substring(1);
					if (field.FieldType.IsEnum) {
						string value = Enum.GetNames(field.FieldType).FirstOrDefault(member => component.name.Contains(member));
						if (value != null) {
							field.SetValue(component, Enum.Parse(field.FieldType, value));
						}
					} else if (field.FieldType.IsArray) {
						Type element = field.FieldType.GetElementType();
						bool bound = element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element);
						Array array = Array.CreateInstance(element, bound ? 3 : 0);
						for (int i = 0; i < array.Length; i++) {
							array.SetValue(Field(element, name + i, parent), i);
						}
						field.SetValue(component, array);
					} else if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType)) {
						field.SetValue(component, Field(field.FieldType, name, parent));
					}
				}
			}
		}

		static object Field(Type type, string name, GameObject parent) {
			if (type == typeof(LayerSlice)) {
				return parent.GetComponent<LayerSlice>();
			}
			GameObject child = Child(parent, name);
			if (name.EndsWith("Button", StringComparison.Ordinal) || name.StartsWith("Buttons", StringComparison.Ordinal) || type == typeof(ConsumableIcon)) {
				// Each button stands apart, so a touch finds only it.
				child.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
				child.AddComponent<ITouchable>();
				child.transform.position = sInLayer ? new Vector3(-1.4f + sButtons % 8 * 0.4f, 0.8f - sButtons / 8 * 0.3f, child.transform.position.z) : new Vector3(-0.15f + sButtons % 2 * 0.3f, -0.2f - sButtons / 2 * 0.25f, child.transform.position.z);
				sButtons++;
			}
			if (type == typeof(GameObject)) {
				return child;
			}
			if (type == typeof(Transform)) {
				return child.transform;
			}
			if (type == typeof(StoreTab)) {
				Field(typeof(NotificationIcon), "NewsIndicator", child);
			} else if (type == typeof(PopupButton)) {
				Field(typeof(tk2dSlicedSprite), "Background", child);
				Field(typeof(tk2dTextMesh), "Label", child);
			}
			Component component = child.AddComponent(type);
			Wire(component, child);
			return component;
		}
	}
}
