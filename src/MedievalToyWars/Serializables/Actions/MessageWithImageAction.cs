/*
 * Yields one message with an image, built from serialized fields. The title and the message are
 * each given as a localized session plus a key, and the fields also hold a sprite alias and a
 * strip color. The fields are protected, so subclasses can read or set them, and no value is
 * checked, so empty or null strings pass straight into the message.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class MessageWithImageAction :
        peldador.NewToyWars.Serializables.Actions.BaseAddMessageWhenUnlockLevelAction
    {
        [SerializeField]
        protected string _localizedSessionTitle;

        [SerializeField]
        protected string _localizedKeyTitle;

        [SerializeField]
        protected string _localizedSessionMessage;

        [SerializeField]
        protected string _localizedKeyMessage;

        [SerializeField]
        protected string _mapOnlyArtorkSpriteAlias;

        [SerializeField]
        protected Color _mStripColor;

        protected override IEnumerable<peldador.NewToyWars.Messaging.BaseMessage>
            CreateMessage(
                peldador.NewToyWars.Levels.Identification.LevelIdentification
                    currentLevelIdentification)
        {
            // The argument order is title session, title key, message session, message key, alias,
            // then color. Four of these are strings, so swapping two of them compiles without any
            // error.
            yield return new MessageWithImage(_localizedSessionTitle,
                _localizedKeyTitle, _localizedSessionMessage,
                _localizedKeyMessage, _mapOnlyArtorkSpriteAlias, _mStripColor);
        }
    }
}
