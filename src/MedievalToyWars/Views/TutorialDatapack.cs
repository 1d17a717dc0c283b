/*
 * Names the tutorial a tutorial view should play; GameplayView builds one when it picks a
 * consumable tutorial.
 */
namespace peldador.MedievalToyWars.Views
{
    public class TutorialDatapack
    {
        private Tutorials _mTutorialIdentifier;

        public TutorialDatapack (Tutorials tutorialIdentifier)
        {
            _mTutorialIdentifier = tutorialIdentifier;
        }

        public Tutorials TutorialIdentifier {
            get {
                return _mTutorialIdentifier;
            }
        }
    }
}
