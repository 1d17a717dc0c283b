/*
 * Yields exactly one focus-on-available-flag message for the current level, with no fields and no
 * condition. AdvertiseChapterAction builds the same message when its constraint is free and
 * focusing is on.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class FocusOnAvailableFlagAction :
        peldador.NewToyWars.Serializables.Actions.BaseAddMessageWhenUnlockLevelAction
    {
        protected override IEnumerable<peldador.NewToyWars.Messaging.BaseMessage>
            CreateMessage(
                peldador.NewToyWars.Levels.Identification.LevelIdentification
                    currentLevelIdentification)
        {
            yield return new FocusOnAvailableFlagMessage(
                currentLevelIdentification);
        }
    }
}
