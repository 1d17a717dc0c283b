/*
 * Runs the base open-group step, and only when it succeeds adds a show-interstitial message to the
 * map message central. It skips the add when such a message is already present, and it returns the
 * base result unchanged either way.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class OpenGroupAndShowInterstitialAction :
        peldador.NewToyWars.Serializables.Actions.OpenGroupAction
    {
        protected override bool TryRun(
            LevelIdentification currentLevelIdentification,
            peldador.NewToyWars.LevelFinishResult levelFinishResult)
        {
            bool result = base.TryRun(currentLevelIdentification,
                levelFinishResult);
            if (result)
            {
                var addMessage = new MedievalToyWars.Messaging.ShowInterstitialMessage();
                // The ContainsAny check stops this action from adding a second interstitial
                // message while one is already there.
                if (
                    !MapMessageCentral.Instance.ContainsAny(
                        message => message is Messaging.ShowInterstitialMessage))
                {
                    MapMessageCentral.Instance.Add(addMessage);
                }
            }

            return result;
        }
    }
}
