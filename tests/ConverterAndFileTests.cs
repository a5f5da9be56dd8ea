/*
 * Checks ByteConverter sign and byte-order conversions, StringConverter parsing with defaults, and
 * the FileEx copy, listing and file-name helpers. The copy test builds source and target trees in
 * a new folder under the temp path and deletes it whatever the outcome.
 */
using System;
using System.IO;
using Extensions.Converter;
using Extensions.IO;
using Xunit;

namespace Tests
{
	public class ConverterAndFileTests
	{
		[Theory]
		[InlineData(-1, 255, 1)]
		[InlineData(-128, 128, 128)]
		[InlineData(-56, 200, 56)]
		[InlineData(5, 5, 5)]
		public void SignedAndUnsignedBytes(int signed, int unsigned, int magnitude)
		{
			// -56 maps to 200 (256 - 56), and ByteToSByte of 200 gives 56, the magnitude; 5 stays
			// 5 both ways.
			Assert.Equal(unsigned, ByteConverter.SByteToByte((sbyte)signed));
			Assert.Equal(unsigned, ByteConverter.IntToByte(signed));
			Assert.Equal(magnitude, ByteConverter.ByteToSByte((byte)unsigned));
		}

		[Fact]
		public void IntegersToAndFromBytes()
		{
			// IntToByte accepts -128 to 255; 256 and -129 throw.
			Assert.Throws<ArgumentOutOfRangeException>(() => ByteConverter.IntToByte(256));
			Assert.Throws<ArgumentOutOfRangeException>(() => ByteConverter.IntToByte(-129));
			// Byte arrays are little-endian, lowest byte first.
			Assert.Equal(new byte[] { 4, 3, 2, 1 }, ByteConverter.IntToByteArray(0x01020304));
			Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, ByteConverter.Int32ToByteArray(-1));
			// Only the low 16 bits are kept: 70000 is 0x11170, so 0x1170 gives 70 11.
			Assert.Equal(new byte[] { 0x70, 0x11 }, ByteConverter.Int16ToByteArray(70000));
			Assert.Equal(new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 }, ByteConverter.Int64ToByteArray(0x0102030405060708));
			// Bytes beyond the first two are ignored.
			Assert.Equal(-1, ByteConverter.ByteArrayToInt16(0xFF, 0xFF, 0x01));
			Assert.Equal(-1, ByteConverter.ByteArrayToInt(0xFF, 0xFF, 0xFF, 0xFF));
			// Fewer than four bytes read as if the missing high bytes were zero: 1, 2 gives
			// 0x0201.
			Assert.Equal(0x0201, ByteConverter.ByteArrayToInt32(1, 2));
			// More than four bytes throws instead of being cut off.
			Assert.Throws<IndexOutOfRangeException>(() => ByteConverter.ByteArrayToInt32(1, 2, 3, 4, 5));
			Assert.Equal(long.MinValue, ByteConverter.ByteArrayToInt64(0, 0, 0, 0, 0, 0, 0, 0x80));
			byte[] b = { 1, 2, 3 };
			// InvertArray returns a new array and leaves its input unchanged.
			Assert.Equal(new byte[] { 3, 2, 1 }, ByteConverter.InvertArray(b));
			Assert.Equal(new byte[] { 1, 2, 3 }, b);
			// Binary strings are padded to eight digits.
			Assert.Equal("00000101", ByteConverter.ToBinString(5));
			Assert.Equal("10000000", ByteConverter.ToBinString(128));
		}

		[Theory]
		[InlineData("12", 12, 12)]
		[InlineData("-7", -7, -7)]
		[InlineData("x", 0, 99)]
		[InlineData("99999999999", 0, 99)]
		[InlineData(null, 0, 0)]
		public void StringToInteger(string text, int value, int withDefault)
		{
			// Unparsable or overflowing text gives 0 or the default, but null gives 0 even when a
			// default of 99 is passed.
			Assert.Equal(value, StringConverter.StrToInt(text));
			Assert.Equal(withDefault, StringConverter.StrToIntDef(text, 99));
		}

		[Fact]
		public void CopyDirectoryCopiesOnlyNewerFilesAndListsThem()
		{
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			string src = Path.Combine(root, "src"), dest = Path.Combine(root, "dest");
			try
			{
				Directory.CreateDirectory(Path.Combine(src, "sub"));
				File.WriteAllText(Path.Combine(src, "old.txt"), "src");
				File.WriteAllText(Path.Combine(src, "new.txt"), "src");
				File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "src");
				File.WriteAllText(Path.Combine(src, "sub", "c.log"), "src");
				Directory.CreateDirectory(dest);
				File.WriteAllText(Path.Combine(dest, "old.txt"), "dest");
				File.WriteAllText(Path.Combine(dest, "new.txt"), "dest");
				// The target old.txt is newer than the source, so it is kept; new.txt is older and
				// is overwritten.
				File.SetLastWriteTime(Path.Combine(dest, "old.txt"), DateTime.Now.AddHours(1));
				File.SetLastWriteTime(Path.Combine(dest, "new.txt"), DateTime.Now.AddHours(-1));

				// The copy also recreates sub and copies its files.
				FileEx.CopyDirectory(src, dest);
				Assert.Equal("dest", File.ReadAllText(Path.Combine(dest, "old.txt")));
				Assert.Equal("src", File.ReadAllText(Path.Combine(dest, "new.txt")));
				Assert.Equal("src", File.ReadAllText(Path.Combine(dest, "sub", "b.txt")));

				// Listing recurses: old.txt, new.txt and sub/b.txt match *.txt.
				Assert.Equal(3, FileEx.GetFileList(dest, "*.txt").Length);
				Assert.Equal(new[] { Path.Combine(dest, "sub", "c.log") }, FileEx.GetFileList(dest, "*.log"));
				// With no pattern every file under root is listed: four in src and four in dest.
				Assert.Equal(8, FileEx.GetFileList(root).Length);
				// The trailing separator is ignored and the last path component returned.
				Assert.Equal("sub", FileEx.GetLastFileName(Path.Combine(dest, "sub") + "/"));

				// A target that another holder has locked stops the copy with its error.
				File.SetLastWriteTime(Path.Combine(src, "new.txt"), DateTime.Now.AddHours(2));
				using (File.Open(Path.Combine(dest, "new.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
					Assert.Throws<IOException>(() => FileEx.CopyDirectory(src, dest));
			}
			finally { Directory.Delete(root, true); }
		}

		[Theory]
		[InlineData(null, 0)]
		[InlineData("", 0)]
		[InlineData("data.txt", 1)]
		[InlineData("a/b.txt", -1)]
		public void ValidFileNames(string name, int result)
		{
			// 1 marks a valid name, 0 null or empty, and -1 a name containing a path separator.
			Assert.Equal(result, FileEx.IsValidFileName(name));
		}

		[Theory]
		[InlineData("/aaaa/bbbb/cccc/dddd.txt", 10, "/.../cccc/dddd.txt")]
		[InlineData("/a/dddd.txt", 10, "/a/dddd.txt")]
		[InlineData("/a/bbbbbbbbbbbbbbb.txt", 10, "/.../bbbbbbbbbbbbbbb.txt")]
		public void OmitFileNameKeepsTheTail(string path, int count, string shown)
		{
			// The file name is never shortened: a long name still appears whole after "/.../", a
			// short path comes back unchanged, and a count of 7 throws for each of these paths.
			Assert.Equal(shown, FileEx.OmitFileName(path, count));
			Assert.Throws<ArgumentException>(() => FileEx.OmitFileName(path, 7));
		}
	}
}
