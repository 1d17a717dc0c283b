/*
 * A chat widget holding four store buttons. Setup registers one action per button, keyed by the
 * button object's name, and that action opens the matching store link through URLOpener. Create
 * loads the prefab named after this type from the interface prefab folder in Resources and
 * instantiates it. Setup has to be called on the created instance before the buttons respond.
 */
using UnityEngine;

using peldador.Utils.LayerSystem;
using peldador.Utils;
using peldador.NewToyWars;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class StoreButtons : KingChatWidget
	{
		/// <summary>
		/// Each link constant is opened by exactly one button action in Setup.
		/// </summary>
		const string APP_STORE_ADDRESS = "http://services.storelinks.example/TINY_EMPIRE/PAID/AppStore/storelink/go";
		const string GOOGLE_PLAY_ADDRESS = "http://services.storelinks.example/TINY_EMPIRE/FREE/GooglePlay/storelink/go";
		const string WINDOWS_PHONE_ADDRESS = "http://services.storelinks.example/TINY_EMPIRE/FREE/WindowsPhoneStore/storelink/go";
		const string AMAZON_ADDRESS = "http://services.storelinks.example/TINY_EMPIRE/FREE/Amazon/storelink/go";

		[SerializeField]
		GameObject _appStoreButton;
		[SerializeField]
		GameObject _playStoreButton;
		[SerializeField]
		GameObject _windowsStoreButton;
		[SerializeField]
		GameObject _amazonStoreButton;



		public override void Setup(IInputReceivable inputReceivable)
		{
			// The first callback does nothing, and only the second one opens the link.
			// Registration uses the object name, so each button needs a distinct name that the
			// input receiver recognises.
			inputReceivable.RegisterButtonAction(_appStoreButton.name, (gameobject) => { return; }, (gameobject) =>
				{
					URLOpener.OpenUrl(APP_STORE_ADDRESS);
				}
			);

			inputReceivable.RegisterButtonAction(_playStoreButton.name, (gameobject) => { return; }, (gameobject) =>
				{
					URLOpener.OpenUrl(GOOGLE_PLAY_ADDRESS);
				}
			);

			inputReceivable.RegisterButtonAction(_windowsStoreButton.name, (gameobject) => { return; }, (gameobject) =>
				{
					URLOpener.OpenUrl(WINDOWS_PHONE_ADDRESS);
				}
			);

			inputReceivable.RegisterButtonAction(_amazonStoreButton.name, (gameobject) => { return; }, (gameobject) =>
				{
					URLOpener.OpenUrl(AMAZON_ADDRESS);
				}
			);
		}

		public static StoreButtons Create()
		{
			// Path example: Folders.Prefabs + "/" + SpecialFolders.Interface + "/StoreButtons". If
			// Load finds nothing, it returns null and the instantiation fails.
			StoreButtons storeButtons = Instantiate(Resources.Load<StoreButtons>(Folders.Prefabs + "/" + SpecialFolders.Interface + "/" + typeof(StoreButtons).Name));

			return storeButtons;
		}
	}
}
