/*
 * Yields the messages for the current level from the state of one group constraint. If the
 * constraint is free or will be free, it yields a focus-on-available-flag message, and only when
 * _focusOnNextAvailableLevel is set. Otherwise it yields a chapter advertisement built from the
 * constraint and the campaign type. So when the constraint is free and focusing is off, the
 * sequence is empty.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class AdvertiseChapterAction :
        peldador.NewToyWars.Serializables.Actions.BaseAddMessageWhenUnlockLevelAction
    {
        #region Inspector

        [peldador.NewToyWars.Attributes.LevelConstraint]
        [SerializeField]
        private peldador.NewToyWars.Levels.Identification.LevelIdentification
            _constraint;

        [SerializeField]
        private bool _focusOnNextAvailableLevel;

        [SerializeField]
        private CampaignType _campaignType;

        #endregion

        protected override IEnumerable<peldador.NewToyWars.Messaging.BaseMessage>
            CreateMessage(
                peldador.NewToyWars.Levels.Identification.LevelIdentification
                    currentLevelIdentification)
        {
            if (Map.MapUnlockerExtensions.IsGroupConstraintFreeOrWillBeFree(
                _constraint))
            {
                if (_focusOnNextAvailableLevel)
                {
                    yield return new FocusOnAvailableFlagMessage(
                        currentLevelIdentification);
                }
            }
            else
            {
                // This is reached only while the constraint is not free, so the advert names the
                // constraint and not the current level.
                yield return new AdvertiseChapterMessage(_constraint,
                    _campaignType);
            }
        }
    }
}
