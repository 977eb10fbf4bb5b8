/*
 * Extracts quoted fields from a CSV row by splitting on double quotes and keeping every
 * odd-indexed piece.
 */
using System;

public class TextParser
{
    public static string[] ParseCSVRowByQuotes(string updatingRow)
    {
        const char QUOTE = '"';

        string[] splitedRowByQuotes = updatingRow.Split(QUOTE);

        if (splitedRowByQuotes.Length == 0)
        {
            return new string[0];
        }
        else
        {
            // For "a","b" the split gives five pieces, so two words are kept: the ones at indices
            // 1 and 3.
            int aceptableNumbOfWords = splitedRowByQuotes.Length / 2;
            string[] aceptableWords = new string[aceptableNumbOfWords];

            int index = 1;
            int increment = 2;

            for (int i = index; i < splitedRowByQuotes.Length; i += increment)
            {
                aceptableWords[(i - 1) / 2] = splitedRowByQuotes[i];
            }

            return aceptableWords;
        }
    }
}
