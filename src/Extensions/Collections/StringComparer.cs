/*
 * Orders strings by length first, shorter before longer, and calls string.Compare only to break
 * ties between equal-length strings.
 */
using System;
using System.Collections;

namespace Extensions.Collections
{
	public class StringComparer : IComparer
	{
		public int Compare( object x, object y )
		{
			int ret = -1;	// 先に長さで比較し、長い方が大きい。長さが等しいときはstring.Compare()
			string	xs = (string)x;
			string	ys = (string)y;
			if( xs.Length	== ys.Length )
			{
				return	string.Compare( xs, ys );
			}
			ret		= xs.Length - ys.Length;
			return	ret;
		}
	}
}
