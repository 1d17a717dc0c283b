/*
 * Static facade over the tutorial state. The "needs to play" flags go straight through to
 * SaveManagerAdditions, and GetTutorial builds a Tutorial from a Resources prefab and localized
 * text.
 */
using UnityEngine;

using peldador.NewToyWars;
using peldador.Utils;


namespace peldador.MedievalToyWars.TutorialSystem
{
    public static class TutorialManager
    {
        public static bool NeedsToPlayTutorial(Tutorials tutorialIdentifier)
        {
            return SaveManagerAdditions.NeedsToPlayTutorial(tutorialIdentifier);
        }

        public static void SetNeedsToPlayTutorial(Tutorials tutorialIdentifier, bool needsToPlay)
        {
            SaveManagerAdditions.SetNeedsToPlayTutorial(tutorialIdentifier, needsToPlay);
        }

        public static Tutorial GetTutorial(Tutorials tutorialIdentifier)
        {
            // Loads the prefab from "<Folders.Prefabs>/<SpecialFolders.Tutorials>/<identifier>".
            // If none exists, Resources.Load returns null and the Instantiate call fails.
            TutorialAnimation tutorialAnimationInstance
                = (TutorialAnimation)Object.Instantiate(
                    (TutorialAnimation)Resources.Load(Folders.Prefabs.ToString() + "/" + SpecialFolders.Tutorials.ToString() + "/" + tutorialIdentifier.ToString(), typeof(TutorialAnimation))
                );
            // Must be set here because TutorialAnimation.Play needs TutorialToPlay to have a
            // value.
            tutorialAnimationInstance.TutorialToPlay = tutorialIdentifier;

            // Text keys are built from the enum name: "TUTORIAL_<id>_TITLE" for the title and
            // "TUTORIAL_<id>" for the speech.
            string title = LocalizationManager.GetText("KING", "TUTORIAL_" + tutorialIdentifier + "_TITLE");
            string speech = LocalizationManager.GetText("KING", "TUTORIAL_" + tutorialIdentifier);

            return new Tutorial(tutorialAnimationInstance, title, speech);
        }
    }
}
