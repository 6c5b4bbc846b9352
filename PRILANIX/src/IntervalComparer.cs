/*
 * Orders grid cells whose string values are interval labels: "Unspecified", "<N", ">N" and "A-B"
 * ranges. Compare casts each argument to an UltraGridCell and picks a branch from the first
 * character of each label. It then uses the getNumber overloads to pull out the bounds it
 * compares. Ties between different label kinds are settled by fixed rules, so "<N" goes before and
 * ">N" after a range starting at N.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    class IntervalComparer : IComparer
    {
        /// <summary>
        /// Deletes the first occurrence of removeChar and parses what is left, so "&lt;10" gives
        /// 10. It throws if the character is absent, because IndexOf returns -1, or if the rest is
        /// not an integer.
        /// </summary>
        private int getNumber(String textNumber, char removeChar)
        {
            return Convert.ToInt32(textNumber.Remove(textNumber.IndexOf(removeChar),1));
        }
        /// <summary>
        /// With returnFirst it cuts from the first removeChar to the end and parses the prefix, so
        /// "10-20" gives 10. Otherwise it drops everything up to and including the last removeChar
        /// and parses the suffix, so "10-20" gives 20.
        /// </summary>
        private int getNumber(String textNumber, char removeChar, bool returnFirst)
        {
            if (returnFirst)
            {
                return Convert.ToInt32(textNumber.Remove(textNumber.IndexOf(removeChar), textNumber.Length - textNumber.IndexOf(removeChar)));
            }
            else
            {
                return Convert.ToInt32(textNumber.Remove(0, textNumber.LastIndexOf(removeChar) + 1));
            }
            
        }


        /// <summary>
        /// Both arguments must be UltraGridCell instances whose Value is a string, or the casts
        /// throw. The sign of the result follows the usual IComparer convention.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            String xText = (String)((UltraGridCell)x).Value;
            String yText = (String)((UltraGridCell)y).Value;

            // "Unspecified" sorts before any other text, whichever side it is on.
            if ((xText == "Unspecified") || (yText == "Unspecified"))
            {
                if (xText == yText)
                {
                    return 0;
                }
                else
                {
                    return (xText == "Unspecified") ? -1 : 1;
                }
            }

            // A "<N" label is ordered by N against the other label's bound. When N equals a ">M"
            // bound or a range start, it still sorts first, so "<10" comes before "10-20".
            if (xText.StartsWith("<"))
            {
                if (yText.IndexOf('<') == 0)
                {
                    return Convert.ToInt32(xText.Remove(xText.IndexOf('<'), 1)).
                        CompareTo(Convert.ToInt32(yText.Remove(yText.IndexOf('<'), 1)));
                }
                else if (yText.IndexOf('>') == 0)
                {
                    Int32 xMenorQue = getNumber(xText, '<');
                    Int32 yMayorQue = getNumber(yText, '>');
                    if (xMenorQue == yMayorQue) return -1;
                    return xMenorQue.CompareTo(yMayorQue);
                }
                else
                {
                    Int32 xMenorQue = getNumber(xText, '<');
                    Int32 yValorInicial = getNumber(yText, '-', true);
                    if (xMenorQue == yValorInicial) return -1;
                    return xMenorQue.CompareTo(yValorInicial);
                }
            }
            // This mirrors the "<N" branch: ">N" compares N with the other bound, and a tie places
            // ">N" after, so ">20" comes after "20-30".
            if (xText.StartsWith(">"))
            {
                if (yText.IndexOf('<') == 0)
                {
                    Int32 xMayorQue = getNumber(xText, '>');
                    Int32 yMenorQue = getNumber(yText, '<');
                    if (xMayorQue == yMenorQue) return 1;
                    return xMayorQue.CompareTo(yMenorQue);
                }
                else if (yText.IndexOf('>') == 0)
                {
                    return Convert.ToInt32(xText.Remove(xText.IndexOf('>'), 1)).
                        CompareTo(Convert.ToInt32(yText.Remove(yText.IndexOf('>'), 1)));
                }
                else
                {
                    Int32 xValorInicial = getNumber(xText, '>');
                    Int32 yValorFinal = getNumber(yText, '-',true);
                    if (xValorInicial == yValorFinal) return 1;
                    return xValorInicial.CompareTo(yValorFinal);
                }
            }

            // From here x is a plain range, compared by its start against y's bound. The tie
            // results are the reverse of the branches above, so Compare(x, y) and Compare(y, x)
            // agree.
            if (yText.IndexOf('<') == 0)
            {
                Int32 xValorInicial = getNumber(xText, '-', true);
                Int32 yMenorQue = getNumber(yText, '<'); 

                if (xValorInicial == yMenorQue) return 1;
                return xValorInicial.CompareTo(yMenorQue);              
            }
            else if (yText.IndexOf('>') == 0)
            {
                Int32 xValorInicial = getNumber(xText, '-', true);
                Int32 yMayorQue = getNumber(yText, '>'); 

                if (xValorInicial == yMayorQue) return -1;
                return xValorInicial.CompareTo(yMayorQue);   
            }
            // Two ranges sort by start and then by end, so "5-10" comes before "5-12", which comes
            // before "6-7".
            Int32 xValorInicial1 = getNumber(xText, '-', true);
            Int32 yValorInicial1 = getNumber(yText, '-', true);
            if (xValorInicial1 == yValorInicial1)
            {
                return getNumber(xText, '-', false).CompareTo(getNumber(yText,'-',false));
            }
            return xValorInicial1.CompareTo(yValorInicial1);
        }
    }
}
