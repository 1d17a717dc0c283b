using System;
using UnityEngine;

namespace peldador.NewToyWars.Attributes
{
    /// <summary>
    /// Semantic attribute to describe that a string attribute of a class represents the name of a faction.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FactionListAttribute : PropertyAttribute
    {
        /// <summary>
        /// It derives from PropertyAttribute, so Unity can bind a custom property drawer to the
        /// fields it marks.
        /// </summary>
        public FactionListAttribute()
        {
        }
    }
}
