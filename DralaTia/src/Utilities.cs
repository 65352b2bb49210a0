#region Using Directives
using System;
#endregion

namespace DralaTia
{
	/// <summary>
	/// This wraps the Type.TryParse methods and provides
	/// safe type conversions.
	/// </summary>
	public sealed class Utilities
	{
		#region Constructors and Destructors
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private Utilities()
		{
		}
		#endregion

		#region Methods
        /// <summary>
        /// Returns true if the specified object is
        /// null or assigned an empty string.
        /// </summary> 
        /// <param name="strValue">Object or variable to test</param>
        /// <returns>True or False</returns>
        public static bool IsEmpty (string strValue)
        {
            try 
            {
                // Whitespace-only text counts as empty, so "   " makes every TryConvert return -1
                // rather than 0.
                if ((strValue == null) || ((strValue != null) && (strValue.Trim() == String.Empty)))
                    return true;
            }
            catch 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Attempts to convert the string to a 32-bit
        /// integer.
        /// </summary>
        /// <param name="strTemp">Source string</param>
        /// <param name="nValue">Out integer to fill</param>
        /// <returns>Returns 1 on success, 0 on failure,
        /// and -1 if the value is empty.</returns>
		public static int TryConvert(string strTemp, out int nValue)
		{
			int nErr = 0;
			nValue = 0;
            try 
            {
                // This overload never accepts negatives, because it passes false, so "-5" returns
                // 0 even though nValue ends up as -5.
                nErr = TryConvert(strTemp, out nValue, false);
            }
			catch  
			{
                nErr = 0;
			}
			return nErr;
		}

        /// <summary>
        /// Attempts to convert the string to a 32-bit
        /// integer.
        /// </summary>
        /// <param name="strTemp">Source string</param>
        /// <param name="nValue">Out integer to fill</param>
        /// <param name="acceptNegative">If true, negative
        /// numbers are allowed.</param>
        /// <returns>Returns 1 on success, 0 on failure,
        /// and -1 if the value is empty.</returns>
        public static int TryConvert(string strTemp, out int nValue, bool acceptNegative)
        {
            nValue = 0;
            try 
            {
                if (IsEmpty(strTemp))
                    return -1;
                int nTemp = 0;
                // Overflow counts as failure, so "2147483648" returns 0 and leaves nValue at 0.
                // The text is parsed with the current culture.
                if (!int.TryParse(strTemp, out nTemp))
                    return 0;
                // The parsed number is stored before the sign check, so a rejected negative still
                // leaves its value in nValue.
                nValue = nTemp;
                if (!acceptNegative &&  nTemp < 0)
                    return 0;
            }
            catch 
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Attempts to convert the string to a boolean
        /// value.
        /// </summary>
        /// <param name="strTemp">Source string</param>
        /// <param name="bValue">Out boolean to fill</param>
        /// <returns>Returns 1 on success, 0 on failure,
        /// and -1 if the value is empty.</returns>
		public static int TryConvert(string strTemp, out bool bValue)
		{
			int nErr = 0;
            bValue = false;
			try 
			{
                if (IsEmpty(strTemp))
                    return -1;
                strTemp = strTemp.Trim();
                // Matching ignores case and the surrounding whitespace trimmed above. Any other
                // text, such as "y" or "2", leaves nErr at 0 and bValue false.
                if ((string.Compare(strTemp, "true", true) == 0) || (string.Compare(strTemp, "1", true) == 0) || (string.Compare(strTemp, "yes", true) == 0))
                {
                    bValue = true;
                    nErr = 1;
                }
                else if ((string.Compare(strTemp, "false", true) == 0) || (string.Compare(strTemp, "0", true) == 0) || (string.Compare(strTemp, "no", true) == 0))
                {
                    bValue = false;
                    nErr = 1;
                }
			}
			catch 
			{
				nErr = 0;
			}
			return nErr;
		}

        /// <summary>
        /// Attempts to convert the string to a DateTime
        /// value.
        /// </summary>
        /// <param name="strTemp">Source string</param>
        /// <param name="dtValue">Out DateTime to fill</param>
        /// <returns>Returns 1 on success, 0 on failure,
        /// and -1 if the value is empty.</returns>
        public static int TryConvert(string strTemp, out DateTime dtValue)
        {
            // On empty or unparseable input the out value is the current time, not a fixed
            // default, so callers must check the result code before using it.
            dtValue = DateTime.Now;
            try 
            {
                if (IsEmpty(strTemp))
                    return -1;
                DateTime dtTemp = DateTime.Now;
                // DateTime.TryParse follows the current culture, so the same text can parse
                // differently on another machine.
                if (!DateTime.TryParse(strTemp, out dtTemp))
                    return 0;
                dtValue = dtTemp;
            }
            catch 
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Attempts to convert the string to a 64-bit
        /// integer
        /// </summary>
        /// <param name="strTemp">Source string</param>
        /// <param name="lValue">Out long integer to fill</param>
        /// <returns>Returns 1 on success, 0 on failure,
        /// and -1 if the value is empty.</returns>
        public static int TryConvert(string strTemp, out long lValue)
        {
            lValue = 0;
            try 
            {
                if (IsEmpty(strTemp))
                    return -1;
                long lTemp = 0;
                // This accepts values beyond the 32-bit range, such as "3000000000", which the int
                // overload rejects.
                if (!long.TryParse(strTemp, out lTemp))
                    return 0;
                lValue = lTemp;
            }
            catch 
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Attempts to convert the string to a float
        /// </summary>
        /// <param name="strTemp">Source string</param>
        /// <param name="fValue">Out float to fill</param>
        /// <returns>Returns 1 on success, 0 on failure,
        /// and -1 if the value is empty.</returns>
        public static int TryConvert(string strTemp, out float fValue)
        {
            fValue = 0;
            try 
            {
                if (IsEmpty(strTemp))
                    return -1;
                float fTemp = 0;
                // The current culture decides the decimal separator, so "1.5" may fail where "1,5"
                // succeeds.
                if (!float.TryParse(strTemp, out fTemp))
                    return 0;
                fValue = fTemp;
            }
            catch 
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Attempts to convert the string to a double
        /// </summary>
        /// <param name="strTemp">Source string</param>
        /// <param name="dValue">Out double to fill</param>
        /// <returns>Returns 1 on success, 0 on failure,
        /// and -1 if the value is empty.</returns>
        public static int TryConvert(string strTemp, out double dValue)
        {
            dValue = 0;
            try 
            {
                if (IsEmpty(strTemp))
                    return -1;
                double dTemp = 0;
                if (!double.TryParse(strTemp, out dTemp))
                    return 0;
                dValue = dTemp;
            }
            catch 
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Analyzes an error code and returns true if the conversion
        /// succeeded (or the value was empty) and false otherwise.
        /// </summary>
        /// <param name="nErr">Conversion result error</param>
        /// <returns>true or false</returns>
        public static bool CheckConversionError(int nErr)
        {
            // Empty input counts as success by default, so a blank field passes this check.
            return CheckConversionError(nErr, true);
        }

        /// <summary>
        /// Analyzes an error code and returns true if the conversion
        /// succeeded and false otherwise.
        /// </summary>
        /// <param name="nErr">Conversion result error</param>
        /// <param name="ignoreIfEmpty">Treat the result as a success if
        /// the converted value was empty to begin with</param>
        /// <returns>true or false</returns>
        public static bool CheckConversionError(int nErr, bool ignoreIfEmpty)
        {
            // Only -1 depends on ignoreIfEmpty. Every code other than -1 and 0 counts as success,
            // not just 1.
            if (nErr == -1 && ignoreIfEmpty)
                return true;
            if (nErr == -1)
                return false;
            if (nErr == 0)
                return false;
            return true;
        }
		#endregion
	}
}
