/*
 * Wraps a cell's text so grid columns sort by the first free-standing number in it rather than
 * alphabetically. CompareTo extracts that number from both sides' ToString text with GetValue and
 * subtracts the two; text without a usable number counts as -1 and sorts first.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CellButtons
{
    /// <summary>
    /// This is support class for grid column header (aka CellValue)
    /// </summary>
    internal class ExpressionObject : IComparable
    {
        string s;

        public ExpressionObject(string s)
        {
            this.s = s;
        }

        public override string ToString()
        { //return s was required for sorting to work
            return s;
        }

        public string Val
        {
            get { return s; }
            set { s = value; }
        }

        /// <summary>
        /// Digits count only outside parentheses and brackets, and a digit run survives only if a
        /// space, '[' or the end of the text follows it; any other character clears it. So "Input 3
        /// (x)" gives 3, "(2) 7" gives 7, "R12a" gives -1, and a run too long for Int32 also gives
        /// -1.
        /// </summary>
        public int GetValue(string p_sValue)
        {
            bool bValue = false;
            int iComment = 0;
            int iBraces = 0;
            System.Text.StringBuilder sbValue = new System.Text.StringBuilder();
            for (int iIndex = 0; iIndex < p_sValue.Length; iIndex++)
            {
                if (Char.IsDigit(p_sValue[iIndex]))
                {
                    if (iComment == 0 && iBraces == 0)
                    {
                        sbValue.Append(p_sValue[iIndex]);
                        if (!bValue)
                            bValue = true;
                    }
                }
                else
                {
                    if (p_sValue[iIndex] == '(')
                        iComment++;
                    if (p_sValue[iIndex] == '[')
                        iBraces++;
                    if (p_sValue[iIndex] == ')' && iComment > 0)
                        iComment--;
                    if (p_sValue[iIndex] == ']' && iBraces > 0)
                        iBraces--;
                    // The scan stops at the first space or '[' after any counted digit, even if
                    // the run was cleared since, so "R12a 5" returns -1.
                    if (bValue && (p_sValue[iIndex] == ' ' || p_sValue[iIndex] == '['))
                        break;
                    if (sbValue.Length > 0)
                        sbValue.Remove(0, sbValue.Length);
                }
            }
            int iResult;
            if (sbValue.Length > 0 && Int32.TryParse(sbValue.ToString(), out iResult))
                return iResult;
            return -1;
        }

        public int CompareTo(object obj)
        {
            // For example, "Item 10" against "Item 9" yields 1, so 9 sorts before 10.
            return this.GetValue(this.ToString()) - this.GetValue(obj.ToString());
        }
    }
}
