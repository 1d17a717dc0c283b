/*
 * On an Accomplish finish, sets the saved flag that the review button should be shown. It leaves
 * the flag alone when ShouldNeverOfferReview is true or the flag is already set, and any other
 * finish result changes nothing.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class ShowReviewButtonAction : ILevelCompletedAction
    {
        public void Run(LevelIdentification currentLevelIdentification,
            LevelFinishResult levelFinishResult)
        {
            if (levelFinishResult == LevelFinishResult.Accomplish)
            {
                if (!SaveManagerAdditions.ShouldNeverOfferReview() &&
                    !SaveManagerAdditions.NeedsToShowReviewButton())
                {
                    SaveManagerAdditions.SetNeedsToShowReviewButton(true);
                }
            }
        }
    }
}
