using System.Text;
using System.Reflection;

namespace Extensions.Collections
{
	public class DumpObjects
	{
		public DumpObjects( )
		{
		}
		/// <summary>
		/// Dump methods and properties of given object.
		/// </summary>
		/// <param name="o">Object to dump.</param>
		/// <returns>String of dumped object.</returns>
		public static string Dump( object o )
		{
			return	DumpMethods( o ) + DumpProperties( o );
		}
		/// <summary>
		/// Dump methods of given object
		/// </summary>
		/// <param name="o">object to dump.</param>
		/// <returns>String object dumped by this method.</returns>
		public static string DumpMethods( object o )
		{
			StringBuilder	sb	= new StringBuilder();
			System.Type		type	= o.GetType();
			// Lists public instance and static methods, including inherited ones and property
			// accessors.
			MethodInfo[]	minfo	= type.GetMethods( );
			foreach( MethodInfo m in minfo )
			{
				sb.AppendLine( m.Name );
			}
			return sb.ToString();
		}
		/// <summary>
		/// Dump property of given object.
		/// </summary>
		public static string DumpProperties( object o )
		{
			StringBuilder	sb	= new StringBuilder();
			System.Type		type	= o.GetType();
			PropertyInfo[]	pinfo	= type.GetProperties( );
			foreach( PropertyInfo p in pinfo )
			{
				// Calls each public property getter; an indexed property has no single value and is
				// skipped, and a throwing getter makes the whole dump throw.
				if( p.GetIndexParameters().Length > 0 ) continue;
				sb.AppendLine( p.Name + "=" + p.GetValue( o, null ) );
			}
			return sb.ToString();
		}
	}
}
