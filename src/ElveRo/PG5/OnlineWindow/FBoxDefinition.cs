/*
 * Parses an FBox definition text made of key=value lines into fields and gives access to them by
 * key. FBoxDefinition turns each line into an FBoxDefinitionField. An 'av' entry whose value ends
 * in a ';' tail is split into two fields with the same key. GetField finds a field by key.
 * FBoxDefinitionField.GetAdjust turns a value into an AdjustValue by tokenizing it on spaces
 * outside double quotes.
 */
using System;
using System.Collections.Generic;

namespace ElveRo.PG5.OnlineWindow
{
    class FBoxDefinition
    {
        public List<FBoxDefinitionField> _fields = new List<FBoxDefinitionField>();

        public FBoxDefinition(string sContent)
        {
            

            // Lines are split on '\n' only; the Trim below removes a trailing '\r', and blank
            // lines are skipped.
            string[] sLines = sContent.Split(new char[] { '\n'});
            foreach (string sLine in sLines)
            {
                if (!String.IsNullOrEmpty(sLine.Trim()))
                {
                    FBoxDefinitionField field = new FBoxDefinitionField(sLine.Trim());
                    _fields.Add(field);
                    //Parsing the adjustable content
                    if (field.sTitle.StartsWith("av"))
                    {
                        // Only the last ';' splits: "AV1=a;b;Help" keeps "a;b" in the original
                        // field and adds a second "av1=" field with the value "Help" right after
                        // it.
                        int i = field.sValue.LastIndexOf(";");
                        if (i > -1)
                        {
                            string sTail = field.sValue.Substring(i + 1).Trim();
                            if (sTail.Length > 0)
                            {
                                FBoxDefinitionField another = new FBoxDefinitionField(String.Format("{0}{1}", field.sTitle, sTail));
                                _fields.Add(another);
                                field.sValue = field.sValue.Substring(0,i);
                                // sLine is rebuilt from the lowercase title, so its casing can
                                // differ from the source line.
                                field.sLine = String.Format("{0}{1}", field.sTitle, field.sValue);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches case-insensitively against the title, which includes the '=', so callers pass
        /// for example "av1="; with duplicate titles the first one added wins, which for a split
        /// 'av' line is the truncated original.
        /// </summary>
        public FBoxDefinitionField GetField(string sTitle)
        {
            foreach (FBoxDefinitionField bd in _fields)
            {
                if (String.Compare(sTitle, bd.sTitle, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return bd;
            }
            return null;
        }
    }
    class AdjustValue
    {
        public string sType;
        public string sRange;
        public string sStatic;
        public string sValue;
        public string sFormat = "%d";
        
        /// <summary>
        /// Token 0 gives sType and token 1 gives sStatic. Token 2 is appended to sStatic if it is
        /// an integer, or becomes sFormat if it starts with '%'. Later tokens go by their first
        /// character into sFormat, sValue or sRange, with the last match winning and other tokens
        /// ignored. For example, int "Delay" 5 {0..9} =3 gives sStatic "Delay" 5 (quotes kept),
        /// sRange {0..9}, sValue =3 and the default sFormat.
        /// </summary>
        public AdjustValue(string sContent)
        {

            int iStartIndex = 0;
            bool bBlockAdd = false;

            //Collecting values in quotation mark into one item
            List<string> items = new List<string>();

            for (int i = 0; i < sContent.Length; i++)
            {
                // Quote characters stay in the token; an unmatched quote keeps the rest of the
                // text, spaces included, as one token.
                if (sContent[i] == '\"')
                    bBlockAdd = !bBlockAdd;

                if (sContent[i] == ' ' && !bBlockAdd)
                {
                    // Runs of consecutive spaces produce no empty tokens.
                    if (i > iStartIndex)
                    {
                        items.Add(sContent.Substring(iStartIndex, i - iStartIndex));
                        iStartIndex = i + 1;

                    }
                    else
                    {
                        iStartIndex = i + 1;
                    }
                }
            }
            if (sContent.Length > iStartIndex)
            {
                items.Add(sContent.Substring(iStartIndex));
            }

            for (int i = 0; i < items.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        sType = items[i];
                        continue;
                    case 1:
                        sStatic = items[i];
                        continue;
                    case 2:
                        int iTemp;
                        if (Int32.TryParse(items[i], out iTemp))
                        {
                            sStatic = String.Format("{0} {1}",sStatic, iTemp);
                            continue;
                        }
                        else if(items[i].StartsWith("%"))
                        {
                            sFormat = items[i];
                            continue;
                        }
                        continue;
                }

                if (items[i].StartsWith("%"))
                    sFormat = items[i];
                else if (items[i].StartsWith("="))
                    sValue = items[i];
                else  if (items[i].StartsWith("{"))
                    sRange = items[i];
            }
        }
    }

    class FBoxDefinitionField
    {
        public string sTitle = "";
        public string sValue = "";
        public string sLine;
        public bool bDifferent;
        public bool bChecked;

        public FBoxDefinitionField(string sContent)
        {
            sLine = sContent;
            // Splits at the first '='; the title keeps the '=' and is lowercased, and a line
            // without '=' leaves title and value empty while sLine still holds the whole line.
            int i = sContent.IndexOf('=');
            if (i > -1)
            {
                sTitle = sContent.Substring(0, i+1).ToLower();
                sValue = sContent.Substring(i + 1);
            }
        }
        public AdjustValue GetAdjust()
        {
            // Parses the current sValue afresh on every call.
            AdjustValue av = new AdjustValue(sValue);
            return av;
        }
    }
}
