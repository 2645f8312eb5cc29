/*
 * Splits a comma-separated argument text into trimmed items, ending at the last ')' once no comma
 * remains.
 */
using System;
using System.Collections;

namespace Programmer_1121
{
    /// <summary>
    /// Summary description for CParser.
    /// </summary>
    public class CParser
    {
        #region Constructor

        public CParser()
        {
        }

        #endregion

        #region Methods

        public static void GetParams(string strline, ref ArrayList paramsList)
        {
            string strParam = "";
            int i = 0;
            do
            {
                if (i >= strline.Length)
                    break;
                // ExtractParam returns how many characters to skip, the item plus its delimiter. A
                // zero return with an empty item ends the loop, so an empty item, such as the
                // middle of "a,,b", stops parsing there.
                i += ExtractParam(strline.Substring(i), ref strParam);
                if (strParam != "")
                    paramsList.Add(strParam);
            } while (strParam != "");
        }

        public static int ExtractParam(string strline, ref string sParam)
        {
            int index = 0;
            sParam = "";
            index = strline.IndexOf(",");
            if (index == -1)
            {
                index = strline.LastIndexOf(")");
                if (index == -1)
                    index = strline.Length;
            }

            if (index > 0)
            {
                sParam = strline.Substring(0, index);
                sParam = sParam.Trim();
                // For "a, b)" this yields "a" and a skip of 2; then " b)" has no comma and yields
                // "b" from before the ')'.
                return (index + 1);
            }
            else
            {
                return 0;
            }
        }

        #endregion
    }
}
