/*
 * Looks up audio clips by alias in an inspector-filled dictionary; GetAudioClip gives null for an
 * unknown alias instead of throwing, so callers must check the result.
 */
using FullInspector;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    public class Musics : BaseScriptableObject
    {
        [SerializeField]
        private Dictionary<string, AudioClip> _audioClips = new Dictionary<string,AudioClip>();

        public AudioClip GetAudioClip(string alias)
        {
            if(_audioClips.ContainsKey(alias))
            {
                return _audioClips[alias];
            }

            return null;
        }
    }
}
