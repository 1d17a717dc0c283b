using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    /// <summary>
    /// Lista de nomes das factions com nome constante.
    /// </summary>
    public class Factions : ScriptableObject
    {

        [SerializeField]
        private string[] _factionsNames;


        public string[] FactionsNames
        {
            get {
                return _factionsNames;
            }
        }

        /// <summary>
        /// Obtém o índice de uma faction.
        /// </summary>
        /// <param name="factionName">Nome da Faction</param>
        /// <returns>Índice da Faction</returns>
        public int GetIndex(string factionName)
        {
            // Returns the array's IndexOf result for a name that is not in the list.
            return FactionsNames.IndexOf(factionName);
        }
        
        /// <summary>
        /// Obtém o nome da faction no índice.
        /// </summary>
        /// <param name="index">índice da Faction</param>
        /// <returns>Nome da Faction</returns>
        public string GetFactionName(int index)
        {
            // Throws for an index outside the array.
            return FactionsNames[index];
        }
        
    }
}
