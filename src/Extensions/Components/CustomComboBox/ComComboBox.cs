/*
 * A drop-down of the machine's serial port names plus an optional disconnect item, which can open
 * and close an externally supplied SerialPort when the user commits a choice. The item list is
 * rebuilt on every drop-down and every text change, so it follows ports as they appear or
 * disappear. Port numbers are parsed from item text, with the disconnect item mapping to 0. The
 * control itself never creates a SerialPort; AutoConnect and ComPort must both be set for a
 * committed selection to open or close anything.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using Extensions.Collections;

namespace Extensions.Components.CustomComboBox
{
	[
	Description( "シリアルポートを選択できるComboBoxコントロール"),
	ToolboxBitmap( typeof( ComboBox ), "System.Windows.Forms.ComboBox.bmp"),
	ToolboxItem( true )
	]
	public class ComComboBox : System.Windows.Forms.ComboBox
	{
		#region	--- component member ---
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container		components	= null;
		private System.IO.Ports.SerialPort			comPort		= null;
		private bool								autoConnect	= false;

		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null )
				this.components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components	= new System.ComponentModel.Container();
		}
		#endregion

		#region	--- private member ---
		/// <summary>
		/// Captured when the list drops down, and put back when a committed choice cannot be
		/// applied.
		/// </summary>
		private string	prevSelectedText	= "";
		/// <summary>
		/// When not empty, this text is the first item and acts as the disconnect choice; an empty
		/// string omits that item.
		/// </summary>
		private string	closeText			= "Disconnect";
		#endregion

		#region --- constructor ---
		public ComComboBox()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			AssignPorts();
		}

		#endregion

		#region	--- accessor ---
		[
		Description("接続ポートをあらかじめ用意しておくと、選択時に接続できます"),
		Category("Data")
		]
		public SerialPort ComPort
		{
			get{ return comPort; }
			set{ comPort = value; }
		}

		[
		Category("Data"),
		Description("trueを選択すると、ComPortに指定されたSerialPortに自動接続できます")
		]
		public bool AutoConnect
		{
			get{ return autoConnect; }
			set{ autoConnect = value; }
		}

		[
		Description("ポート切断選択用テキスト"),
		Category("Data")
		]
		public string CloseText
		{
			get{ return closeText; }
			set{ closeText = value; }
		}

		[
		Description("ポート番号の指定と取得"),
		Category("Data")
		]
		public int PortNo
		{
			get
			{
				if( this.SelectedIndex != -1 )
				{
					return	GetPortNoFromString( (string)Items[this.SelectedIndex] );
				}
				return	-1;
			}
			// A number that matches no item leaves the selection unchanged, without any error.
			set
			{
				// 要素のなかにインデックスのNoがあるかチェック
				for( int i = 0; i < Items.Count; i++ )
				{
					if( GetPortNoFromString( (string)Items[i] ) == value )
					{
						this.SelectedIndex = i;
						this.Invalidate();
						return;
					}
				}
			}
		}
		#endregion

		#region	--- protected method ---
		/// <summary>
		/// Example: COM12 gives 12 from the text after the first three characters; the close text
		/// gives 0; text of three characters or fewer, or text whose tail is not a number, gives
		/// -1.
		/// </summary>
		protected int GetPortNoFromString( string s )
		{
			if( s == CloseText )
			{
				return	0;
			}
			if( s.Length > 3 )
			{
				int PortNo;
				try
				{
					PortNo	= Convert.ToInt32( s.Substring( 3, s.Length - 3 ) );
				}
				catch
				{
					PortNo	= -1;
				}
				return	PortNo;
			}
			return	-1;
		}
		#endregion
		#region --- overridden method ---
		// 外部変化への対応用
		protected override void OnDropDown( System.EventArgs e )
		{
			prevSelectedText	= this.Text;
			AssignPorts();
			base.OnDropDown( e );
		}
		// 接続制御処理
		protected override void OnSelectionChangeCommitted( System.EventArgs e )
		{
			base.OnSelectionChangeCommitted( e );

			// 自動接続制御しない場合は終了
			if( autoConnect == false )
			{
				return;
			}

			if( comPort == null )
			{
				return;
			}

			// While the port is open, only the disconnect item is acted on; picking another port
			// restores the previous text, so switching ports requires disconnecting first.
			if( comPort.IsOpen )		// 開いている場合
			{
				if( PortNo == 0 )
				{
					// 受信バッファをクリアしたら切断
					DiscardBuffer();

					comPort.Close();
				}
				else
				{
					this.Text = prevSelectedText;
				}
			}
			else						// 閉じている場合
			{
				// A closed port is opened only for an item whose parsed number is positive;
				// picking the disconnect item or an unparsable name just restores the previous
				// text.
				if( this.PortNo > 0 )
				{
					// The item text itself is used as the port name; a port that cannot be opened
					// reverts the text.
					comPort.PortName	= (string)Items[this.SelectedIndex];
					try
					{
						comPort.Open();
					}
					catch
					{
						this.Text	= prevSelectedText;
					}
				}
				else
				{
					this.Text	= prevSelectedText;
				}
			}
		}

		// 外部変更（プロパティなどでの変更）への対応用
		protected override void OnTextChanged( System.EventArgs e )
		{
			base.OnTextChanged( e );

			// Rebuilding the item list clears the selection, so the loop below re-selects the item
			// whose text equals the current Text, if one exists.
			AssignPorts();

			int		index	= -1;
			// ポート番号をチェック
			for( int i = 0; i < Items.Count; i++ )
			{
				if( this.Text == (string)Items[i] )
				{
					index	= i;
					break;
				}
			}
			if( index >= 0 )
			{
				this.SelectedIndex	= index;
			}
		}
		#endregion

		#region --- public method ---
		protected void DiscardBuffer()
		{
			// DiscardInBuffer is repeated while BytesToRead is still positive, so data that keeps
			// arriving is also dropped before the port is closed.
			while( comPort.BytesToRead > 0 )
			{
				comPort.DiscardInBuffer();
			}
			comPort.DiscardOutBuffer();
		}
		protected void AssignPorts()
		{
			Items.Clear();
			if( CloseText != string.Empty )
			{
				Items.Add( CloseText );
			}
			string[]	portNames	= SerialPort.GetPortNames();

			IComparer	sc = new Extensions.Collections.StringComparer();
			// The length-first comparer puts COM2 before COM10, unlike plain ordinal ordering.
			Array.Sort( portNames, sc );

			Items.AddRange( portNames );
		}
		#endregion
	}
}
