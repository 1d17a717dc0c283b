/*
 * Yields a review message for the current level that carries the _showNeverButton setting. It
 * yields nothing when ShouldNeverOfferReview is true or a review was already offered in this
 * level.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class ShowReviewMessageAction :
        peldador.NewToyWars.Serializables.Actions.BaseAddMessageWhenUnlockLevelAction
    {
        /// <summary>
        /// Defaults to true, so the message gets true unless this is cleared on the asset.
        /// </summary>
        [SerializeField]
        private bool _showNeverButton = true;

        protected override IEnumerable<peldador.NewToyWars.Messaging.BaseMessage>
            CreateMessage(
                LevelIdentification currentLevelIdentification)
        {
            if (SaveManagerAdditions.ShouldNeverOfferReview() ||
                SaveManagerAdditions.OfferedReviewInLevel(
                    currentLevelIdentification))
            {
                yield break;
            }

            MedievalToyWars.Messaging.ShowReviewMessage showReviewMessage =
                new Messaging
                    .ShowReviewMessage(currentLevelIdentification,
                    _showNeverButton);
            yield return showReviewMessage;
        }
    }
}
