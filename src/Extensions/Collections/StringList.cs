/*
 * A string list built on ArrayList that converts to and from delimited text, removes duplicates,
 * searches by substring, keeps a capped most-recent list and moves items to either end. Elements
 * are cast to string throughout, so the list is expected to hold only strings. CommaText reads and
 * writes the whole list using the Quote, Delimiter and AllowEmptyEntry settings, so those should
 * be set before text is assigned. The unique, dump and search helpers are static and also work on
 * plain arrays and lists.
 */
using System;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

namespace Extensions.Collections
{
#region --- StringListクラス ---

	public class StringList : System.Collections.ArrayList
	{
		/// <summary>
		/// Read only by the CommaText setter: when true, empty fields between adjacent delimiters
		/// become empty items; when false they are dropped.
		/// </summary>
		private bool	allowEmptyEntry	= true;
		public bool 	AllowEmptyEntry
		{
			get{ return allowEmptyEntry; }
			set{ allowEmptyEntry = value; }
		}
		#region	---	quote ---
		private	bool quote;
		public bool Quote
		{
			get{ return quote; }
			set{ quote	= value; }
		}
		#endregion//	---	quote ---
		
		#region	---	Delimiter ---
		private	string delimiter	="," ;
		public string Delimiter
		{
			get{ return delimiter; }
			set{ delimiter	= value; }
		}
		#endregion//	---	Delimiter ---

		#region	--- CommaText ---
		public string CommaText
		{
			get
			{ 
				// Example: items a and b with Quote on and the default delimiter give "a","b" with
				// each item wrapped in double quotes; with Quote off the result is a,b.
				string[]	sa	= this.ToStringArray();
				if( quote == true )
				{
					for( int i = 0; i < sa.Length; i++ )
					{
						sa[i]	= "\"" + sa[i] + "\"";
					}
				}
				return string.Join( delimiter, sa );
			}
			set
			{
				// The previous contents are always replaced, never merged.
				this.Clear();
				string[]	sdm = new string[]{ delimiter };
				if( this.allowEmptyEntry )
				{
					foreach( string s in value.Split( sdm, 
													  StringSplitOptions.None ) )
					{
						// Trim strips every leading and trailing double quote, so quoted output
						// from the getter reads back as bare items, for example "a","","b" becomes
						// a, empty and b.
						this.Add( s.Trim( new char[] { '"'} ) );
					}
				}
				else
				{
					// With empty entries removed, the same input a,,b yields only a and b.
					foreach( string s in value.Split( sdm, 
													  StringSplitOptions.RemoveEmptyEntries ) )
					{
						this.Add( s.Trim( new char[] { '"'} ) );
					}
				}
			}

		}
		#endregion

		#region	--- convertion methods ---
		public string[] ToStringArray()
		{
			return (string[])ToArray( typeof( string ) );
		}
		public	string[] ToStringReverseArray()
		{
			string[]	sa	= new string[this.Count];
			for( int i = 0; i < this.Count; i++ )
			{
				sa[i]	= (string)this[ this.Count - 1 - i];
			}
			return sa;
		}
		#endregion

		#region	--- unique methods ---
		/// <summary>
		/// Keeps the first occurrence of each string in list order; each check is a linear
		/// Contains, so the cost grows with the square of the count.
		/// </summary>
		public string[] UniqueItemStrings()
		{
			List<string>	array	= new List<string>();

			foreach( string s in ToStringArray() )
			{
				if( array.Contains( s ) != true )
				{
					array.Add( s );
				}
			}

			return	array.ToArray();
		}
		#endregion
		#region	--- dump methods ---
		public static string Dump( string[] list )
		{
			StringBuilder	sb	= new StringBuilder();
			foreach( string s in list )
			{
				sb.AppendLine( s );
			}
			return sb.ToString();
		}
		public string Dump( )
		{
			StringBuilder	sb	= new StringBuilder();
			foreach( string s in ToStringArray() )
			{
				sb.AppendLine( s );
			}
			return sb.ToString();
		}
		#endregion
		#region	--- unique static methods ---
		public static object[] UniqueObjects( object[] array )
		{
			List<object>	result	= new List<object>();

			foreach( object o in array )
			{
				if( result.Contains( o ) != true )
				{
					result.Add( o );
				}
			}

			return	result.ToArray();
		}
		public static string[] UniqueStrings( List<string> array )
		{
			List<string>	result	= new List<string>();

			foreach( string s in array )
			{
				if( result.Contains( s ) != true )
				{
					result.Add( s );
				}
			}

			return	result.ToArray();
		}
		public static string[] UniqueStrings( string[] array )
		{
			List<string>	result	= new List<string>();

			foreach( string s in array )
			{
				if( result.Contains( s ) != true )
				{
					result.Add( s );
				}
			}

			return	result.ToArray();
		}

		#endregion

		#region	--- unique local methods ---
		/// <summary>
		/// Removes later duplicates in place, keeping the first occurrence of each string.
		/// </summary>
		public void RemoveDuplication()
		{
			List<string>	slist	= new List<string>();

			for( int i = 0;i < this.Count; i++ )
			{
				if( slist.Contains( (string)this[ i ] ) == true )
				{
					RemoveAt( i );
					// Stepping back after RemoveAt makes the loop re-test the item that slid into
					// position i; without it, the item right after a removed duplicate would be
					// skipped.
					i--;
				}
				else
				{
					slist.Add( (string)this[ i ] );
				}
			}
		}
		#endregion

		#region	--- search methods ---
		/// <summary>
		/// An empty word counts as no match here, although IndexOf would find an empty string at
		/// position 0.
		/// </summary>
		public static bool HasString( string	target, string word )
		{
			if( word == "" )
			{
				return false;
			}
			if( target.IndexOf( word ) >= 0 )
			{
				return	true;
			}
			return	false;
		}
		/// <summary>
		/// Returns the index of the first element containing word as a substring, or -1 when none
		/// does.
		/// </summary>
		public static int PartialMatch( string[] slist, string word )
		{
			for( int i = 0; i < slist.Length; i++ )
			{
				if( HasString( slist[i], word ) == true )
				{
					return	i;
				}
			}
			return	-1;
		}
		public static int PartialMatch( StringList slist, string word )
		{
			for( int i = 0; i < slist.Count; i++ )
			{
				if( HasString( slist[i].ToString(), word ) == true )
				{
					return	i;
				}
			}
			return	-1;
		}
		#endregion

		#region	--- rotate methods ---
		/// <summary>
		/// Adds s as the newest entry and trims the oldest entries from the front so the count
		/// stays at or below maxcount.
		/// </summary>
		public void RotateAdd( string s, int maxcount )
		{
			int		count	= 0;
			if( maxcount < 1 )
			{
				throw new System.ArgumentOutOfRangeException( System.Reflection.MethodBase.GetCurrentMethod().Name, "int maxcout");
			}
			// A string already in the list is neither added again nor moved.
			if( this.Contains( s ) )
			{
				return;
			}
			this.Add( s );
			// Example: with a, b and c and maxcount 3, adding d makes Count 4, so one entry is
			// removed from the front, leaving b, c and d.
			count	= Count - maxcount;
			for( int i = 0; i < count; i++ )
			{
				this.RemoveAt( 0 );
			}
		}
		#endregion

		#region	--- move items methods ---
		public void ToTop( int index )
		{
			if( index >= Count )
			{
				throw new System.ArgumentOutOfRangeException( System.Reflection.MethodBase.GetCurrentMethod().Name , "int index");
			}
			string	s	= (string)this[index];
			this.RemoveAt( index );
			this.Insert( 0, s );
		}
		public void ToTop( string s )
		{
			int		select	= -1;
			// The loop does not break, so with duplicates the last matching position is the one
			// moved.
			for( int i = 0; i <Count; i++ )
			{
				if( s == (string)this[i] )
				{
					select	= i;
				}
			}

			if( select == -1 )
			{
				return;
			}
			string	s1	= (string)this[select];
			this.RemoveAt( select );
			this.Insert( 0, s1 );
		}
		public void ToBottom( int index )
		{
			if( index >= Count )
			{
				throw new System.ArgumentOutOfRangeException( System.Reflection.MethodBase.GetCurrentMethod().Name , "int index");
			}
			string	s	= (string)this[index];
			this.RemoveAt( index );
			this.Add( s );
		}
		public void ToBottom( string s )
		{
			int		select	= -1;
			// As in ToTop(string), the last matching position wins, and a string that is not found
			// leaves the list unchanged.
			for( int i = 0; i <this.Count; i++ )
			{
				if( s == (string)this[i] )
				{
					select	= i;
				}
			}

			if( select == -1 )
			{
				return;
			}
			string	s1	= (string)this[select];
			this.RemoveAt( select );
			this.Add( s1 );
		}
		#endregion
	}
#endregion
}
