/*
 * Draws a picture in a scrollable frame at a zoom between 0.01 and 100, with panning, wheel zoom,
 * rectangle zoom and fit-to-window, and makes recoloured or rotated copies of the picture. The
 * view is held as a zoom factor plus the picture point (ox, oy) at the frame's top-left. Every
 * change to these goes through Relayout, which picks the scroll bars, clamps the origin and
 * repaints, and OnPaint turns them into a source and a destination rectangle. Scroll bars and
 * mouse handlers write ox and oy back in picture pixels. Colour and rotation methods pass their
 * new bitmap to Image, so the fit and layout rules apply to it as well.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ImageViewCls
{
    /// <summary>
    /// Draws one picture with zoom, pan, area zoom and scroll bars. The colour and rotation
    /// methods make new bitmaps; the Image object a caller hands in is never changed.
    /// </summary>
    public class ImageControl : UserControl
    {
        /// <summary>
        /// One step in followed by one step out returns to the same zoom (1 × 1.25 × 0.8 = 1);
        /// ZoomFactor keeps the zoom between MinZoom and MaxZoom.
        /// </summary>
        const double ZoomStep = 1.25, MinZoom = 0.01, MaxZoom = 100;

        private Image image, initialImage, bgImage;
        private string imageText;
        // ox, oy: the picture point (in picture pixels) at the frame's top-left.
        private double zoom = 1, ox, oy;
        private bool stretch, scrollbars, panMode, hOn, vOn;
        // Set by fittoscreen; while it holds, a resize or a new picture fits again.
        private bool fit;
        private HScrollBar hBar = new HScrollBar();
        private VScrollBar vBar = new VScrollBar();
        private bool panning, selecting;
        private Point dragStart, dragNow;
        private double dragOx, dragOy;
        // BrightnessContrast starts from brightBase, the picture before the bars moved;
        // brightResult is what it made last.
        private Image brightBase, brightResult;

        public MouseButtons PanButton { get; set; } = MouseButtons.Left;
        public bool ZoomOnMouseWheel { get; set; }

        public ImageControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            hBar.Visible = vBar.Visible = false;
            // Bar values are in screen pixels, which are picture pixels times zoom, so dividing by
            // zoom gives the origin: at zoom 2, a value of 300 puts picture pixel 150 at the left
            // edge. Any scroll ends fitting.
            hBar.Scroll += delegate(object s, ScrollEventArgs e) { ox = e.NewValue / zoom; fit = false; Invalidate(); };
            vBar.Scroll += delegate(object s, ScrollEventArgs e) { oy = e.NewValue / zoom; fit = false; Invalidate(); };
            Controls.Add(hBar);
            Controls.Add(vBar);
            PanMode = false;
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                // While fit holds, a new picture is fitted at once; otherwise the current zoom and
                // origin stay and are clamped to the new picture.
                if (fit) fittoscreen(); else Relayout();
            }
        }

        public Image initialimage
        {
            get { return initialImage; }
            set { initialImage = value; Invalidate(); }
        }

        public Image backgroundImage
        {
            get { return bgImage; }
            set { bgImage = value; Invalidate(); }
        }

        public string ImageText
        {
            get { return imageText; }
            set { imageText = value; Invalidate(); }
        }

        public double ZoomFactor
        {
            get { return zoom; }
            set
            {
                // Values outside 0.01 to 100 are clamped, so 250 becomes 100.
                zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
                fit = false;
                Relayout();
            }
        }

        public Point Origin
        {
            get { return new Point((int)Math.Round(ox), (int)Math.Round(oy)); }
            set
            {
                ox = value.X;
                oy = value.Y;
                fit = false;
                Relayout();
            }
        }

        public bool StretchImageToFit
        {
            get { return stretch; }
            set { stretch = value; Relayout(); }
        }

        public bool ScrollbarsVisible
        {
            get { return scrollbars; }
            set { scrollbars = value; Relayout(); }
        }

        /// <summary>True: dragging with PanButton moves the picture. False: dragging zooms to a rectangle.</summary>
        public bool PanMode
        {
            get { return panMode; }
            set { panMode = value; Cursor = value ? Cursors.Hand : Cursors.Cross; }
        }

        private Size FrameSize
        {
            // Only the bars that Relayout has switched on take space from the client area.
            get { return new Size(ClientSize.Width - (vOn ? vBar.Width : 0), ClientSize.Height - (hOn ? hBar.Height : 0)); }
        }

        public void fittoscreen()
        {
            fit = true;
            Size c = ClientSize;
            if (image != null && c.Width > 0 && c.Height > 0)
            {
                // Uses the whole client area, because at this zoom the picture fits and needs no
                // bar. A 1600×800 picture in an 800×600 area gives zoom min(0.5, 0.75) = 0.5, ox =
                // 0 and oy = (800 − 1200) / 2 = −200, which leaves 100 screen pixels above and
                // below.
                zoom = Math.Min((double)c.Width / image.Width, (double)c.Height / image.Height);
                ox = (image.Width - c.Width / zoom) / 2;
                oy = (image.Height - c.Height / zoom) / 2;
            }
            Relayout();
        }

        public void ZoomIn()
        {
            Zoom(ZoomStep);
        }

        public void ZoomOut()
        {
            Zoom(1 / ZoomStep);
        }

        private void Zoom(double factor)
        {
            Size f = FrameSize;
            // The picture point at the frame's centre stays there; it is worked out with the old
            // zoom before ZoomTo changes the zoom.
            ZoomTo(zoom * factor, ox + f.Width / 2.0 / zoom, oy + f.Height / 2.0 / zoom);
        }

        /// <summary>Sets the zoom and puts the picture point (cx, cy) at the centre of the frame.</summary>
        private void ZoomTo(double z, double cx, double cy)
        {
            // Goes through ZoomFactor so the zoom is clamped and the bars are chosen again first;
            // the origin is then worked out from the clamped zoom and the new frame size.
            ZoomFactor = z;
            Size f = FrameSize;
            ox = cx - f.Width / 2.0 / zoom;
            oy = cy - f.Height / 2.0 / zoom;
            Relayout();
        }

        /// <summary>Shows the scroll bars the zoomed picture needs, keeps the picture in the frame and redraws.</summary>
        private void Relayout()
        {
            bool h = false, v = false;
            if (scrollbars && image != null && !stretch)
                for (int i = 0; i < 2; i++)
                {
                    // The check runs twice because each bar shortens the other direction: a
                    // horizontal bar can make the picture too tall for the space left, and the
                    // resulting vertical bar can then make it too wide. The 0.01 stops rounding
                    // from showing a bar for a picture that fits exactly.
                    h = image.Width * zoom > ClientSize.Width - (v ? vBar.Width : 0) + 0.01;
                    v = image.Height * zoom > ClientSize.Height - (h ? hBar.Height : 0) + 0.01;
                }
            hOn = h;
            vOn = v;
            Size f = FrameSize;
            // The bars sit along the frame's bottom and right edges; Math.Max keeps a very small
            // control from giving a bar a negative length.
            hBar.SetBounds(0, f.Height, Math.Max(0, f.Width), hBar.Height);
            vBar.SetBounds(f.Width, 0, vBar.Width, Math.Max(0, f.Height));
            hBar.Visible = h;
            vBar.Visible = v;
            if (image != null)
            {
                // Because the clamp is done here, every path that ends in Relayout, panning
                // included, keeps the origin inside Clamp's range.
                ox = Clamp(ox, image.Width, f.Width / zoom);
                oy = Clamp(oy, image.Height, f.Height / zoom);
                SetBar(hBar, image.Width, f.Width, ox);
                SetBar(vBar, image.Height, f.Height, oy);
            }
            Invalidate();
        }

        /// <summary>A picture larger than the view may not leave a gap; a smaller one stays inside it.</summary>
        private static double Clamp(double o, int size, double view)
        {
            // For a picture larger than the view, the range is 0 to size − view: size 1000 with
            // view 400 allows 0 to 600. For a smaller picture the range is size − view to 0: size
            // 200 with view 400 allows −200 to 0, so the picture can sit anywhere inside the frame
            // without crossing its edge.
            return Math.Max(Math.Min(0, size - view), Math.Min(Math.Max(0, size - view), o));
        }

        private void SetBar(ScrollBar bar, int size, int frame, double o)
        {
            bar.Minimum = 0;
            // The bar spans the zoomed picture in screen pixels and one page equals the frame, so
            // the thumb's size shows how much of the picture is in view.
            bar.Maximum = Math.Max(1, (int)(size * zoom));
            bar.LargeChange = Math.Max(1, frame);
            bar.SmallChange = Math.Max(1, frame / 10);
            // A WinForms scroll bar reaches at most Maximum − LargeChange + 1, so the value is
            // held between 0 and that limit.
            bar.Value = Math.Max(0, Math.Min(bar.Maximum - bar.LargeChange + 1, (int)Math.Round(o * zoom)));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A resize refits while fit holds; otherwise it keeps the zoom and clamps the origin
            // to the new frame.
            if (fit) fittoscreen(); else Relayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle frame = new Rectangle(Point.Empty, FrameSize);
            if (bgImage != null)
                g.DrawImage(bgImage, frame);
            // Stretch ignores zoom and origin and fills the frame. The initial picture is shown
            // only when there is no picture, centred at its own size.
            if (image != null && stretch)
                g.DrawImage(image, frame);
            else if (image != null)
            {
                // Only the part that lies in both the view and the picture is drawn, and dst puts
                // it back in screen pixels. With ox = −50, zoom 2 and a 400-pixel frame, the view
                // covers −50 to 150, src covers 0 to 150, and dst starts at (0 + 50) × 2 = 100
                // with width 300.
                RectangleF src = RectangleF.Intersect(new RectangleF((float)ox, (float)oy, (float)(frame.Width / zoom), (float)(frame.Height / zoom)),
                    new RectangleF(0, 0, image.Width, image.Height));
                RectangleF dst = new RectangleF((float)((src.X - ox) * zoom), (float)((src.Y - oy) * zoom), (float)(src.Width * zoom), (float)(src.Height * zoom));
                // Enlarged pixels are drawn as sharp blocks, while reduced pictures are smoothed.
                g.InterpolationMode = zoom > 1 ? InterpolationMode.NearestNeighbor : InterpolationMode.HighQualityBilinear;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                // When the picture is panned fully out of view, the intersection is empty and
                // nothing is drawn.
                if (src.Width > 0 && src.Height > 0)
                    g.DrawImage(image, dst, src, GraphicsUnit.Pixel);
            }
            else if (initialImage != null)
                g.DrawImage(initialImage, (frame.Width - initialImage.Width) / 2, (frame.Height - initialImage.Height) / 2, initialImage.Width, initialImage.Height);
            if (!string.IsNullOrEmpty(imageText))
                g.DrawString(imageText, Font, Brushes.Yellow, 4, 4);
            if (selecting)
                using (Pen p = new Pen(Color.Red) { DashStyle = DashStyle.Dash })
                    g.DrawRectangle(p, Selection());
        }

        private Rectangle Selection()
        {
            // The rectangle is normalised, so a drag in any direction gives positive width and
            // height.
            return Rectangle.FromLTRB(Math.Min(dragStart.X, dragNow.X), Math.Min(dragStart.Y, dragNow.Y),
                Math.Max(dragStart.X, dragNow.X), Math.Max(dragStart.Y, dragNow.Y));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            // Without a picture, neither panning nor selection starts.
            if (image == null)
                return;
            dragStart = dragNow = e.Location;
            if (panMode && e.Button == PanButton)
            {
                panning = true;
                // The origin at the press is saved so each move is measured from the press point
                // rather than from the previous move.
                dragOx = ox;
                dragOy = oy;
            }
            else if (!panMode && e.Button == MouseButtons.Left)
                selecting = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            dragNow = e.Location;
            if (panning)
            {
                // Dragging 100 pixels right at zoom 2 lowers ox by 50, so the picture follows the
                // mouse; Relayout then clamps it.
                ox = dragOx - (e.X - dragStart.X) / zoom;
                oy = dragOy - (e.Y - dragStart.Y) / zoom;
                fit = false;
                Relayout();
            }
            else if (selecting)
                Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragNow = e.Location;
            Rectangle r = Selection();
            // A rectangle of 2 pixels or less in either direction counts as a click and does not
            // zoom. Otherwise, a 100×50 rectangle in a 400×300 frame multiplies the zoom by min(4,
            // 6) = 4 and moves the rectangle's centre to the frame's centre.
            if (selecting && r.Width > 2 && r.Height > 2)
            {
                Size f = FrameSize;
                ZoomTo(zoom * Math.Min((double)f.Width / r.Width, (double)f.Height / r.Height),
                    ox + (r.X + r.Width / 2.0) / zoom, oy + (r.Y + r.Height / 2.0) / zoom);
            }
            // Ends both kinds of drag and repaints to remove the selection rectangle.
            panning = selecting = false;
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each wheel event is one zoom step, whatever the size of Delta.
            if (!ZoomOnMouseWheel || image == null)
                return;
            if (e.Delta > 0) ZoomIn();
            else if (e.Delta < 0) ZoomOut();
        }

        public void InvertColors()
        {
            // One table serves all three channels; for example, 200 becomes 55.
            byte[] t = Table(v => 255 - v);
            Apply(t, t, t);
        }

        public void RedFilter()
        {
            // Keeps red and sets green and blue to 0.
            Apply(Table(v => v), Table(v => 0), Table(v => 0));
        }

        public void GreenFilter()
        {
            Apply(Table(v => 0), Table(v => v), Table(v => 0));
        }

        public void BlueFilter()
        {
            Apply(Table(v => 0), Table(v => 0), Table(v => v));
        }

        public void RotateFlip(RotateFlipType type)
        {
            if (image == null)
                return;
            // The rotation is done on a copy, and assigning Image refits or clamps to the new
            // size; a 90-degree turn swaps width and height.
            Bitmap b = new Bitmap(image);
            b.RotateFlip(type);
            Image = b;
        }

        /// <summary>
        /// bright 0-255 is added to each channel; contrast 0-100 scales around mid-grey, 25 leaving it
        /// as it is. Works from the picture as it was before the bars moved.
        /// </summary>
        public void BrightnessContrast(int bright, int contrast)
        {
            if (image == null)
                return;
            Image last = brightResult;
            // If the current picture is still the last result, the call continues the same
            // adjustment; any other picture, such as one set by a filter or by a caller, becomes
            // the new base.
            bool moving = image == brightResult;
            if (!moving)
                brightBase = image;
            // The scale is contrast / 25, so 50 gives 2 and a value of 100 becomes (100 − 128) × 2
            // + 128 + 0 = 72 when bright is 0; Table clamps the results to 0 to 255.
            double c = contrast / 25.0;
            byte[] t = Table(v => (int)Math.Round((v - 128) * c + 128 + bright));
            // Bright 0 with contrast 25 changes nothing, so the base itself is shown and no bitmap
            // is made.
            brightResult = bright == 0 && contrast == 25 ? brightBase : Map(brightBase, t, t, t);
            Image = brightResult;
            // The previous result of a bar move is shown nowhere else any more.
            if (moving && last != brightBase)
                last.Dispose();
        }

        private void Apply(byte[] r, byte[] g, byte[] b)
        {
            if (image != null)
                Image = Map(image, r, g, b);
        }

        private static byte[] Table(Func<int, int> f)
        {
            byte[] t = new byte[256];
            for (int v = 0; v < 256; v++)
                t[v] = (byte)Math.Max(0, Math.Min(255, f(v)));
            return t;
        }

        /// <summary>A 32-bit copy of src with each channel passed through its table.</summary>
        private static Bitmap Map(Image src, byte[] r, byte[] g, byte[] b)
        {
            Bitmap bmp = new Bitmap(src);
            // In Format32bppArgb a pixel's bytes run blue, green, red, alpha, which is the order
            // the loop uses; alpha is left as it is.
            BitmapData d = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            // Stride is negative for a bottom-up bitmap, so its absolute value sizes the buffer.
            byte[] px = new byte[Math.Abs(d.Stride) * d.Height];
            Marshal.Copy(d.Scan0, px, 0, px.Length);
            for (int i = 0; i + 3 < px.Length; i += 4)
            {
                px[i] = b[px[i]];
                px[i + 1] = g[px[i + 1]];
                px[i + 2] = r[px[i + 2]];
            }
            // The edited bytes are copied back before UnlockBits writes them into the bitmap.
            Marshal.Copy(px, 0, d.Scan0, px.Length);
            bmp.UnlockBits(d);
            return bmp;
        }
    }
}
