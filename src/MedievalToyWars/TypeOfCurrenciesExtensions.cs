/*
 * Maps a currency to its text color via a zero-based index into
 * GameConstants.CURRENCY_TEXT_COLORS.
 */
using UnityEngine;

namespace peldador.MedievalToyWars
{
    public static class TypeOfCurrenciesExtensions
    {
        public static int GetCurrencyIndex(this TypeOfCurrencies typeOfCurrency)
        {
            // Enum value 1 maps to index 0; a value of 0 gives -1, which is out of range for the
            // color lookup.
            int currencyIndex = ((int)typeOfCurrency) - 1;
            return currencyIndex;
        }

        public static Color GetTextColor(this TypeOfCurrencies typeOfCurrency)
        {
            int currencyIndex = GetCurrencyIndex(typeOfCurrency);
            return GameConstants.CURRENCY_TEXT_COLORS[currencyIndex];
        }
    }
}
