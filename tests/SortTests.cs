/*
 * Checks that QuickSort<int> puts the sorted values in Output and leaves the input array
 * unchanged, for empty, single-item and duplicate-holding inputs. It also checks that ByteList
 * sorts both ways, in place and through SortArray.
 */
using Extensions.Collections;
using Xunit;

namespace Tests
{
	public class SortTests
	{
		[Theory]
		[InlineData(new int[0], new int[0])]
		[InlineData(new[] { 7 }, new[] { 7 })]
		[InlineData(new[] { 16, 9, 5, 8, 4, 19, 21, 17, 45, 1, 57, 32, 9 }, new[] { 1, 4, 5, 8, 9, 9, 16, 17, 19, 21, 32, 45, 57 })]
		public void QuickSortSortsACopy(int[] input, int[] sorted)
		{
			int[] before = (int[])input.Clone();
			QuickSort<int> qs = new QuickSort<int>(input);
			qs.Sort();
			Assert.Equal(sorted, qs.Output);
			Assert.Equal(before, input);
		}

		[Theory]
		[InlineData(ByteList.SortType.Ascending, "01 03 05 09")]
		[InlineData(ByteList.SortType.Descending, "09 05 03 01")]
		public void ByteListSortsBothWays(ByteList.SortType order, string expected)
		{
			ByteList list = new ByteList("05 03 09 01");
			list.Sort(order);
			Assert.Equal(expected, list.CommaText);
			Assert.Equal(new ByteList(expected).Bytes, ByteList.SortArray(order, new byte[] { 5, 3, 9, 1 }));
			// Sorting an empty ByteList must not throw.
			new ByteList().Sort(order);
		}
	}
}
