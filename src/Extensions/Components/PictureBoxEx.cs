/*
 * A PictureBox that draws its image into its own rectangle, which can be zoomed with the mouse
 * wheel and dragged with Ctrl and the left button. Zoom is kept as a percentage converted to a
 * ratio, and the drag offset is added to the last committed corner. Every change goes through
 * ResizeAndMove, which recomputes the rectangle and repaints. Fix mode turns off drag start and
 * wheel zoom.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

namespace Extensions.Components
{
	public class PictureBoxEx : PictureBox
	{
		#region	---	definition ---
		private	Rectangle	imageRect;
		private float		ratio		= 1.0F;
		/// <summary>
		/// Zoom percentage, kept between 5 and 500 in steps of 5; ratio is always this value
		/// divided by 100.
		/// </summary>
		private int			updownCount	= 100;			// マウスホイールの拡大縮小スケール
		private bool		drawFlag;
		/// <summary>
		/// Cursor position where the current drag began; offsets are measured from here.
		/// </summary>
		Point		ptStart		= Point.Empty;
		Point		ptEnd		= Point.Empty;
		/// <summary>
		/// Image corner committed at the end of the last drag; new drag offsets are added to it.
		/// </summary>
		Point		prevCorner	= Point.Empty;
		private string	imageFile	= string.Empty;
		public	string ImageFile
		{
			get{ return imageFile; }
			set
			{
				// A path that does not exist, or a file that fails to load, leaves the current
				// image and view unchanged.
				if( File.Exists( value ) == true )
				{
					try
					{
						Image		old	=	Image;
						Image		=	Image.FromFile( value );
						// The image loaded before is released with its file.
						if( old != null ) old.Dispose();
						imageRect	=	new Rectangle( 0, 0, Image.Width - 1, Image.Height - 1 );
						ratio		=	1.0F;
						prevCorner.X		=	0;
						prevCorner.Y		=	0;
						// A new image always starts at 100% zoom with its corner at the origin.
						updownCount			=	100;
						imageFile			=	value;
						ResizeAndMove( Point.Empty );
						this.Invalidate();
					}
					catch
					{
						return;
					}
				}
			}
		}
		#endregion

		#region	---	mode ---
		public enum	Modes
	  	{
			Move,
			Fix
		}
		private Modes mode	= Modes.Move;
		[
		Category("Design"),
		Description("コントロールの編集モードを切り換えます。Fixでコントロールが動かなくなります")
		]
		public Modes Mode
		{
			get{ return mode; }
			set{ mode	= value; }
		}
		#endregion

		#region	--- gridsize ---
		private int gridSize	= 8;
		public	int GridSize
		{
			get{ return	gridSize; }
			set{ gridSize	= value; }
		}
		#endregion

		#region	--- Component ---
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public PictureBoxEx()
		{
			InitializeComponent();
		}
		public PictureBoxEx( IContainer container)
		{
			container.Add( this );
			InitializeComponent();
		}
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if( mode == Modes.Fix )
			{
				base.OnMouseDown(e);
				return;
			}

			if( Image == null )
			{
				return;
			}

			if( e.Button == System.Windows.Forms.MouseButtons.Left
				&&	Control.ModifierKeys == Keys.Control	)
			{
				// A Ctrl plus left-button press starts a drag; OnMouseMove then follows the cursor
				// until OnMouseUp clears drawFlag.
				if( !drawFlag )
				{
					ptStart		= e.Location;
					drawFlag	= true;
					ptEnd		= Point.Empty;
				}
				else
				{
					if( ptEnd != Point.Empty )
					{
						Point	newpoint	= new Point();
						newpoint.X	= ptEnd.X - ptStart.X;
						newpoint.Y	= ptEnd.Y - ptStart.Y;
						ResizeAndMove( newpoint );
					}

					ptEnd		= e.Location;
					drawFlag	= false;
				}
			}
			base.OnMouseDown(e);
		}
		#endregion//	--- Component ---

		#region	---	MouseUp	---
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			drawFlag	= false;
			// Commits the current corner, so the next drag continues from where this one left the
			// image.
			prevCorner.X		= imageRect.Left;
			prevCorner.Y		= imageRect.Top;
			
			base.OnMouseUp(e);
		}
		
		#endregion//	---	MouseUp	---

		#region	---	MouseDrag	---

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if( drawFlag )
			{
				ptEnd		= e.Location;

				Point		p	= new Point();
				p.X			= ptEnd.X - ptStart.X;
				p.Y			= ptEnd.Y - ptStart.Y;
				// Holding Ctrl snaps the offset to the grid, and integer division truncates toward
				// zero; for example, with grid 8 an offset of (19, -13) becomes (16, -8).
				if( Control.ModifierKeys == Keys.Control )
				{
					p.X	= ( p.X / gridSize ) * gridSize;
					p.Y = ( p.Y / gridSize ) * gridSize;
				}

				ResizeAndMove( p );
			}
			base.OnMouseMove(e);
		}
		#endregion//	---	MouseDrag	---
		#region	---	MouseWheel	---
		protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			if( mode == Modes.Fix )
			{
				return;
			}
			if( Image == null )
			{
				return;
			}
			// Each wheel event changes zoom by 5 percent regardless of Delta's size; for example,
			// three steps up from 100 give 115, a ratio of 1.15.
			if( e.Delta > 0 )
			{
				updownCount += 5;
				if( updownCount > 500 )
				{
					updownCount	= 500;
				}
			}
			else
			{
				updownCount -= 5;
				if( updownCount < 5 )
				{
					updownCount	= 5;
				}
			}

			this.ratio		= updownCount * 0.01F;

			ResizeAndMove( Point.Empty );
			
			base.OnMouseWheel(e);
		}
		#endregion

		#region	---	MouseLeave	---
		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			Cursor	=	Cursors.Default;
		}
		#endregion// ---	MouseLeave	---

		#region	---	Control Key Used ---
		protected override void OnPreviewKeyDown( PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown( e );
			// The resize cursor shows while Ctrl is held; releasing any key or leaving the control
			// restores the default cursor.
			if( e.KeyCode == Keys.ControlKey )
			{
				Cursor	= Cursors.SizeNESW;
			}
		}
		protected override void OnKeyUp( KeyEventArgs e )
		{
			base.OnKeyUp( e );
			Cursor		= Cursors.Default;
		}
		#endregion	---	Control Key Used ---

		#region	---	Re-drawing ---
		protected override void OnPaint(PaintEventArgs pe)
		{
			// base.OnPaint is not called, so the built-in PictureBox image drawing does not run
			// and only the scaled rectangle is painted.
			if( this.Image != null )
			{
				pe.Graphics.DrawImage( this.Image, imageRect );
			}
		}

		#endregion//	---	Re-drawing ---

		#region	---	ResizeAndMove	---
		/// <summary>
		/// Requires Image to be set, since its size is read directly; the callers check this first.
		/// For example, a 640-pixel-wide image at ratio 1.15 becomes 736 pixels wide. Point.Empty
		/// means no offset, so the corner stays at prevCorner.
		/// </summary>
		public void ResizeAndMove( Point e )
		{
			imageRect.Width				=	(int)Math.Round( this.Image.Width * ratio );
			imageRect.Height			=	(int)Math.Round( this.Image.Height * ratio);
			if( e != Point.Empty  )
			{
				Point	corner	= new Point( prevCorner.X + e.X, prevCorner.Y + e.Y);
				imageRect.X	= corner.X;
				imageRect.Y	= corner.Y;
			}
			else
			{
				imageRect.X	= prevCorner.X;
				imageRect.Y	= prevCorner.Y;
			}	
			this.Invalidate();

		}
		#endregion//	---	ResizeAndMove	---

		#region	---	control method	---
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
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// PictureBoxEx
			// 
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
	#endregion//	---	control method	---
	}
}
