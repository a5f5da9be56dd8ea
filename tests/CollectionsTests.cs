/*
 * Checks the Extensions.Collections helpers by building small inputs and comparing results:
 * ByteList parsing and formatting hex text, StringList delimiters, rotation and reordering,
 * NameObjectCollection moves by key or index, the length-first string comparer and DumpObjects.
 * Each test makes its own data, so no state passes between tests.
 */
using System;
using System.Collections;
using System.Linq;
using Extensions.Collections;
using Xunit;

namespace Tests
{
	public class CollectionsTests
	{
		[Fact]
		public void ByteListText()
		{
			// Lower-case hex is accepted, and the non-hex token "zz" becomes 00 instead of failing
			// the parse.
			ByteList list = new ByteList("1F zz 0a");
			Assert.Equal(new byte[] { 0x1F, 0x00, 0x0A }, list.Bytes);
			// Tokens are trimmed of spaces, tabs and line breaks before parsing.
			list.Append(" 02 ", "\tFF\r\n");
			list.Append(0x10);
			Assert.Equal("1F 00 0A 02 FF 10", list.CommaText);
			list.Delimiter = ",";
			Assert.Equal("1F,00,0A,02,FF,10", list.ToString());

			// Six bytes at four per row give one full row and one row of two.
			Assert.Equal(new[] { "1F 00 0A 02", "FF 10" }, list.HexDump(4).ToArray());
			// HexCodes pads the last chunk to the chunk width with the given fill byte, here 0xEE.
			Assert.Equal(new[] { new byte[] { 0x1F, 0, 0x0A, 2 }, new byte[] { 0xFF, 0x10, 0xEE, 0xEE } }, list.HexCodes(4, 0xEE).ToArray());
			// A width of 0 yields a single chunk rather than an error.
			Assert.Single(list.HexCodes(0));
			// The checksum keeps the low byte of the sum: 0x1F+0x1A+0xFF+0x02 = 0x13A, so 0x3A.
			Assert.Equal(0x3A, new ByteList("1F 1A FF 02").CheckSum);
			Assert.Equal(0xFF, list.GetMax());
		}

		[Theory]
		[InlineData("34 12", 0x1234, 0)]
		[InlineData("34", 0, 0)]
		[InlineData("FF FF", -1, 0)]
		[InlineData("00 00 00 80", 0, int.MinValue)]
		public void ByteListIntegersAreLittleEndian(string text, int int16, int int32)
		{
			// Values are little-endian: "34 12" reads 0x1234, "FF FF" is a signed -1, a single
			// byte gives 0, and ToInt16 on "00 00 00 80" reads only the first two bytes.
			ByteList list = new ByteList(text);
			Assert.Equal(int16, list.ToInt16());
			Assert.Equal(int32, list.ToInt32());
		}

		[Fact]
		public void ByteListReplaceStopsAtTheEnd()
		{
			ByteList list = new ByteList("01 02 03 04");
			// Replace writes from index 3 and drops values that would pass the end, so only one 09
			// lands.
			list.Replace(3, 9, 9, 9);
			Assert.Equal("01 02 03 09", list.CommaText);
			// A start index equal to Count throws, and a call with no values throws
			// ArgumentException.
			Assert.Throws<ArgumentOutOfRangeException>(() => list.Replace(4, 1));
			Assert.Throws<ArgumentException>(() => list.Replace(0));
			list.Invert();
			Assert.Equal("09 03 02 01", list.CommaText);
			// SortIndex returns original positions in sorted order: 10 is at 1, 20 at 2, 30 at 0.
			Assert.Equal(new byte[] { 1, 2, 0 }, ByteList.SortIndex(ByteList.SortType.Ascending, new byte[] { 30, 10, 20 }));
		}

		[Fact]
		public void StringListCommaText()
		{
			StringList list = new StringList();
			// Quotes around a field are stripped, and the empty field between commas is kept while
			// AllowEmptyEntry is on.
			list.CommaText = "\"a\",b,,c";
			Assert.Equal(new[] { "a", "b", "", "c" }, list.ToStringArray());
			list.AllowEmptyEntry = false;
			list.CommaText = "a,,b";
			Assert.Equal(new[] { "a", "b" }, list.ToStringArray());
			// With Quote on, each item is written in quotes joined by the current Delimiter.
			list.Quote = true;
			list.Delimiter = ";";
			Assert.Equal("\"a\";\"b\"", list.CommaText);
			// Dump ignores Delimiter and ends every item, the last included, with a newline.
			Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine, list.Dump());
			Assert.Equal(new[] { "b", "a" }, list.ToStringReverseArray());
		}

		[Fact]
		public void StringListOrderAndSearch()
		{
			StringList list = new StringList();
			// With limit 3, the repeated "b" is not added again and "d" pushes out the oldest
			// item: a,b,c then b,c,d.
			foreach (string s in new[] { "a", "b", "c", "b", "d" })
				list.RotateAdd(s, 3);
			Assert.Equal(new[] { "b", "c", "d" }, list.ToStringArray());
			Assert.Throws<ArgumentOutOfRangeException>(() => list.RotateAdd("x", 0));

			// Trace: b,c,d becomes d,b,c, then b,c,d, then d,b,c.
			list.ToTop("d");
			list.ToBottom(0);
			list.ToTop(2);
			Assert.Equal(new[] { "d", "b", "c" }, list.ToStringArray());
			Assert.Throws<ArgumentOutOfRangeException>(() => list.ToBottom(3));

			// PartialMatch gives the index of the matching item, and an empty search string gives
			// -1 rather than matching everything.
			Assert.Equal(2, StringList.PartialMatch(list, "c"));
			Assert.Equal(-1, StringList.PartialMatch(new[] { "abc" }, ""));
			Assert.False(StringList.HasString("abc", "x"));

			list.AddRange(new[] { "b", "d", "e" });
			// Duplicates are dropped keeping the first occurrence, so the order stays d,b,c,e.
			Assert.Equal(new[] { "d", "b", "c", "e" }, list.UniqueItemStrings());
			list.RemoveDuplication();
			Assert.Equal(new[] { "d", "b", "c", "e" }, list.ToStringArray());
			Assert.Equal(new[] { "x", "y" }, StringList.UniqueStrings(new[] { "x", "y", "x" }));
		}

		static NameObjectCollection Abc()
		{
			NameObjectCollection c = new NameObjectCollection();
			c.Add("a", 1);
			c.Add("b", 2);
			c.Add("c", 3);
			return c;
		}

		static string Keys(NameObjectCollection c)
		{
			// Renders keys and values in order as "keys=values" so one string checks both.
			return string.Join(",", c.AllKeys) + "=" + string.Join(",", c.AllValues.Cast<object>());
		}

		[Fact]
		public void NameObjectCollectionMovesEntries()
		{
			NameObjectCollection c = Abc();
			// Insert shifts later entries, so "n" sits between "a" and "b".
			c.Insert(1, new DictionaryEntry("n", 0));
			Assert.Equal("a,n,b,c=1,0,2,3", Keys(c));
			c.RemoveAt(1);
			// Swapping by key exchanges the two entries with their values.
			c.Swap("a", "c");
			Assert.Equal("c,b,a=3,2,1", Keys(c));
			c.Swap(0, 1);
			Assert.Equal("b,c,a=2,3,1", Keys(c));
			// These results match exchanging with the end entry rather than shifting: b,c,a gives
			// a,c,b, then ToLast(1) gives a,b,c.
			c.ToFirst("a");
			c.ToLast(1);
			Assert.Equal("a,b,c=1,2,3", Keys(c));
			c.ToLast("a");
			c.ToFirst(2);
			Assert.Equal("a,b,c=1,2,3", Keys(c));

			// Swap with an entry replaces key and value at that slot; SwapKey renames "a" to "z"
			// and keeps its value 1.
			c.Swap(1, new DictionaryEntry("x", 9));
			c.Swap("c", new DictionaryEntry("y", 8));
			Assert.True(c.SwapKey("a", "z"));
			Assert.Equal("z,x,y=1,9,8", Keys(c));
			Assert.Equal(new[] { "y", "x", "z" }, c.InvertedAllKeys);
			Assert.Equal(new object[] { 8, 9, 1 }, c.InvertedAllValues.Cast<object>().ToArray());
			Assert.Equal(1, c.IndexOf("x"));
			Assert.Equal(-1, c.IndexOf("a"));
			Assert.True(c.Contains("y"));
			// An entry added under the empty key is not found by Contains.
			c.Add("", 0);
			Assert.False(c.Contains(""));
		}

		[Fact]
		public void NameObjectCollectionIndexErrors()
		{
			NameObjectCollection c = Abc();
			// Insert at Count throws, so Insert cannot append.
			Assert.Throws<ArgumentOutOfRangeException>(() => c.Insert(3, new DictionaryEntry("n", 0)));
			Assert.Throws<ArgumentOutOfRangeException>(() => c.RemoveAt(-1));
			Assert.Throws<ArgumentOutOfRangeException>(() => c.Swap(3, new DictionaryEntry("n", 0)));
			// An index past the end and an unknown key both throw ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => c.Swap(4, 0));
			Assert.Throws<ArgumentOutOfRangeException>(() => c.Swap("a", "q"));
			// Copying keeps entry order and values.
			Assert.Equal("a,b,c=1,2,3", Keys(new NameObjectCollection(c)));
		}

		[Fact]
		public void StringComparerPutsShortNamesFirstAndDumpListsMembers()
		{
			string[] ports = { "COM10", "COM2", "COM1", "COM3" };
			// Shorter strings sort first, so COM10 comes after COM3 where an ordinal sort would
			// put it second.
			Array.Sort(ports, new Extensions.Collections.StringComparer());
			Assert.Equal(new[] { "COM1", "COM2", "COM3", "COM10" }, ports);

			string dump = DumpObjects.Dump(new Version(1, 2));
			// Dump lists methods by bare name and properties as Name=value, each on its own line.
			Assert.Contains("CompareTo" + Environment.NewLine, dump);
			Assert.Contains("Major=1" + Environment.NewLine, dump);
			Assert.Contains("Length=2" + Environment.NewLine, DumpObjects.Dump("ab"));
		}
	}
}
