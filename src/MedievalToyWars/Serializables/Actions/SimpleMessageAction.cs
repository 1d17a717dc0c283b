/*
 * Yields one simple message holding a localized session and key taken from serialized fields. The
 * current level is ignored, so every run yields the same message.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class SimpleMessageAction :
        peldador.NewToyWars.Serializables.Actions.BaseAddMessageWhenUnlockLevelAction
    {
        #region Inspector

        [SerializeField]
        private string _localizedMessageSession;

        [SerializeField]
        private string _localizedMessageKey;

        #endregion

        protected override IEnumerable<peldador.NewToyWars.Messaging.BaseMessage>
            CreateMessage(
                peldador.NewToyWars.Levels.Identification.LevelIdentification
                    currentLevelIdentification)
        {
            // The session comes before the key, and both strings go through unchecked.
            yield return new MedievalToyWars.Messaging.SimpleMessage(
                _localizedMessageSession, _localizedMessageKey);
        }
    }
}
