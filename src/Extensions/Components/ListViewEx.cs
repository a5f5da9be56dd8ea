/*
 * Extends ListView with a Scroll event and guarded label editing. WndProc watches for horizontal
 * and vertical scroll messages and raises Scroll with the matching direction. F2 starts editing
 * the focused item and saves its text. On focus loss, an empty label on the first selected item
 * gets that saved text back, or "No Name" if none was saved.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Extensions.Components
{
	public class ListViewEx:System.Windows.Forms.ListView
	{
		public delegate void EventHandler(ScrollDirections scrollDirection);
		//Scroll用のイベント

		public enum ScrollDirections{
			/// <summary>
			/// The values equal the WM_HSCROLL and WM_VSCROLL message numbers tested in WndProc.
			/// </summary>
			Horizontal = 0x114,	//スクロールの方向水平
			Vertical = 0x115	//スクロールの方向垂直
		}
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region ウィンドウ フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		private bool allowSameLabel = false;
		private string editText = string.Empty;

		#region 新設　スクロールバー操作対応

		public ListViewEx():base()
		{

			InitializeComponent();

			this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer,true);
		}

		[
		Category("Action"),
		Description("Allow same item name")
		]
		public bool AllowSameLabel
		{
			get{return allowSameLabel;}
			set{allowSameLabel = value;}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// F2 is handled here and does not reach base.OnKeyUp, so KeyUp handlers never see it;
			// with LabelEdit off nothing happens.
			if (e.KeyCode == Keys.F2 && this.FocusedItem != null) 
			{
				if(this.LabelEdit == false)return;
				editText = this.FocusedItem.Text;
				this.FocusedItem.BeginEdit();
			}
			else
				base.OnKeyUp (e);
		}

		// WindowsMessageの値
		protected override void WndProc(ref Message m)
		{ 
			// WM_HSCROLL ＝ 0x0114
			if ( 0x0114 == m.Msg ) 
			{ 
				if ( scroll != null ) 
					scroll(ScrollDirections.Horizontal); 
			} 
			else if ( 0x0115 == m.Msg ) 
			{ 
				if ( scroll != null ) 
					scroll(ScrollDirections.Vertical); 
			} 

			// Subscribers are called before the base processes the scroll message.
			base.WndProc (ref m);
		} 

		private EventHandler scroll;
		
		/// <summary> 
		/// スクロールバーが移動したときに発生します。
		/// </summary>
		[ 
		Category("Action"),
		Description("スクロールバーが移動したときに発生します") 
		] 
		public event EventHandler Scroll 
		{ 
			// Synchronized accessors lock on the instance while the handler chain is changed.
			[MethodImpl( MethodImplOptions.Synchronized )] 
			add 
			{ 
				this.scroll += value; 
			} 
			[MethodImpl( MethodImplOptions.Synchronized )] 
			remove 
			{ 
				this.scroll = (EventHandler)Delegate.Remove(this.scroll, value); 
			} 
		}

		#endregion
		protected override void OnLostFocus(EventArgs e)
		{
			// editText is set only on F2, so an edit started another way falls back to the text
			// from the last F2 edit, or to "No Name" if there was none.
			if(this.SelectedIndices.Count != 0 && this.Items[this.SelectedIndices[0]].Text == string.Empty)
				if(editText == string.Empty)
					this.Items[this.SelectedIndices[0]].Text = "No Name";
				else
					this.Items[this.SelectedIndices[0]].Text = editText;

			base.OnLostFocus (e);
		}
	}
}
