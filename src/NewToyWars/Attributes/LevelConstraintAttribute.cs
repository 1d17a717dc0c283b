using System;

namespace peldador.NewToyWars.Attributes
{
    /// <summary>
    /// Semantic attribute to describe that a string attribute of a class represents the name of a level snapping constraint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class LevelConstraintAttribute : Attribute
    {
        /// <summary>
        /// This is a marker only: it holds no data, so only its presence on a field or property
        /// matters.
        /// </summary>
        public LevelConstraintAttribute()
        {
        }
    }
}
