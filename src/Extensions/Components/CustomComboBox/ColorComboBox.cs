/*
 * An owner-drawn, drop-down-only combo box whose items are Color values from one of three preset
 * sets. The ColorSet setting rebuilds the item list, a selection handler mirrors the chosen item
 * into SelectedColor, and OnDrawItem paints each item as a colour swatch, optionally followed by
 * its name. Because every item is cast to Color, items must only be added through SetColorItems.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions.Components.CustomComboBox
{
	[
	Description( "色選択ができるComboBoxコントロール"),
	ToolboxBitmap( typeof( ComboBox ), "System.Windows.Forms.ComboBox.bmp" ),
	ToolboxItem( true )
	]
	public class ColorComboBox : System.Windows.Forms.ComboBox
	{
		#region	--- component member ---
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container		components	= null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region	--- local member ---
		private bool	detail			= true;		// 色名およびカラー名を詳細表示するか
		/// <summary>
		/// Set through the ColorSet property, which rebuilds the items whenever it changes.
		/// </summary>
		private ColorSets	colorSets	= ColorSets.All;	// 表示するカラーのリスト一覧の指定用
		/// <summary>
		/// Updated only by the selection handler, so it stays black until an item is chosen.
		/// </summary>
		private Color	selectedColor	= Color.Black;
		#endregion
		#region	--- consturtors ---
		public ColorComboBox() : this( ColorSets.All )
		{
		}
		public ColorComboBox( ColorComboBox.ColorSets cs )
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			// OwnerDrawFixed is what routes item painting to the OnDrawItem override below;
			// DropDownList stops free text that could not be cast to Color.
			this.DrawMode			= System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.DropDownStyle		= System.Windows.Forms.ComboBoxStyle.DropDownList;
			SelectedIndexChanged	+= new System.EventHandler( ColorComboBox_SelectedIndexChanged );

			// The handler is attached before the items are filled, so list changes that alter the
			// selection are reflected in selectedColor.
			SetColorItems( cs );
		}
		#endregion

		#region --- accessors ---
		[
		Category("Appearance"),
		Description("カラーリスト一覧を選択します"),
		]
		public ColorComboBox.ColorSets ColorSet
		{
			get{ return colorSets; }
			set
			{ 
				colorSets	= value;
				// Clearing and refilling Items drops the current selection.
				SetColorItems( colorSets );
				this.Invalidate();
			}
		}
		[
		Category("Appearance"),
		Description("詳細表示へ切り替え"),
		]
		public bool ShowDetail
		{
			get{ return detail; }
			set
			{ 
				detail	= value;
				this.Invalidate();
			}
		}
		[
		Category("Appearance"),
		Description("現在選択されている色")
		]
		public Color SelectedColor
		{
			get	{ return	selectedColor; }
		}
		[
		Category("Appearance"),
		Description("選択した色の名前")
		]
		public string SelectedColorName
		{
			// Converts the selected colour with ColorTranslator.ToHtml, so the result is an HTML
			// colour string rather than the Color's Name.
			get	{ return System.Drawing.ColorTranslator.ToHtml( SelectedColor ); }
		}
		#endregion

		#region	--- selection handler ---
		#region	---	color selection handler ---
		private void ColorComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			// A cleared selection, for example after the list is rebuilt, falls back to black.
			if( this.SelectedIndex < 0 )
			{
				selectedColor	= Color.Black;
			}
			else
			{
				selectedColor	= (System.Drawing.Color)Items[this.SelectedIndex];
			}
		}
		#endregion
		#endregion

		#region	--- color methods ---

		/// <summary>
		/// 指定された色のインデックスを返す
		/// </summary>
		/// <param name="c">指定するカラー</param>
		/// <returns>該当するカラーのインデックス。該当色がなければ0</returns>
		public int GetColorIndex( System.Drawing.Color c )
		{
			// Returns 0 when the colour is not found, which cannot be told apart from a match on
			// the first item. Equality uses Color's == operator, so a named colour and an unnamed
			// colour with the same ARGB value do not match.
			int		returnCode	= 0;
			for( int i = 0; i < Items.Count; i ++ )
			{
				if( c == (System.Drawing.Color)Items[i] )
				{
					returnCode	= i;
					break;
				}
			}
			return	returnCode;
		}

		/// <summary>
		/// 表示するカラー一覧をアイテムとして追加する
		/// </summary>
		/// <param name="cs">表示したいカラー</param>
		private void SetColorItems( ColorComboBox.ColorSets cs )
		{
			Items.Clear();
	
			switch( cs )
			{
				case ColorSets.All:
				{
					// All lists every KnownColor that is not a system colour, in enum order.
					foreach( KnownColor kc in Enum.GetValues( typeof( KnownColor ) ) )
					{
						Color c	= Color.FromKnownColor( kc );
						if( !c.IsSystemColor )
						{
							Items.Add( c );
						}
					}
				}
					break;

				case ColorSets.Compact:
				{
					// Compact is a fixed set of 16 colours, in the order listed.
					Color[] ac	= {	Color.Black, 
									Color.Gray, 
									Color.Maroon, 
									Color.Olive, 
									Color.Green, 
									Color.Teal, 
									Color.Navy, 
									Color.Purple, 
									Color.White, 
									Color.Silver, 
									Color.Red, 
									Color.Yellow, 
									Color.Lime, 
									Color.Aqua, 
									Color.Blue, 
									Color.Fuchsia, 
								};
					foreach( Color c in ac )
					{
						Items.Add( c );
					}
				}
					break;

				case ColorSets.System:
				{
					// System takes the complementary subset of KnownColor values, the ones marked
					// IsSystemColor.
					foreach( KnownColor kc in Enum.GetValues( typeof( KnownColor ) ) )
					{
						Color c	= Color.FromKnownColor( kc );
						if( c.IsSystemColor )
						{
							Items.Add( c );
						}
					}
				}
					break;
				// Any other value leaves the list empty after the Clear above.
				default:
					break;
			}
		}

		// カラー表示
		protected override void OnDrawItem( DrawItemEventArgs e )
		{
			int			i			=	e.Index;
			Graphics	g			=	e.Graphics;
			Brush		b;

			// An index of -1 is passed for the edit area when nothing is selected; there is no
			// Color to draw in that case.
			if( i == -1 )
			{
				return;
			}

			if( (e.State & DrawItemState.Selected) == DrawItemState.Selected )
			{
				g.FillRectangle( SystemBrushes.MenuHighlight, e.Bounds );
			}
			else
			{
				g.FillRectangle( SystemBrushes.Window, e.Bounds );
			}

			if( (e.State & DrawItemState.Focus) == DrawItemState.Focus)
			{
				e.DrawFocusRectangle();
			}

			Color	c	=	(Color)Items[i];

			using( b = new SolidBrush( c ) )
			{
				Rectangle r;
				// Without detail the swatch fills the item minus margins; for example, 200 by 16
				// bounds give a swatch of 195 by 11 at offset (2, 2).
				if( detail == false )
				{
					r =	new Rectangle( e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Width - 5, e.Bounds.Height - 5);
				}
				else
				{
					// With detail the swatch is a fixed 20 pixels wide, and the name is drawn
					// starting 24 pixels in.
					r = new Rectangle( e.Bounds.Left + 2, e.Bounds.Top + 2, 20, e.Bounds.Height - 5);
				}
				g.FillRectangle( b, r );
				g.DrawRectangle( Pens.Gray, r);

				if( detail == true )
				{
					Rectangle	r2 =	new Rectangle( e.Bounds.Left + 24, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
					if( (e.State & DrawItemState.Selected) == DrawItemState.Selected )
					{
						// White text is used so the name stays readable against the MenuHighlight
						// fill drawn for selected items.
						g.DrawString( c.Name, Font, Brushes.White, r2 );
					}
					else
					{
						g.DrawString( c.Name, Font, Brushes.Black, r2 );
					}
				}
			}
		}

		public enum ColorSets
		{
			All = 0,
			Compact = 1,
			System = 2,
		}
		#endregion
	}
}
