/*
 * Attribute that carries a string achievement id, set once in the constructor and read through Id.
 */
using System;

namespace peldador.MedievalToyWars.GamingSocialNetwork
{
    public class AchievementIdAttribute : Attribute
    {
        private string _mId;
        
        public AchievementIdAttribute(string id)
        {
            _mId = id;
        }

        public string Id
        {
            get
            {
                return _mId;
            }
        }
    }
}
