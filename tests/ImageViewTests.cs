/*
 * Tests ImageControl2 and ImageControl3 hosted in a 700x600 form, reaching the inner ImageControl
 * and named child controls through Ui.Get, Ui.Click and Ui.Call. Test pictures are solid Body with
 * a single Corner pixel, so reading two pixels shows whether a transform changed the colours and
 * where the top-left pixel went. Zoom and origin expectations are computed from the frame size,
 * which excludes the vertical scroll bar while it is shown. The tests also check that the given
 * Bitmap is never changed, and that buttons and lists do nothing and show no Ui.Messages when no
 * picture is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImageViewCls;
using Xunit;

namespace EvriVia.Tests
{
    /// <summary>ImageControl2 and ImageControl3 driven through their buttons, lists and bars.</summary>
    public class ImageViewTests
    {
        /// <summary>
        /// Buttons whose Image must be present after construction; bFit1 and bAct1 are clicked but
        /// not checked here.
        /// </summary>
        static readonly string[] Art = { "bInvert1", "bWin1", "bPan1", "bZmIn1", "bZmOut1" };
        /// <summary>
        /// Every channel differs, so per-channel results can be traced: inverting Body gives (55,
        /// 155, 205), and brightness 40 gives (240, 140, 90).
        /// </summary>
        static readonly Color Body = Color.FromArgb(200, 100, 50), Corner = Color.FromArgb(10, 20, 30);

        /// <summary>Every pixel is Body but the top-left one, which is Corner.</summary>
        static Bitmap Picture(int w, int h)
        {
            Bitmap b = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(b))
                g.Clear(Body);
            b.SetPixel(0, 0, Corner);
            return b;
        }

        static Form Host(Control c)
        {
            // Resetting per host means Ui.Messages only holds what this test caused.
            Ui.Reset();
            Form f = new Form { ClientSize = new Size(700, 600) };
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            return Ui.Show(f);
        }

        static ImageControl Inner(Control c)
        {
            return Ui.Get<ImageControl>(c, "imageControl1");
        }

        /// <summary>
        /// Reads (1, 1) as Body and (0, 0) as Corner, so the image must be at least 2x2; comparing
        /// ToArgb values checks alpha as well.
        /// </summary>
        static void Pixels(Image img, Color body, Color corner)
        {
            Assert.Equal(body.ToArgb(), ((Bitmap)img).GetPixel(1, 1).ToArgb());
            Assert.Equal(corner.ToArgb(), ((Bitmap)img).GetPixel(0, 0).ToArgb());
        }

        /// <summary>The frame's width: the control less its vertical scroll bar when shown.</summary>
        static int FrameWidth(ImageControl ic)
        {
            ScrollBar v = Ui.Get<VScrollBar>(ic, "vBar");
            // vOn is read from the control's own field, since a scroll bar can exist without being
            // shown.
            return ic.ClientSize.Width - (Ui.Get<bool>(ic, "vOn") ? v.Width : 0);
        }

        static void Drag(ImageControl ic, int x0, int y0, int x1, int y1)
        {
            // Mouse events are sent straight to the handlers with the left button held, so no real
            // mouse or focus is needed.
            Ui.Call(ic, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x0, y0, 0));
            Ui.Call(ic, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x1, y1, 0));
            Ui.Call(ic, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
        }

        [Fact]
        public void ButtonsDoNothingWithoutPictureThenFitActualSizeAndZoomAboutTheCentre()
        {
            ImageControl2 c = new ImageControl2();
            using (Host(c))
            {
                ImageControl ic = Inner(c);
                foreach (string b in Art)   // the placeholders load from the .resx
                    Assert.NotNull(Ui.Get<Button>(c, b).Image);
                foreach (string b in new[] { "bZmIn1", "bZmOut1", "bFit1", "bInvert1" })
                    Ui.Click(c, b);
                // Without a picture, every button leaves zoom at 1 and shows no message.
                Assert.Equal(1, ic.ZoomFactor);
                Assert.Null(c.Image);
                Assert.Empty(Ui.Messages);

                c.Image = Picture(2000, 1500);
                // Setting a picture fits it: zoom is the smaller of the width and height ratios,
                // for example a 700x600 area gives min(0.35, 0.4) = 0.35.
                Assert.Equal(Math.Min(ic.ClientSize.Width / 2000.0, ic.ClientSize.Height / 1500.0), ic.ZoomFactor, 6);
                Ui.Click(c, "bAct1");
                Assert.Equal(1, ic.ZoomFactor);
                Assert.Equal(Point.Empty, ic.Origin);
                // Taken at zoom 1 with origin 0, this is also the picture x shown at the frame's
                // middle.
                double centre = FrameWidth(ic) / 2.0;
                Ui.Click(c, "bZmIn1");
                Assert.Equal(1.25, ic.ZoomFactor, 6);
                // Zoom in multiplies by 1.25 and moves the origin so the same picture x stays at
                // the centre: Origin.X plus half the frame divided by 1.25 must equal centre to
                // within a pixel of rounding.
                Assert.InRange(ic.Origin.X + FrameWidth(ic) / 2.0 / 1.25 - centre, -1, 1);
                Ui.Click(c, "bZmOut1");
                Assert.Equal(1, ic.ZoomFactor, 6);
                Ui.Click(c, "bFit1");
                // The 0.01 slack allows for rounding in the fit ratio.
                Assert.True(2000 * ic.ZoomFactor <= ic.ClientSize.Width + 0.01 && 1500 * ic.ZoomFactor <= ic.ClientSize.Height + 0.01);
            }
        }

        [Fact]
        public void PanDragMovesAreaDragFillsTheFrameWheelZooms()
        {
            ImageControl2 c = new ImageControl2();
            using (Host(c))
            {
                ImageControl ic = Inner(c);
                c.Image = Picture(2000, 1500);
                Ui.Click(c, "bAct1");
                Ui.Click(c, "bPan1");
                Assert.Equal(FlatStyle.Popup, Ui.Get<Button>(c, "bPan1").FlatStyle);
                Assert.Equal(FlatStyle.Standard, Ui.Get<Button>(c, "bWin1").FlatStyle);
                // At zoom 1, dragging from (300, 200) to (250, 170) moves the mouse by (-50, -30)
                // and shifts the origin by (+50, +30).
                Drag(ic, 300, 200, 250, 170);
                Assert.Equal(new Point(50, 30), ic.Origin);
                // A (+390, +390) drag would give a negative origin, which is clamped to (0, 0).
                Drag(ic, 10, 10, 400, 400);   // the picture cannot be dragged past its top-left corner
                Assert.Equal(Point.Empty, ic.Origin);

                Ui.Click(c, "bWin1");
                Assert.Equal(FlatStyle.Popup, Ui.Get<Button>(c, "bWin1").FlatStyle);
                Assert.Equal(FlatStyle.Standard, Ui.Get<Button>(c, "bPan1").FlatStyle);
                // The drag spans x 100..200 and y 100..150; at zoom 1 and origin 0 that is the
                // same rectangle in picture points.
                Drag(ic, 200, 150, 100, 100);   // the 100x50 area around picture point (150, 125)
                // The rectangle fills the frame: zoom is the smaller of frame width over 100 and
                // frame height, less the horizontal bar, over 50.
                double zoom = Math.Min(FrameWidth(ic) / 100.0, (ic.ClientSize.Height - Ui.Get<HScrollBar>(ic, "hBar").Height) / 50.0);
                Assert.Equal(zoom, ic.ZoomFactor, 6);
                Assert.InRange(ic.Origin.X + FrameWidth(ic) / 2.0 / zoom - 150, -1, 1);

                // One wheel notch back (delta -120) divides the zoom by 1.25.
                Ui.Call(ic, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
                Assert.Equal(zoom / 1.25, ic.ZoomFactor, 6);
            }
        }

        [Fact]
        public void InvertChangesTheShownPictureBeforeTheEventAndLeavesTheGivenOne()
        {
            ImageControl2 c = new ImageControl2();
            using (Host(c))
            {
                Bitmap given = Picture(3, 2);
                c.Image = given;
                Image seen = null;
                // The handler saves the image as it is when the event fires, which shows the
                // inversion is applied before the event is raised.
                c.OnInvertColorClick += delegate { seen = c.Image; };
                Ui.Click(c, "bInvert1");
                // Each channel becomes 255 minus itself: Body (200, 100, 50) gives (55, 155, 205)
                // and Corner (10, 20, 30) gives (245, 235, 225).
                Pixels(seen, Color.FromArgb(55, 155, 205), Color.FromArgb(245, 235, 225));
                Pixels(given, Body, Corner);
            }
        }

        [Fact]
        public void NewPictureShowsItsSizeAndResetsTheBarsWithoutTouchingIt()
        {
            ImageControl3 c = new ImageControl3();
            using (Host(c))
            {
                c.Image = Picture(3, 2);
                Assert.Equal("Image(WxH):3 x 2", Ui.Get<TextBox>(c, "tImageInfo").Text);
                Ui.Get<HScrollBar>(c, "hBright").Value = 40;
                Ui.Get<HScrollBar>(c, "hContrast").Value = 60;
                c.Image = Picture(5, 4);
                Assert.Equal("Image(WxH):5 x 4", Ui.Get<TextBox>(c, "tImageInfo").Text);
                // A new picture resets the bars to brightness 0 and contrast 25, the text boxes
                // follow, and the pixels stay as given.
                Assert.Equal(0, Ui.Get<HScrollBar>(c, "hBright").Value);
                Assert.Equal(25, Ui.Get<HScrollBar>(c, "hContrast").Value);
                Assert.Equal("0", Ui.Get<TextBox>(c, "tBright").Text);
                Assert.Equal("25", Ui.Get<TextBox>(c, "tContrast").Text);
                Pixels(c.Image, Body, Corner);
            }
        }

        [Fact]
        public void RotateListTurnsThePicture()
        {
            ImageControl3 c = new ImageControl3();
            using (Host(c))
            {
                c.Image = Picture(3, 2);
                Ui.Get<ComboBox>(c, "cbRotate").SelectedItem = "Rotate90FlipNone";
                // Rotate90FlipNone turns 3x2 into 2x3 clockwise, so the top-left Corner pixel
                // lands at the top-right, (1, 0).
                Assert.Equal(new Size(2, 3), c.Image.Size);
                Assert.Equal(Corner.ToArgb(), ((Bitmap)c.Image).GetPixel(1, 0).ToArgb());
            }
        }

        [Fact]
        public void FiltersStackAndNoFilterBringsBackTheGivenPictureEveryTime()
        {
            ImageControl3 c = new ImageControl3();
            using (Host(c))
            {
                Bitmap given = Picture(3, 2);
                c.Image = given;
                ComboBox filter = Ui.Get<ComboBox>(c, "cbFilter");
                Label status = Ui.Get<Label>(c, "lFilterStatus");
                filter.SelectedIndex = 1;
                Assert.Equal("Filter: Red", status.Text);
                // Red keeps only the red channel: (200, 0, 0) and (10, 0, 0).
                Pixels(c.Image, Color.FromArgb(200, 0, 0), Color.FromArgb(10, 0, 0));
                filter.SelectedIndex = 2;
                Assert.Equal("Filter: Red+Green", status.Text);
                // Filters stack: Green applied on top of the Red result leaves nothing, so both
                // pixels are black.
                Pixels(c.Image, Color.Black, Color.Black);
                filter.SelectedIndex = 0;
                Assert.Equal("", status.Text);
                Pixels(c.Image, Body, Corner);
                // After index 0 restores the given picture, Blue starts from it, not from the
                // black stacked result: (0, 0, 50).
                filter.SelectedIndex = 3;
                Assert.Equal("Filter: Blue", status.Text);
                Pixels(c.Image, Color.FromArgb(0, 0, 50), Color.FromArgb(0, 0, 30));
                Ui.Click(c, "bInvert1");
                // Even after an inversion, index 0 brings back the given picture unchanged.
                filter.SelectedIndex = 0;
                Pixels(c.Image, Body, Corner);
                Pixels(given, Body, Corner);
            }
        }

        [Fact]
        public void BarsWorkFromThePictureBeforeTheyMovedAndGiveItBackAt0And25()
        {
            ImageControl3 c = new ImageControl3();
            using (Host(c))
            {
                c.Image = Picture(3, 2);
                HScrollBar bright = Ui.Get<HScrollBar>(c, "hBright"), contrast = Ui.Get<HScrollBar>(c, "hContrast");
                bright.Value = 40;
                Assert.Equal("40", Ui.Get<TextBox>(c, "tBright").Text);
                // Brightness adds its value to each channel: 200+40 = 240, and Corner 10+40 = 50.
                Pixels(c.Image, Color.FromArgb(240, 140, 90), Color.FromArgb(50, 60, 70));
                bright.Value = 20;
                // Moving to 20 starts again from the picture before any bar moved, giving 220, not
                // 240-20.
                Pixels(c.Image, Color.FromArgb(220, 120, 70), Color.FromArgb(30, 40, 50));
                contrast.Value = 50;   // twice the spread around 128, then +20
                // Body 200 gives 128+2*72+20 = 292, clamped to 255; 100 gives 128-56+20 = 92; 50
                // gives -8, clamped to 0. Corner goes to 0 on every channel.
                Pixels(c.Image, Color.FromArgb(255, 92, 0), Color.FromArgb(0, 0, 0));
                bright.Value = 0;
                contrast.Value = 25;
                Pixels(c.Image, Body, Corner);

                Ui.Get<ComboBox>(c, "cbFilter").SelectedIndex = 1;   // a filter after the bars is the new starting point
                bright.Value = 10;
                // Brightness 10 now adds to the Red-filtered picture: (210, 10, 10), and Corner
                // (10, 0, 0) becomes (20, 10, 10).
                Pixels(c.Image, Color.FromArgb(210, 10, 10), Color.FromArgb(20, 10, 10));
            }
        }

        [Fact]
        public void ListsAndInvertDoNothingWithoutPicture()
        {
            ImageControl3 c = new ImageControl3();
            using (Host(c))
            {
                foreach (string b in Art)
                    Assert.NotNull(Ui.Get<Button>(c, b).Image);
                // With no picture, the lists, Invert and zoom leave the image null, the filter
                // label empty and no message shown.
                Ui.Get<ComboBox>(c, "cbRotate").SelectedIndex = 1;
                Ui.Get<ComboBox>(c, "cbFilter").SelectedIndex = 1;
                Ui.Click(c, "bInvert1");
                Ui.Click(c, "bZmIn1");
                Assert.Null(c.Image);
                Assert.Equal("", Ui.Get<Label>(c, "lFilterStatus").Text);
                Assert.Empty(Ui.Messages);
            }
        }
    }
}
