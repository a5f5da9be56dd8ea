/*
 * Parses a string as an Int32, returning 0 or a value the caller supplies when parsing fails.
 */
using System;

namespace Extensions.Converter
{
    /// <summary>
    /// 文字列変換用クラス
    /// </summary>
    public class StringConverter
    {
        /// <summary>string型をint型に変換する。変換できないときは0を返す。</summary>
        /// <param name="value">変換するstring型の値</param>
        /// <returns>int型の値</returns>
        public static int StrToInt(string value)
        {
            try
            {
                // Convert.ToInt32 returns 0 for null. It throws for text such as "abc", "" or a
                // number outside the Int32 range, and the catch turns that into 0.
                return Convert.ToInt32(value);
            }
            catch 
            {
                return 0;
            }
        }
        /// <summary>
        /// 文字列をInt32に変換する。変換できないときは指定した値を返す。
        /// </summary>
        /// <param name="value">変換するstring型の値</param>
        /// <param name="DefaultValue">返す値</param>
        /// <returns></returns>
        public static int StrToIntDef(string value, int DefaultValue)
        {
            try
            {
                // Any exception gives DefaultValue, but null still returns 0 from Convert.ToInt32,
                // not DefaultValue.
                return Convert.ToInt32(value);
            }
            catch 
            {
                return DefaultValue;
            }
        }
    }
}
