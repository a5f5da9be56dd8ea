/*
 * Holds a growable byte sequence and converts it to and from delimited two-digit hex text. Text
 * comes in through CommaText, which splits it with StringList and parses each piece as hex. Text
 * goes out through ToStringArray joined with Delimiter, and ToString, HexDump() and
 * ByteArrayToString all use this path. The two-argument indexer slices the list, and HexDump and
 * HexCodes use it to cut the bytes into rows of a fixed column count. Sort runs QuickSort and
 * reverses the result with Invert for descending order, while SortIndex reorders a caller's array
 * and reports where each element came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Extensions.Collections
{
	public class ByteList:List<byte>
	{
		/// <summary>
		/// Used both to join output and to split input in CommaText, and read on every conversion,
		/// so a change affects only later conversions.
		/// </summary>
		string delimiter = " ";
		
		public ByteList()
		{
		}

		public ByteList(ByteList baseByteList)
		{
			AddRange(baseByteList.Bytes);
		}

		public ByteList(byte[] byteArray)
		{
			AddRange(byteArray);
		}
		
		public ByteList(string s)
		{
			// Parses with the default single-space delimiter, because the field initializer runs
			// before this body; for example "0a 1F zz" gives 0A 1F 00.
			CommaText = s;
		}
		
		public ByteList(int count,byte init)
		{
			// ArrayList.Repeat boxes init count times and ToArray(typeof(byte)) unboxes them into
			// a byte array; a negative count throws from Repeat.
			byte[] array = (byte[])ArrayList.Repeat(init,count).ToArray(typeof(byte));
			AddRange(array);
		}

		public string Delimiter
		{
			get{return delimiter;}
			set{delimiter = value;}
		}
		
		public byte[] Bytes
		{
			// Returns a new array each time, so changing it does not change the list.
			get{return ToByteArray();}
			set
			{
				try
				{
					// An empty array leaves the current contents unchanged instead of clearing
					// them, while a null value throws inside the try and ends with an empty list.
					if(value.Length > 0)
					{
						this.Clear();
						AddRange(value);
					}
				}
				catch
				{
					this.Clear();
				}
			}
		}
		
		/// <summary>
		/// Returns a new array of j bytes starting at position i, or null when fewer than j bytes
		/// remain; with 10 bytes, [8,2] gives two bytes and [8,3] gives null.
		/// </summary>
		public byte[] this[int i,int j]
		{
			get{
				if(this.Count -i >= j)
				{
					byte[] b = new byte[j];
					for(int ind = 0;ind < j;ind ++)
						b[ind] = this[ind + i];
					return b;
				}
				else
					return null;
			}
		}
		
		public string CommaText
		{
			get
			{
				// Each byte becomes two upper-case hex digits, so {10, 255} gives "0A FF" with the
				// default delimiter.
				return string.Join(delimiter ,ToStringArray());
			}
			set
			{
				// Clearing first means the list holds exactly the parsed tokens; a token that is
				// not hex or exceeds FF is stored as 0 rather than skipped, so the byte count
				// equals the token count.
				this.Clear();
				StringList s = new StringList();
				s.Delimiter = delimiter;
				s.CommaText = value;

				byte b = 0;
				for(int i = 0;i < s.Count;i ++)
				{
					try
					{
						b = Convert.ToByte((string)s[i] ,16);
					}
					catch
					{
						b = 0;
					}
					this.Add(b);
				}
			}
		}

		/// <summary>
		/// Trims CR, LF, space and tab from each string, joins them with the delimiter, appends
		/// that to the current CommaText and reparses the whole text; {0A} with Append("1f", " 2 ")
		/// becomes "0A 1f 2", giving 0A 1F 02.
		/// </summary>
		public void Append(params string[] str)
		{
			string outputStr = string.Empty;
			if(str == null) return ;
			foreach(string item in str)
			{
				if(outputStr == string.Empty)
					outputStr = item.Trim(new char[]{'\r','\n',' ','\t'});
				else
					outputStr += delimiter + item.Trim(new char[]{'\r','\n',' ','\t'});
			}

			string komaStr = string.Empty;
			if(this.Count != 0)
				if(outputStr != string.Empty)
					komaStr = this.CommaText + delimiter + outputStr;
				else
					komaStr = this.CommaText;
			else
				if(outputStr != string.Empty)
					komaStr = outputStr;

			this.CommaText = komaStr;
		}

		public void Append(params byte[] b)
		{
			for(int ind = 0;ind < b.Length;ind ++)
				this.Add(b[ind]);
		}

		public void Replace(int index,params byte[] b)
		{
			if(index >= this.Count)
				throw new ArgumentOutOfRangeException("int index");
			
			if(b.Length == 0)
				throw new ArgumentException("Length of params byte[] b is 0.");

			// Only overwrites existing bytes and never grows the list: with Count 5, index 3 and
			// four bytes, len becomes 2 and the last two bytes of b are dropped.
			int len = this.Count - index;
			if(len > b.Length)
				len = b.Length;

			for(int ind = 0;ind < len;ind ++)
				this[ind + index] = b[ind];

		}

		public IEnumerable<string> HexDump(int column)
		{
			// A column of 0 yields the whole list as one row; with 10 bytes and column 4 the rows
			// hold 4, 4 and 2 bytes.
			if (column == 0) column = this.Count;

			int nBase = 0;    //抽出範囲
			int nLen = 0;     //抽出長さ
			int nBytes = this.Count; //終了座標

			for (nBase = 0; nBase < nBytes; nBase += nLen)
			{
				nLen = nBytes - nBase;
				if (nLen > column)
					nLen = column;

				yield return ByteList.ByteArrayToString(this[nBase,nLen]);
			}
				
		}

		public string HexDump()
		{
			return CommaText;
		}

		public IEnumerable<byte[]> HexCodes(int column)
		{
			// Cuts rows the same way as HexDump(int), but yields the raw byte arrays.
			if (column == 0) column = this.Count;

			int nBase = 0;    //抽出範囲
			int nLen = 0;     //抽出長さ
			int nBytes = this.Count; //終了座標

			for (nBase = 0; nBase < nBytes; nBase += nLen)
			{
				nLen = nBytes - nBase;
				if (nLen > column)
					nLen = column;

				yield return this[nBase,nLen];
			}
		}

		public IEnumerable<byte[]> HexCodes(int column , byte filldata)
		{
			if (column == 0) column = this.Count;

			int nBase = 0;    //抽出範囲
			int nLen = 0;     //抽出長さ
			int nBytes = this.Count; //終了座標
			byte[] res;

			for (nBase = 0; nBase < nBytes; nBase += nLen)
			{
				nLen = nBytes - nBase;
				// Only the last row reaches the else branch; it is copied into a new array of
				// column bytes and padded with filldata, so 10 bytes at column 4 end with two data
				// bytes and two fill bytes.
				if (nLen > column)
				{
					nLen = column;
					yield return this[nBase,nLen];
				}
				else
				{
					res = new byte[column];
					for (int i = 0; i < nLen; i++)
						res[i] = this[nBase + i];
					for (int i = nLen; i < column; i++)
						res[i] = filldata;
					yield return res;
				}
			}
		}
		public IEnumerable<byte[]> HexCodes2(int column , byte filldata)
		{
			if (column == 0) column = this.Count;

			int nBase = 0;    //抽出範囲
			int nLen = 0;     //抽出長さ
			int nBytes = this.Count; //終了座標
			byte[] res;

			for (nBase = 0; nBase < nBytes; nBase += nLen)
			{
				nLen = nBytes - nBase;
				// Cuts and pads rows the same way as HexCodes(int, byte).
				if (nLen > column)
				{
					nLen = column;
					yield return this[nBase,nLen];
				}
				else
				{
					res = new byte[column];
					for (int i = 0; i < nLen; i++)
						res[i] = this[nBase + i];
					for (int i = nLen; i < column; i++)
						res[i] = filldata;
					yield return res;
				}
			}
		}

		public override string ToString()
		{
			return CommaText;
		}

		public string[] ToStringArray()
		{
			string[] ret = new string[this.Count];
			for (int ind = 0; ind < this.Count; ind++)
			{
				ret[ind] = string.Format("{0:X2}" ,this[ind]);
			}
			return ret;
		}

		/// <summary>
		/// The bytes are read little-endian as a signed value. For example, 34 12 gives 0x1234 and
		/// FF FF gives -1. With fewer than 2 bytes the result is 0.
		/// </summary>
		public int ToInt16()
		{
			int val = 0;
			if (this.Count >= 2) val = (short)((this[1] << 8) + this[0]);
			return val;
		}

		public int ToInt32()
		{
			int val = 0;
			// Reads four bytes little-endian; a top byte of 0x80 or more lands in the sign bit, so
			// FF FF FF FF gives -1, and fewer than four bytes give 0.
			if (this.Count >= 4) val = (this[3] << 24) + (this[2] << 16) + (this[1] << 8) + this[0];
			return val;
		}

		public byte[] ToByteArray()
		{
			return this.ToArray();
		}
		
		/// <summary>
		/// Goes through a temporary ByteList so the text matches CommaText formatting; an empty
		/// array gives an empty string.
		/// </summary>
		public static string ByteArrayToString(params byte[] data)
		{
			ByteList byteList = new ByteList();
			byteList.Bytes = data;
			return byteList.CommaText;
		}

		public byte CheckSum
		{
			get
			{
				byte sum = 0x00;
				{
					// Byte addition wraps modulo 256, so 0xFF plus 0x02 gives 0x01.
					for (int ind = 0;ind < this.Count;ind ++)
						sum += this[ind];//上位はカット
				}
				
				return sum;
			}
		}

		public byte GetMax()
		{
			// Starting from 0 means an empty list also returns 0.
			byte max = 0;
			for (int ind = 0;ind < this.Count;ind ++)
				if(this[ind] > max)
					max = this[ind];
			
			return max;
		}

		/// <summary>
		/// Exchange sort that reorders b in place and returns, for each sorted slot, the original
		/// position of its byte; {30, 10, 20} ascending leaves b as {10, 20, 30} and returns {1, 2,
		/// 0}. Positions are stored as bytes, so they wrap past 255.
		/// </summary>
		public static byte[] SortIndex(SortType t , byte[] b)
		{
			byte tmp = 0;
			byte[] index = new byte[b.Length];
			for (int ind = 0;ind < b.Length;ind ++)
				index[ind] = (byte)ind;
			
			for (int ind = 0;ind < b.Length - 1;ind ++)
			{
				for (int j = ind + 1;j < b.Length;j ++)
					if(t == SortType.Ascending)
					{
						if (b[ind] > b[j])
						{
							tmp = b[j]; b[j]=b[ind]; b[ind]=tmp;
							tmp = index[j]; index[j] = index[ind]; index[ind] = tmp;
						}
					}
					else
						if (b[ind] < b[j])
					{
							tmp = b[j]; b[j]=b[ind]; b[ind]=tmp;
						tmp = index[j]; index[j] = index[ind]; index[ind] = tmp;
						}
			}
			return index;
		}
		public static byte[] SortArray(SortType t , byte[] b)
		{
			Extensions.Collections.QuickSort<byte> sort = 
				new Extensions.Collections.QuickSort<byte>(b);

			sort.Sort();
			if (t == SortType.Ascending)
				return sort.Output;

			return Converter.ByteConverter.InvertArray(sort.Output);
		}

		public void Sort(SortType t)
		{
			Extensions.Collections.QuickSort<byte> sort = 
				new Extensions.Collections.QuickSort<byte>(this.Bytes);

			sort.Sort();
			this.Bytes = sort.Output;
			if (t == SortType.Descending)
				this.Invert();
		}

		public void Invert()
		{
			// Swaps mirror pairs up to the middle; with an odd count the middle byte stays in
			// place.
			for (int i = 0; i < this.Count / 2; i++)
			{
				Byte tmp = this[this.Count - 1 - i];
				this[this.Count - 1 - i] = this[i];
				this[i] = tmp;
			}
		}

		public bool Contains(byte data)
		{
			return base.Contains(data);
		}


		public enum SortType
		{
			Descending,   //降順
			Ascending,    //昇順
		}
	}

}
