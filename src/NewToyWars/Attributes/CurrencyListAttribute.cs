using System;

namespace peldador.NewToyWars.Attributes
{
    /// <summary>
    /// Semantic attribute to describe that a string attribute of a class represents the name of a resource currency.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CurrencyListAttribute : Attribute
    {
        /// <summary>
        /// This is a marker only: it holds no data, so only its presence matters.
        /// </summary>
        public CurrencyListAttribute()
        {
        }
    }
}
