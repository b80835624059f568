using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace welriDor.Common.Utility
{
    public static class CommonHelper
    {
        /// <summary>
        /// Iban numarasının formatını kontrol eder
        /// </summary>
        /// <param name="iban"></param>
        /// <returns></returns>
        public static bool IsIbanMatch(this string iban)
        {
            // A masked number containing "*" is rejected before any other check.
            if (iban == null || iban.Contains("*")) return false;
            
            // A value made only of zeros and dashes is treated as no IBAN at all.
            if (IsAllCharactersZero(iban))
            {
                return false;
            }

            // The whole text must be "TR" plus 24 digits; spaced formatting is rejected.
            Regex regex = new Regex(@"^TR\d{24}$");
            if (regex.IsMatch(iban)) return true;
            
            return false;
        }

        /// <summary>
        /// Verilen string değerin sadece sıfırlardan oluşup oluşmadığını kontrol eder
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsAllCharactersZero(string s)
        {
            // Dashes are ignored, so "000-000" counts as all zero; an empty string also returns
            // true.
            string toNumeric = s.Replace("-", "");
            for (int i = 0; i < toNumeric.Length; ++i)
                if (toNumeric[i] != '0')
                    return false;

            return true;
        }
        
        public static string ToEng(this string str)
        {
            // Both arrays must stay the same length and in matching order, since index i of one
            // maps to index i of the other.
            string[] oldValue = {"Ç", "ç", "Ğ", "ğ", "ı", "İ", "Ö", "ö", "Ş", "ş", "Ü", "ü"};
            string[] newValue = {"C", "c", "G", "g", "i", "I", "O", "o", "S", "s", "U", "u"};

            for (int i = 0; i < oldValue.Length; i++)
            {
                str = str.Replace(oldValue[i], newValue[i]);
            }

            return str;
        }
        
        /// <summary>
        /// Verilen pozitif veya negatif string değeri pozitif double'a çevirir
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static double ToDoubleWithoutSign(this string s)
        {
            // Null, empty or whitespace input yields 0 rather than throwing.
            if (string.IsNullOrWhiteSpace(s) || string.IsNullOrEmpty(s)) return 0.00;

            // Every minus and plus is removed, not just a leading one, so "-12.5" becomes 12.5.
            s = s.Replace("-", "").Replace("+", "");
            // Parsing follows the current thread culture, so the decimal separator depends on the
            // machine's regional settings.
            return Convert.ToDouble(s);
        }
        
        /// <summary>
        /// Verilen pozitif veya negatif string değeri double'a çevirir
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static double ToDouble(this string s)
        {
            // Empty input gives 0; otherwise the sign is kept and parsing uses the current
            // culture.
            if (string.IsNullOrWhiteSpace(s) || string.IsNullOrEmpty(s)) return 0.00;
            return Convert.ToDouble(s);
        }
    }
}
