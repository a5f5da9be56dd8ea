/*
 * Carries a single settable boolean flag with an event; the parameterless constructor starts it as
 * false.
 */
using System;

namespace Extensions.Events
{
	public class TBooleanEventArgs : EventArgs
	{
		private bool	_checked;
		public bool Checked
		{
			get{ return this._checked; }
			set{ this._checked = value; }
		}
		public TBooleanEventArgs( bool value )
		{
			this._checked	= value;
		}
		public TBooleanEventArgs()
		{
			this._checked	= false;
		}
	}
}
