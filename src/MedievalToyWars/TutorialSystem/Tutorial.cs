/*
 * Holds a tutorial's instantiated animation with its title and speech text;
 * TutorialManager.GetTutorial builds it, and nothing changes after construction.
 */
namespace peldador.MedievalToyWars.TutorialSystem
{
    public class Tutorial
    {
        private TutorialAnimation _mAnimation;
        private string _mTitle;
        private string _mSpeech;

        /// <summary>
        /// Stores the values as given, without null checks.
        /// </summary>
        public Tutorial(TutorialAnimation animation, string title, string speech)
        {
            _mAnimation = animation;
            _mTitle = title;
            _mSpeech = speech;
        }

        public TutorialAnimation Animation
        {
            get { return _mAnimation; }
        }

        public string Title
        {
            get { return _mTitle; }
        }

        public string Speech
        {
            get { return _mSpeech; }
        }
    }
}
