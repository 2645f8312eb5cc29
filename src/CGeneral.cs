/*
 * Shared helpers for number text, byte arrays and folder paths. An instance carries a
 * hex-or-decimal display flag used by FormatValue, and every other method is static. Text is
 * parsed by first checking each character, then reading it as hex when it starts with "0x" and as
 * decimal otherwise; 0 is returned for anything that fails.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace Programmer_1121
{
	public class CGeneral
	{
        #region Fields

        /// <summary>
        /// Default true, so FormatValue shows hex until displayHex is set to false.
        /// </summary>
        private bool m_bHexValue = true;
        #endregion
        
        #region Constructors

        public CGeneral()
		{
		}

		#endregion

		#region Properties

		public bool displayHex
		{
			get
			{
				return m_bHexValue;
			}
			set
			{
				m_bHexValue = value;
			}
		}

		#endregion

        #region Method

		/// <summary>
		/// Convert an Int64 value to text for literal or hex format
		/// </summary>
		public string FormatValue (Int64 lValue)
		{
			if (m_bHexValue)
			{
				// Values above 32 bits get 16 digits: 0x100000000 gives "0x0000000100000000" and
				// 255 gives "0x000000FF". A negative value takes the 8-digit branch yet prints 16
				// digits, so -1 gives "0xFFFFFFFFFFFFFFFF".
				if (lValue > 0x00000000ffffffff)
					return String.Format("0x{0:X016}",lValue);
				else
					return String.Format("0x{0:X08}",lValue);
			}
			else
				return Convert.ToString(lValue);
		}
		
		/// <summary>
		/// Check if a string contains a numeric value
		/// </summary>
		public static bool CheckIfValidNumericChars(string sValue)
		{	
			bool bFoundNum = false;
			int i,j;
			if (sValue.Length == 0) return false;
			// A second character 'x' is accepted only after '0', so "1x5" is rejected while "0x5"
			// passes. An uppercase 'X' or a minus sign fails the character test below.
			if (sValue.Length >= 2)
			{
				if ((sValue[1] == 'x')&&(sValue[0] != '0'))
					return false;
			}
			for (i = 0; i < sValue.Length; i++)
			{
				bFoundNum = false;
				// Only a per-character test: "x" can appear anywhere, and "0xx" or decimal text
				// holding hex letters passes, then the conversion gives 0.
				for (j = 0; j < "xABCDEFabcdef0123456789".Length; j++)
				{
					if (sValue[i] == "xABCDEFabcdef0123456789"[j])
					{
						bFoundNum = true;
					}
				}
				if (bFoundNum == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Convert a string to a Long
		/// </summary>
		public static Int64 GetValueFromText(string sValue)
		{
			Int64 lValue = 0;
			if (!CheckIfValidNumericChars(sValue))
				return 0;
			// Convert.ToInt64 with base 16 accepts the "0x" prefix, so "0x1F" gives 31.
			if (sValue.StartsWith("0x"))
			{
				lValue = ConvertHexToDecimal(sValue);
			}
			else
			{
                if (sValue == "")
                    sValue = "0";
				try
				{
					lValue = Convert.ToInt64(sValue);
				}
				catch
				{
				}
			}
			return lValue;
		}

		public static Int64 ConvertHexToDecimal(string sValue)
		{
			Int64 lValue = 0;
			try
			{
				// Base-16 parsing reads 16 digits as two's complement, so "FFFFFFFFFFFFFFFF" gives
				// -1, and 17 or more significant digits overflow.
				lValue = Convert.ToInt64(sValue,16);
			}
			catch (System.OverflowException excpt)
			{
				// Overflow is reported; malformed hex text such as "0xx1" gives 0 below.
				MessageBox.Show ("Number too big. = " + excpt.ToString());
				return 0;
			}
			catch (System.FormatException)
			{
				return 0;
			}
			return lValue;
		}
		/// <summary>
		/// Format a number into 16, 2 or 8 hex display chars
		/// </summary>
		public static string FormatHex(Int64 lNum, Int32 iLen, string sOutput)
		{
			// The incoming sOutput value is overwritten. Any length other than 16 or 2 gives 8
			// digits, so FormatHex(255, 4, "") returns "000000FF".
			if (iLen == 16)
				sOutput = String.Format("{0:X016}",lNum);
			else if (iLen == 2)
				sOutput = String.Format("{0:X02}",lNum);
			else
				sOutput = String.Format("{0:X08}",lNum);

			return sOutput;
		}

		/// <summary>
		/// Format a number into 8 hex display chars
		/// </summary>
		public static string FormatHexNum(Int64 lNum)
		{
			return String.Format("{0:X08}",lNum);
		}

		/// <summary>
		/// Format an int into 8 hex display chars
		/// </summary>
		public static string FormatHexInt(Int32 iNum)
		{
			return String.Format("{0:X08}",iNum);
		}

        public static string ByteArrayToStr(byte[] bData)
        {
            ASCIIEncoding enc = new ASCIIEncoding();
            string s = enc.GetString(bData);
            // Cuts at the first NUL so the unused tail of a fixed buffer is dropped: bytes
            // {0x31,0x2E,0x30,0,0} give "1.0".
            int idx=s.IndexOf("\0");
            if (idx >= 0)
                return (s.Substring(0, idx));
            else
                return (s);
        }

        public static string ConvertByteArray(byte[] bArray)
        {
            string strResult = "";
            // Joins the decimal byte values with commas, so {1,2,3} gives "1,2,3" and an empty
            // array gives "".
            for (int i = 0; i < bArray.Length; i++)
            {
                strResult += bArray[i].ToString();
                if (i + 1 < bArray.Length)
                    strResult += ",";
            }
            return (strResult);
        }

		public static byte [] ConvertStringArray(ref ArrayList arr, Int32 offset)
		{
			// Takes the items from offset to the end, and each item's text must parse as a byte
			// from 0 to 255 or Byte.Parse throws. With offset past Count the array size is
			// negative and the allocation throws.
			byte [] temp = new byte[arr.Count - offset];
			Int32 j = 0;
			for(Int32 i = offset; i < arr.Count; i++)
			{
				temp[j++] += Byte.Parse(arr[i].ToString());
			}
			return temp;
		}


        public static byte[] StrToByteArray(string str)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        public static byte[] StrToByteArray(string str, int length)
        {
            byte[] in_array = new byte[length];
            byte[] out_array = new byte[length];
            ASCIIEncoding encoding = new ASCIIEncoding();

            in_array = encoding.GetBytes(str);
            // Copies into a zero-filled array of the requested length, so "AB" with length 4 gives
            // {65,66,0,0}. A string longer than length makes Array.Copy throw.
            Array.Copy(in_array, 0, out_array, 0, in_array.Length);

            return out_array;
        }

        public static string GetCurDir()
        {
            string sDir = "";
            if (System.Environment.CurrentDirectory.EndsWith("\\"))
                sDir = System.Environment.CurrentDirectory;
            else
                sDir = System.Environment.CurrentDirectory + "\\";
            return sDir;
        }

        public static string GetDir(string sFile)
        {
            string sDir = "";
            int idx = sFile.LastIndexOf("\\");
            // Returns the text before the last backslash, so "C:\a\b.xml" gives "C:\a". With no
            // backslash, or one only at the start, the result is "".
            if (idx > 0)
                sDir = sFile.Substring(0, idx);
            return sDir;
        }

        public static void CreateDirectory(string dir)
        {
            DirectoryInfo subDir = new DirectoryInfo(dir);
            if (!subDir.Exists) {
                subDir.Create();
            }
        }

		#endregion

	}
}
