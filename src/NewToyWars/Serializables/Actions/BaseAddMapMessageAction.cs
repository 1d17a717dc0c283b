/*
 * Turns an exit-to-map action into one that posts messages. Subclasses produce the messages in
 * TryCreateMessage, TryRun hands each to MapMessageCentral, and NeedsToExit becomes true exactly
 * when at least one message was posted.
 */
using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Utils;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseAddMapMessageAction : BaseExitToMapAction
    {
        public abstract IEnumerable<BaseMessage> TryCreateMessage(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult);


        protected sealed override bool TryRun(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {
            bool createdAnyMessage = false;

            // Enumerating here is what actually runs lazy TryCreateMessage iterators, together
            // with any condition they check.
            foreach (BaseMessage message in TryCreateMessage(currentLevelIdentification, levelFinishResult))
            {
                createdAnyMessage = true;
                MapMessageCentral.Instance.Add(message);
            }

            return createdAnyMessage;
        }
    }
}
