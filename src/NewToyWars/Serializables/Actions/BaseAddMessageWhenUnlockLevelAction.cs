/*
 * Produces messages only for a level whose finish result is Accomplish. Subclasses build those
 * messages in CreateMessage from the current level.
 */
using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Utils;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseAddMessageWhenUnlockLevelAction : BaseAddMapMessageAction
    {
        protected abstract IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification);

        public sealed override IEnumerable<BaseMessage> TryCreateMessage(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            if (levelFinishResult == LevelFinishResult.Accomplish)
            {
                return CreateMessage(currentLevelIdentification);
            }


            // Any other result gives an empty sequence, so the base TryRun posts nothing and
            // reports no exit.
            return IEnumerableExtensions.Empty<BaseMessage>();

        }

    }
}
