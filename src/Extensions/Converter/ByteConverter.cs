/*
 * Converts between signed and unsigned bytes, between integers and byte arrays, and from a byte to
 * an eight-digit binary string. The integer and array methods go through Union64, whose fields
 * overlap in memory. A value is written to the long field and its bytes are read out one by one,
 * or bytes are written and the long is read back. Byte order therefore follows the machine: on a
 * little-endian platform index 0 holds the least significant byte, and InvertArray can reverse an
 * array into the other order.
 */
using System;
using System.Runtime.InteropServices;

namespace Extensions.Converter
{
    /// <summary>
    /// バイトトを別の型に変換するクラス
    /// </summary>
    public class ByteConverter
    {
        /// <summary>
        /// SByte型をByte型に変換する
        /// </summary>
        /// <param name="sb"></param>
        /// <returns></returns>
        public static byte SByteToByte(sbyte sb)
        {
            // For a negative sb, 0xff - ~sb equals 256 + sb, which is its two's-complement bit
            // pattern. So -1 gives 255 - 0 = 255 and -128 gives 255 - 127 = 128, while 0..127 pass
            // through unchanged.
            return (byte)(sb < 0 ? 0xff - ~sb : sb);
        }
        /// <summary>
        /// Byte型をSByte(>=128)型に変換する
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte ByteToSByte(byte b)
        {
            // Values 128..255 return 256 - b, the magnitude of the negative number those bits mean
            // as an sbyte. So 200 (sbyte -56) gives 56, 255 gives 1 and 128 gives 128; the result
            // is still a byte.
            if (b < 128) return b;
            else return (byte)(~b + 1);
        }
        /// <summary>
        /// 32ビット符号付き整数をByte型に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte IntToByte(int value)
        {
            // Accepts -128..255, the combined ranges of sbyte and byte. Negative values become
            // their bit pattern, so -1 and 255 both give 255.
            if ((value < -128) || (value > 255)) throw new System.ArgumentOutOfRangeException("int value");
            if (value < 0)
            {
                return SByteToByte((sbyte)value);
            }
            else
            {
                return (byte)value;
            }
        }
        /// <summary>
        /// 32ビット符号付き整数をByte配列に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] IntToByteArray(int value)
        {
            return ByteConverter.Int32ToByteArray(value);
        }
        /// <summary>
        /// 64ビット符号付き整数をByte配列に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] Int64ToByteArray(long value)
        {
            Union64 u = new Union64();

            // The long is written first so that all eight byte fields hold its bytes before they
            // are read out.
            u.Value = value;

            byte[] retvalue = new byte[8];

            retvalue[0] = u.Byte0;
            retvalue[1] = u.Byte1;
            retvalue[2] = u.Byte2;
            retvalue[3] = u.Byte3;
            retvalue[4] = u.Byte4;
            retvalue[5] = u.Byte5;
            retvalue[6] = u.Byte6;
            retvalue[7] = u.Byte7;
            return retvalue;
        }
        /// <summary>
        /// 32ビット符号付き整数をByte配列に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] Int32ToByteArray(int value)
        {
            Union64 u = new Union64();

            // Widening the int to a long extends its sign, but only the first four bytes are read.
            // On a little-endian machine, 1 gives {1,0,0,0} and -1 gives {0xFF,0xFF,0xFF,0xFF}.
            u.Value = value;

            byte[] retvalue = new byte[4];

            retvalue[0] = u.Byte0;
            retvalue[1] = u.Byte1;
            retvalue[2] = u.Byte2;
            retvalue[3] = u.Byte3;
            return retvalue;
        }
        /// <summary>
        /// 16ビット符号付き整数をByte配列に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] Int16ToByteArray(int value)
        {
            Union64 u = new Union64();

            // Only the first two bytes are kept and higher bits are dropped without error. On a
            // little-endian machine 0x12345 gives {0x45,0x23}.
            u.Value = value;

            byte[] retvalue = new byte[2];

            retvalue[0] = u.Byte0;
            retvalue[1] = u.Byte1;
            return retvalue;
        }
        /// <summary>
        /// Byte配列を32ビット符号付き整数に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ByteArrayToInt(params byte[] value)
        {
            return ByteArrayToInt32(value);
        }
        /// <summary>
        /// Byte配列を16ビット符号付き整数に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ByteArrayToInt16(params byte[] value)
        {
            Union64 u = new Union64();
            byte[] work = new byte[2];
            // Reads exactly value[0] and value[1]. Fewer than two bytes throws
            // IndexOutOfRangeException, and any extra bytes are ignored.
            for (int i = 0; i < work.Length; i++) work[i] = value[i];

            u.Byte0 = work[0];
            u.Byte1 = work[1];

            // The cast to short extends the sign, so the result is -32768 to 32767: {0xFF,0xFF} gives -1.
            return (short)u.Value;

        }
        /// <summary>
        /// Byte配列を32ビット符号付き整数に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ByteArrayToInt32(params byte[] value)
        {
            Union64 u = new Union64();
            byte[] work = new byte[4];
            // Copies every supplied byte into a zeroed four-byte buffer, so more than four bytes
            // throws IndexOutOfRangeException. Fewer bytes leave the high bytes zero: on a
            // little-endian machine {0xFF} gives 255, while {0xFF,0xFF,0xFF,0xFF} gives -1.
            for (int i = 0; i < value.Length; i++) work[i] = value[i];

            u.Byte0 = work[0];
            u.Byte1 = work[1];
            u.Byte2 = work[2];
            u.Byte3 = work[3];

            // The cast keeps the low 32 bits. The upper four bytes of Value are still zero from
            // new Union64().
            return (int)u.Value;
        }
        /// <summary>
        /// Byte配列を64ビット符号付き整数に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static long ByteArrayToInt64(params byte[] value)
        {
            Union64 u = new Union64();

            byte[] work = new byte[8];

            // The same rule applies with an eight-byte buffer. On a little-endian machine the
            // result can be negative only when all eight bytes are supplied.
            for (int i = 0; i < value.Length; i++) work[i] = value[i];

            u.Byte0 = work[0];
            u.Byte1 = work[1];
            u.Byte2 = work[2];
            u.Byte3 = work[3];
            u.Byte4 = work[4];
            u.Byte5 = work[5];
            u.Byte6 = work[6];
            u.Byte7 = work[7];

            return u.Value;
        }
        /// <summary>
        /// Byte配列の並びを入れ替える
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte[] InvertArray(byte[] b)
        {
            byte[] work = new byte[b.Length];

            // Builds a new reversed array and leaves b unchanged; an empty array gives an empty
            // array.
            for (int i = 0; i < b.Length; i++) work[i] = b[(b.Length - 1) - i];

            return work;
        }
        /// <summary>
        /// 2進数の文字列を返します
        /// </summary>
        /// <param name="data">Byeデータ</param>
        /// <returns></returns>
        public static string ToBinString(byte data)
        {
            string str=string.Empty;
            // >> binds tighter than &, so each step takes bit i and puts it in front. Bit 7
            // therefore comes first and the result always has eight characters: 5 gives
            // "00000101".
            for (int i = 0;i < 8;i++)
                str = Convert.ToString(data >> i & 1)+str;

            return str;
        }
        /// <summary>
        /// 共用体
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        struct Union64
        {
            /// <summary>
            /// Value covers offsets 0..7, so each ByteN field below is one byte of it. Writing
            /// through either kind of field changes what the other reads.
            /// </summary>
            [System.Runtime.InteropServices.FieldOffset(0)]
            public long Value;

            [System.Runtime.InteropServices.FieldOffset(0)]
            public int Word0;
            [System.Runtime.InteropServices.FieldOffset(1)]
            public int Word1;

            [System.Runtime.InteropServices.FieldOffset(0)]
            public short Short0;
            [System.Runtime.InteropServices.FieldOffset(1)]
            public short Short1;
            [System.Runtime.InteropServices.FieldOffset(2)]
            public short Short2;
            [System.Runtime.InteropServices.FieldOffset(3)]
            public short Short3;

            [System.Runtime.InteropServices.FieldOffset(0)]
            public byte Byte0;
            [System.Runtime.InteropServices.FieldOffset(1)]
            public byte Byte1;
            [System.Runtime.InteropServices.FieldOffset(2)]
            public byte Byte2;
            [System.Runtime.InteropServices.FieldOffset(3)]
            public byte Byte3;
            [System.Runtime.InteropServices.FieldOffset(4)]
            public byte Byte4;
            [System.Runtime.InteropServices.FieldOffset(5)]
            public byte Byte5;
            [System.Runtime.InteropServices.FieldOffset(6)]
            public byte Byte6;
            [System.Runtime.InteropServices.FieldOffset(7)]
            public byte Byte7;
        }

    }
}
