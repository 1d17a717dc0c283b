/*
 * Passes on the messages of a wrapped message action only when a condition holds, and yields
 * nothing otherwise.
 */
using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public sealed class ConditionalAddMapMessageAction : BaseAddMapMessageAction
    {
        [SerializeField]
        private BaseAddMapMessageAction _mapMessageAction;

        [SerializeField]
        private BaseConditional _conditional;

        public override IEnumerable<BaseMessage> TryCreateMessage(LevelIdentification currentLevelIdentification, LevelFinishResult levelFinishResult)
        {

            // Because this is an iterator, the condition is checked when the sequence is
            // enumerated, not when TryCreateMessage is called.
            if (_conditional.Evaluate(currentLevelIdentification, levelFinishResult))
            {
                // Calls the wrapped action's TryCreateMessage instead of its Run. The messages are
                // therefore posted by this action's TryRun, and the wrapped action's NeedsToExit
                // is not changed.
                foreach (var message in _mapMessageAction.TryCreateMessage(currentLevelIdentification, levelFinishResult))
                { 
                    yield return message;
                }
            }

        }
    }
}
