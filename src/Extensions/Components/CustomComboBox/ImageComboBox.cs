/*
 * An owner-drawn, drop-down-only combo box that shows the images of an ImageList, one per item,
 * optionally followed by each item's text. Items are not filled from the image list directly;
 * placeholder items are appended when the list drops down, and OnDrawItem pairs item i with image
 * i. Nothing is drawn until an image list with images is assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions.Components.CustomComboBox
{
	[
	Description( "ImageListに登録した画像が選択できるComboBoxコントロール"),
	ToolboxBitmap( typeof( ComboBox ), "System.Windows.Forms.ComboBox.bmp"),
	ToolboxItem( true ),
	]
	public class ImageComboBox : System.Windows.Forms.ComboBox
	{
		#region	--- component member ---
		private	bool	autoHeight	= false;
		private	bool	showDetail	= false;
		/// <summary>
		/// Starts as an empty list, so drawing is skipped until images are added or another list is
		/// assigned.
		/// </summary>
		private	ImageList	imageList	= new ImageList();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container		components	= null;

		public ImageComboBox()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			DrawMode		= System.Windows.Forms.DrawMode.OwnerDrawFixed;
			DropDownStyle	= System.Windows.Forms.ComboBoxStyle.DropDownList;
		}
		#endregion

		#region --- accessor ---
		[
		Description("アイテムリストの高さを自動調節します"),
		Category("Appearance")
		]
		public bool AutoHeight
		{
			get{ return autoHeight; }
			set
			{
				autoHeight = value;
				this.Invalidate();
			}
		}

		[
		Description("リスト内容を詳細表示するか決めます"),
		Category("Appearance")
		]
		public bool ShowDetail
		{
			get{ return showDetail; }
			set
			{
				showDetail = value;
				this.Invalidate();
			}
		}

		[
		Description("メニューに表示するイメージリスト"),
		Category("Appearance")
		]
		public ImageList ImageList
		{
			get
			{
				return	imageList;
			}
			set
			{
				imageList = value;
				// The item height is adjusted only at assignment time, and only when AutoHeight is
				// already true; turning AutoHeight on later does not resize items.
				if( imageList != null && imageList.Images.Count > 0 )
				{
					if( autoHeight )
					{
						ItemHeight	= imageList.ImageSize.Height;
					}
					this.Invalidate();
				}
			}
		}
		#endregion

		#region	--- overridden event handlers ---
		// 外部変化への対応用
		protected override void OnDropDown( System.EventArgs e )
		{
			// Appends one placeholder item for each image that has no item yet; for example, with
			// no items and three images it adds image 1, image 2 and image 3. Existing items are
			// never removed.
			for( int i = Items.Count; ImageList != null && i < ImageList.Images.Count; i++ )
			{
				Items.Add( "image " + Convert.ToString( i + 1 ) );
			}
			base.OnDropDown(e);
		}
		#endregion

		#region	--- overridden item draw method ---
		protected override void OnDrawItem( DrawItemEventArgs e )
		{
			// Nothing is drawn until an image list with images is set.
			if( imageList == null || imageList.Images.Count < 1 )
			{
				return;
			}
			if( e.Index == -1 )
			{
				return;
			}

			if( (e.State & DrawItemState.Selected) == DrawItemState.Selected )
			{
				e.Graphics.FillRectangle( SystemBrushes.MenuHighlight, e.Bounds );
			}
			else
			{
				e.Graphics.FillRectangle( SystemBrushes.Window, e.Bounds );
			}

			if( (e.State & DrawItemState.Focus) == DrawItemState.Focus )
			{
				e.DrawFocusRectangle();
			}

			// Items beyond the number of images get only the background and focus rectangle.
			if( e.Index < imageList.Images.Count )
			{
				imageList.Draw( e.Graphics, e.Bounds.Left, e.Bounds.Top, e.Index );
				if( showDetail == true )
				{
					if( (e.State & DrawItemState.Selected) == DrawItemState.Selected )
					{
						// The text starts right after the image and is centred vertically; for
						// example, bounds of height 20 and a 12-pixel font place it 4 pixels below
						// the top.
						e.Graphics.DrawString( (string)Items[e.Index], Font, Brushes.White, e.Bounds.Left + imageList.Images[e.Index].Width, 
									e.Bounds.Top + (e.Bounds.Height - Font.Height ) / 2 );
					}
					else
					{
						e.Graphics.DrawString( (string)Items[e.Index], Font, Brushes.Black, e.Bounds.Left + imageList.Images[e.Index].Width, 
									e.Bounds.Top + ( e.Bounds.Height - Font.Height ) / 2  );
					}
				}
			}
		}
		#endregion
		#region	---	component methods	---
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.components	= new System.ComponentModel.Container();
		}
		#endregion//	---	component methods	---
	}
}
