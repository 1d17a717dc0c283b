/*
 * Helpers that parse a string into TypeOfCurrencies and build a coin icon name from it.
 */
using System;

namespace peldador.MedievalToyWars
{
    public static class StringExtensions
    {
        public static TypeOfCurrencies GetCurrency(this string stringValue)
        {
            // Enum.Parse is case-sensitive and throws on null or an unknown name.
            return (TypeOfCurrencies)Enum.Parse(typeof(TypeOfCurrencies), stringValue);
        }

        public static string GetIconAlias(this string typeOfCurrency)
        {
            return typeOfCurrency + "Coin_Frame00";
        }
    }
}
