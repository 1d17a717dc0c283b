/*
 * Yields a show-interstitial message only when the map message central holds none yet, and
 * otherwise yields nothing.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class ShowInterstitialAction :
        peldador.NewToyWars.Serializables.Actions.BaseAddMessageWhenUnlockLevelAction
    {
        protected override IEnumerable<BaseMessage> CreateMessage(
            LevelIdentification currentLevelIdentification)
        {
            var addMessage = new Messaging.ShowInterstitialMessage();
            // CreateMessage is an iterator, so this check runs when the sequence is enumerated,
            // not when the method is called. When a message is already present, the one built
            // above is dropped.
            if (
                !MapMessageCentral.Instance.ContainsAny(
                    message => message is Messaging.ShowInterstitialMessage))
            {
                yield return addMessage;
            }
        }
    }
}
