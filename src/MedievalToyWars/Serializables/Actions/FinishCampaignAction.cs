/*
 * Yields a finish-level broadcaster message for the current level. When _showCongratulations is
 * set, it follows that with an end-game congratulation message, so the broadcast always comes
 * first.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class FinishCampaignAction :
        peldador.NewToyWars.Serializables.Actions.BaseAddMessageWhenUnlockLevelAction
    {
        [SerializeField]
        private bool _showCongratulations;

        protected override IEnumerable<peldador.NewToyWars.Messaging.BaseMessage>
            CreateMessage(
                peldador.NewToyWars.Levels.Identification.LevelIdentification
                    currentLevelIdentification)
        {
            yield return new FinishLevelEventBroadcasterMessage(
                currentLevelIdentification);

            // A serialized bool defaults to false, so only the broadcast is yielded unless this is
            // turned on.
            if (_showCongratulations)
            {
                yield return new CongratulateEndGameMessage(
                    currentLevelIdentification);
            }
        }
    }
}
