/*
 * Shows the credits screen, filling two lines with translation credits built from localized
 * language names and fixed translator names. The text is built once in Awake. OnStart hides the
 * published text and moves the layout to its non-published positions. The close button and Escape
 * both remove the layer.
 */
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using UnityEngine;
using peldador.tk2d;

namespace peldador.MedievalToyWars.Views
{
	public class CreditsView : IInputReceivable
	{
		/// <summary>
		/// Produces "Language: Name"; only the language part is localized.
		/// </summary>
		private const string LANGUAGE_AND_AUTHOR_FORMAT = "{0}: {1}";
		private const string LANGUAGE_SEPARATOR = " - ";
		private const string FRENCH_TRANSLATOR = "Claire Fontaine";
		private const string SPANISH_TRANSLATOR = "Diego Navarro";
		private const string GERMAN_TRANSLATOR = "Klaus Becker";
		private const string ITALIAN_TRANSLATOR = "Luca Bianchi";		
		
		[SerializeField]
		private GameObject _closeButton;

		[SerializeField]
		private tk2dTextMesh _languageLine1;

		[SerializeField]
		private tk2dTextMesh _languageLine2;		

		[SerializeField]
		private GameObject _publishedText;

    [SerializeField]
    private MultiplePositionsSetter _developedAndPublishedPositionSetter;

		private void Awake ()
		{
			RegisterButtonAction (_closeButton.name, (gameobject) => { }, (gameobject) =>
			                      {
				Close ();
			});
			
			string language1Author1 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "FRENCH_LANGUAGE"), FRENCH_TRANSLATOR);
			string language2Author2 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "SPANISH_LANGUAGE"), SPANISH_TRANSLATOR);
			string language3Author3 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "GERMAN_LANGUAGE"), GERMAN_TRANSLATOR);
			string language4Author4 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "ITALIAN_LANGUAGE"), ITALIAN_TRANSLATOR);			
			// Each line joins two language credits with the separator, giving the shape "A: B - C:
			// D".
			string line1Left = language1Author1 + LANGUAGE_SEPARATOR + language2Author2;
			string line2Rigth = language3Author3 + LANGUAGE_SEPARATOR + language4Author4;
			
			TextMeshFormatter.FormatTextMeshFollowingTemplate (new Tk2dTextMeshContainer(_languageLine1), line1Left, true);
			TextMeshFormatter.FormatTextMeshFollowingTemplate (new Tk2dTextMeshContainer(_languageLine2), line2Rigth, true);
		}

		public override void OnStart ()
		{
			_publishedText.SetActive (false);
      // The position group is chosen by the enum member's name, so the setter needs a group with
      // exactly that name.
      _developedAndPublishedPositionSetter.SetPositionsOfGroup (DevelopedAndPublishedPositions.NonPublishedPositions.ToString());
		}
				
		public override bool OnEscapeKeyDown ()
		{
			Close ();
			return true;
		}
		
		private void Close ()
		{
			LayerManager.Instance.RemoveLayer (this.gameObject, false, true);
		}
	}
}
