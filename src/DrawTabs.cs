/*
 * Builds the bitmaps for three kinds of tab strip in code: a horizontal row of icon tabs hanging
 * below a top line, a vertical column of text tabs beside a right-hand line, and a row of text
 * tabs sitting on a bottom line. Each strip comes back twice, once with every tab unpressed and
 * once with every tab pressed. Each strip method asks DrawSingleTab for one tab image and tiles it
 * across a white canvas, then repeats this with a pressed tab on the second canvas. It then paints
 * the same icons or labels at the same coordinates on both canvases. The separator line is drawn
 * after the tiles on the unpressed canvas but before them on the pressed one, which lets a pressed
 * tab break through that line.
 */
using System;
using System.Drawing;
using FenveVo.Enums;

namespace FenveVo
{
    /// <summary>
    /// This class dynamically generates most of the image resources that contain tab controls.
    /// </summary>
    public class DrawTabs
    {
        /// <summary>
        /// Private constructor: every member is static, so the class is never instantiated from
        /// outside.
        /// </summary>
        private DrawTabs()
        { }

        /// <summary>
        /// Produces the 193 by 21 icon strip; both out bitmaps are created here and not disposed,
        /// so the caller owns them.
        /// </summary>
        public static void DrawMainTabs(out Bitmap tabs, out Bitmap tabsPressed)
        {
            // The count starts at 3 and the five increments below raise it to 8, one tab per entry
            // in tabImages, which the icon loop indexes by count.
            int count = 3;
            int tabWidth = 32;
            count++; // countDown
            count++; // Stopwatch
            count++; // Pad
            count++; // Memory
            count++; // Sigma
            // With 8 tabs the width drops from 32 to 27, so tab t starts at x = t * 27, for
            // example x = 81 for tab 3.
            if (count > 6) tabWidth = 27;
            Bitmap[] tabImages = new Bitmap[] { 
				App.Images.Keypad,App.Images.Solver, App.Images.Estimator, App.Images.Tape, 
				App.Images.Memory, App.Images.Sigma, App.Images.Timer, App.Images.Book 
			};

            int width = 193;
            int height = 21;
            tabs = new Bitmap(width, height);
            Graphics tabGraphics = Graphics.FromImage(tabs);
            tabsPressed = new Bitmap(width, height);
            Graphics pressedGraphics = Graphics.FromImage(tabsPressed);
            // Bottom alignment puts the tab's closed, rounded edge at the bottom and leaves its
            // top row open.
            Bitmap tabBorder = DrawSingleTab(tabWidth, height, TabAlignment.Bottom, App.Brushes.White, false);
        
            //Background and spaces
            tabGraphics.FillRectangle(App.Brushes.White, 0, 0, width, height);
            // The copy skips row 0 of the tile, because row 0 of the strip receives the black line
            // drawn after this loop.
            Rectangle sourceRectangle = new Rectangle(0, 1, tabWidth, height - 1);
            for (int t = 0; t < count; t++)
            {
                Rectangle destRectangle = new Rectangle(t * tabWidth, 1, tabWidth, height - 1);
                tabGraphics.DrawImage(tabBorder, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            // Drawn after the tiles, so the top line lies across every unpressed tab.
            tabGraphics.FillRectangle(App.Brushes.Black, 0, 0, width, 1);
            // Each single-tab bitmap is disposed as soon as it has been tiled, since only its
            // copies are kept.
            tabBorder.Dispose();

            tabBorder = DrawSingleTab(tabWidth, height, TabAlignment.Bottom, App.Brushes.White, true);

            //Background and spaces
            pressedGraphics.FillRectangle(App.Brushes.White, 0, 0, width, height);
            // The line goes down first here, and the full-height tiles copied over it replace row
            // 0 of each tab with the pressed tab's top row. That row is white except at its outer
            // columns, so a pressed tab looks joined to what lies above it.
            pressedGraphics.FillRectangle(App.Brushes.Black, 0, 0, width, 1);
            sourceRectangle = new Rectangle(0, 0, tabWidth, height);
            for (int t = 0; t < count; t++)
            {
                Rectangle destRectangle = new Rectangle(t * tabWidth, 0, tabWidth, height);
                pressedGraphics.DrawImage(tabBorder, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            tabBorder.Dispose();

            // Icons are drawn identically on both canvases; only the borders differ.
            for (int t = 0; t < count; t++)
            {
                Bitmap tabImage = tabImages[t];
                // Vertical centring in the 20 rows below the line, rounded down: a 16-pixel-tall
                // icon gives (21 - 16 - 1) / 2 = 2.
                int tabY = (height - tabImage.Height - 1) / 2;
                // Horizontal centring rounded up, plus one pixel: for tab 2 and a 16-pixel-wide
                // icon, 54 + ceil(11 / 2) + 1 = 61.
                int tabX = (int)(t * tabWidth + Math.Ceiling((float)(tabWidth - tabImage.Width) / 2) + 1);
                tabGraphics.DrawImage(tabImage, new Rectangle(tabX, tabY, tabImage.Width, tabImage.Height), 0, 0, tabImage.Width, tabImage.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
                pressedGraphics.DrawImage(tabImage, new Rectangle(tabX, tabY, tabImage.Width, tabImage.Height), 0, 0, tabImage.Width, tabImage.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
            }
            tabGraphics.Dispose();
            pressedGraphics.Dispose();
        }

        /// <summary>
        /// Produces a 37 by 77 column of four left-aligned text tabs stacked 19 pixels apart, with
        /// the separator in column 36.
        /// </summary>
        public static void DrawMiniTabs(out Bitmap tabs, out Bitmap tabsPressed)
        {
            int count = 4;
            // The labels are indexed by count, so this array needs at least count entries.
            string[] tabNames = new string[] { "Units", "Math1", "Math2", "Mini" };

            int width = 37;
            int height = 77;
            int tabHeight = 19;
            tabs = new Bitmap(width, height);
            Graphics tabGraphics = Graphics.FromImage(tabs);
            tabsPressed = new Bitmap(width, height);
            Graphics pressedGraphics = Graphics.FromImage(tabsPressed);
            // The tile spans the full bitmap width, so four 19-pixel tiles cover rows 0 to 75 and
            // row 76 stays white.
            Bitmap tabBorder = DrawSingleTab(width, tabHeight, TabAlignment.Left, App.Brushes.MiniPadBackground, false);

            //Background and spaces
            tabGraphics.FillRectangle(App.Brushes.White, 0, 0, width, height);
            Rectangle sourceRectangle = new Rectangle(0, 0, width, tabHeight);
            for (int t = 0; t < count; t++)
            {
                Rectangle destRectangle = new Rectangle(0, t * tabHeight, width, tabHeight);
                tabGraphics.DrawImage(tabBorder, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            // Drawn after the tiles, so the separator runs over the right edge of every unpressed
            // tab from row 0 to 75.
            tabGraphics.FillRectangle(App.Brushes.Black, width - 1, 0, 1, height - 1);
            tabBorder.Dispose();

            tabBorder = DrawSingleTab(width, tabHeight, TabAlignment.Left, App.Brushes.MiniPadBackground, true);

            //Background and spaces
            pressedGraphics.FillRectangle(App.Brushes.White, 0, 0, width, height);
            // Drawn before the tiles here, because a pressed left tab fills its right column with
            // MiniPadBackground over most of its height and so breaks through the separator.
            pressedGraphics.FillRectangle(App.Brushes.Black, width - 1, 0, 1, height - 1);
            // Only the top 18 rows of the pressed tile are copied, so row 18 of each slot keeps
            // the white background and the black separator pixel.
            sourceRectangle = new Rectangle(0, 0, width, tabHeight - 1);
            for (int t = 0; t < count; t++)
            {
                Rectangle destRectangle = new Rectangle(0, t * tabHeight, width, tabHeight - 1);
                pressedGraphics.DrawImage(tabBorder, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            tabBorder.Dispose();

            for (int t = 0; t < count; t++)
            {
                // Each label is measured on the unpressed canvas, and the resulting position is
                // reused for both canvases.
                SizeF stringSize = tabGraphics.MeasureString(tabNames[t], App.Fonts.Bold7);
                // Vertical centring in the slot, rounded up: a 12-pixel-high label in slot 1 gives
                // 19 + ceil(3.5) = 23.
                int tabY = (int)(t * tabHeight + Math.Ceiling((tabHeight - stringSize.Height) / 2));
                // Horizontal centring truncated, plus one: a 24-pixel-wide label gives (int)6.5 +
                // 1 = 7.
                int tabX = (int)((width - stringSize.Width) / 2) + 1;
                Brush brush = App.Brushes.Black;
                tabGraphics.DrawString(tabNames[t], App.Fonts.Bold7, brush, tabX, tabY);
                pressedGraphics.DrawString(tabNames[t], App.Fonts.Bold7, brush, tabX, tabY);
            }
            tabGraphics.Dispose();
            pressedGraphics.Dispose();
        }

        /// <summary>
        /// Produces a 240 by 16 row of top-aligned text tabs whose count, width and labels come
        /// from tabType. Tabs start at x = 0, and any width they leave over stays white above the
        /// bottom line.
        /// </summary>
        public static void DrawTopTabs(out Bitmap tabs, out Bitmap tabsPressed,TabTypes tabType)
        {
            // These defaults of two 60-pixel tabs are what Statistics uses, since its case sets
            // only the labels.
            int count = 2;
            int width = 60;
            int stripWidth = 240;
            int tabHeight = 16;

            string[] tabNames = null;
            // A TabTypes value with no case leaves tabNames null, and the label loop then throws a
            // NullReferenceException when it indexes it.
            switch (tabType)
            {
                case TabTypes.Timers:
                    width = 66;
                    tabNames = new string[] { "Stopwatch", "Countdown" };
                    break;
                case TabTypes.Statistics:
                    tabNames = new string[] { "Data", "Results" };
                    break;
                case TabTypes.References:
                    count = 3;
                    width = 57;
                    tabNames = new string[] { "Elements", "Constants", "Recent" };
                    break;
                // Estimator tabs are 2 by 120 and fill the 240-pixel strip exactly, while Timers
                // use 132 pixels and References 171.
                case TabTypes.EstimatorLength:
                    count = 2;
                    width = 120;
                    tabNames = new string[] { "Length Measurements", "Totals / Calculations" };
                    break;
                case TabTypes.EstimatorArea:
                    count = 2;
                    width = 120;
                    tabNames = new string[] { "Area Measurements", "Totals / Calculations" };
                    break;
                case TabTypes.EstimatorVolume:
                    count = 2;
                    width = 120;
                    tabNames = new string[] { "Volume Measurements", "Totals / Calculations" };
                    break;
            }

            tabs = new Bitmap(stripWidth, tabHeight);
            Graphics tabGraphics = Graphics.FromImage(tabs);
            tabsPressed = new Bitmap(stripWidth, tabHeight);
            Graphics pressedGraphics = Graphics.FromImage(tabsPressed);
            Bitmap tabBorder = DrawSingleTab(width, tabHeight, TabAlignment.Top, App.Brushes.White, false);

            //Background and spaces
            tabGraphics.FillRectangle(App.Brushes.White, 0, 0, stripWidth, tabHeight);
            // The unpressed copy leaves out the tile's bottom row, which the black line along row
            // 15 then covers.
            Rectangle sourceRectangle = new Rectangle(0, 0, width, tabHeight - 1);
            for (int t = 0; t < count; t++)
            {
                Rectangle destRectangle = new Rectangle(t * width, 0, width, tabHeight - 1);
                tabGraphics.DrawImage(tabBorder, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            tabGraphics.FillRectangle(App.Brushes.Black, 0, tabHeight - 1, stripWidth, 1);
            tabBorder.Dispose();

            tabBorder = DrawSingleTab(width, tabHeight, TabAlignment.Top, App.Brushes.White, true);

            //Background and spaces
            pressedGraphics.FillRectangle(App.Brushes.White, 0, 0, stripWidth, tabHeight);
            // The pressed tiles are copied at full height over this line, and the pressed top
            // tab's bottom row is white except at its outer columns, so the selected tab opens
            // onto what lies below.
            pressedGraphics.FillRectangle(App.Brushes.Black, 0, tabHeight - 1, stripWidth, 1);
            sourceRectangle = new Rectangle(0, 0, width, tabHeight);
            for (int t = 0; t < count; t++)
            {
                Rectangle destRectangle = new Rectangle(t * width, 0, width, tabHeight);
                pressedGraphics.DrawImage(tabBorder, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            tabBorder.Dispose();

            for (int t = 0; t < count; t++)
            {
                SizeF stringSize = tabGraphics.MeasureString(tabNames[t], App.Fonts.Bold7);
                // Two pixels below true centring, truncated: a 12-pixel-high label gives (int)(2 +
                // 2) = 4.
                int tabY = (int)(2 + (tabHeight - stringSize.Height) / 2);
                // Horizontal centring rounded up, plus one: a 31-pixel-wide label in a 60-pixel
                // tab at t = 1 gives 60 + ceil(14.5) + 1 = 76.
                int tabX = (int)(t * width + Math.Ceiling((width - stringSize.Width) / 2) + 1);
                Brush brush = App.Brushes.Black;
                tabGraphics.DrawString(tabNames[t], App.Fonts.Bold7, brush, tabX, tabY);
                pressedGraphics.DrawString(tabNames[t], App.Fonts.Bold7, brush, tabX, tabY);
            }
            tabGraphics.Dispose();
            pressedGraphics.Dispose();
        }

        /// <summary>
        /// Returns a new tab bitmap of the given size, which the caller must dispose. For Bottom
        /// and Top the alignment names the rounded edge, for Left the rounded corners; any other
        /// alignment returns only the solid fill.
        /// </summary>
        public static Bitmap DrawSingleTab(int width, int height, TabAlignment tabAlignment, Brush pressedBackgroundBrush, bool pressed)
        {
            Bitmap tab = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(tab);
            // A pressed tab starts from solid black, which remains as the one-pixel frame wherever
            // the fills below leave it uncovered.
            if (pressed)
            {
                graphics.FillRectangle(App.Brushes.Black, 0, 0, width, height);
                switch (tabAlignment)
                {
                    case TabAlignment.Bottom:
                        // The white fills leave black only at column 1, column width - 1 and the
                        // bottom row. A two-row TabHighlightPressed band runs along the bottom
                        // inside that frame, at rows 18 and 19 for height 21.
                        graphics.FillRectangle(App.Brushes.White, 0, 1, 1, height - 1);
                        graphics.FillRectangle(App.Brushes.White, 2, 0, width - 3, height - 1);
                        graphics.FillRectangle(App.Brushes.TabHighlightPressed, 2, height - 3, width - 3, 2);
                        // These pixels round the two bottom corners: white outside, Grey1 as a
                        // soft step and black on the diagonal. Three highlight pixels per side
                        // turn the band a little way up each edge.
                        tab.SetPixel(1, height - 1, Color.White);
                        tab.SetPixel(width-1, height - 1, Color.White);
                        tab.SetPixel(1, height - 2, App.Colors.Grey1);
                        tab.SetPixel(2, height - 1, App.Colors.Grey1);
                        tab.SetPixel(width-1, height - 2, App.Colors.Grey1);
                        tab.SetPixel(width-2, height - 1, App.Colors.Grey1);
                        tab.SetPixel(2, height - 2, Color.Black);
                        tab.SetPixel(width-2, height - 2, Color.Black);
                        tab.SetPixel(2, height - 4, App.Colors.TabHighlightPressed);
                        tab.SetPixel(2, height - 5, App.Colors.TabHighlightPressed);
                        tab.SetPixel(3, height - 4, App.Colors.TabHighlightPressed);
                        tab.SetPixel(width-2, height - 4, App.Colors.TabHighlightPressed);
                        tab.SetPixel(width-2, height - 5, App.Colors.TabHighlightPressed);
                        tab.SetPixel(width-3, height - 4, App.Colors.TabHighlightPressed);
                        break;
                    case TabAlignment.Left:
                        // The bottom row turns white, the body from x = 3 to the right edge is
                        // MiniPadBackground, and a two-column highlight runs at x = 1 and 2 along
                        // the closed left side.
                        graphics.FillRectangle(App.Brushes.White, 0, height - 1, width - 1, 1);
                        graphics.FillRectangle(App.Brushes.MiniPadBackground, 3, 1, width - 3, height - 3);
                        graphics.FillRectangle(App.Brushes.TabHighlightPressed, 1, 1, 2, height - 3);
                        // This is the same corner pattern mirrored onto the top-left and
                        // bottom-left corners; the lower corner sits at height - 2 because the
                        // last row is white.
                        tab.SetPixel(0, 0, Color.White);
                        tab.SetPixel(0, height - 2, Color.White);
                        tab.SetPixel(0, 1, App.Colors.Grey1);
                        tab.SetPixel(1, 0, App.Colors.Grey1);
                        tab.SetPixel(0, height - 3, App.Colors.Grey1);
                        tab.SetPixel(1, height - 2, App.Colors.Grey1);
                        tab.SetPixel(1, 1, Color.Black);
                        tab.SetPixel(1, height - 3, Color.Black);
                        tab.SetPixel(3, 1, App.Colors.TabHighlightPressed);
                        tab.SetPixel(4, 1, App.Colors.TabHighlightPressed);
                        tab.SetPixel(3, 2, App.Colors.TabHighlightPressed);
                        tab.SetPixel(3, height - 3, App.Colors.TabHighlightPressed);
                        tab.SetPixel(4, height - 3, App.Colors.TabHighlightPressed);
                        tab.SetPixel(3, height - 4, App.Colors.TabHighlightPressed);
                        break;
                    case TabAlignment.Top:
                        // This mirrors Bottom: the frame and highlight lie along the top, and the
                        // white body reaches the last row so the bottom stays open.
                        graphics.FillRectangle(App.Brushes.White, 0, 0, 1, height - 1);
                        graphics.FillRectangle(App.Brushes.White, 2, 1, width - 3, height - 1);
                        graphics.FillRectangle(App.Brushes.TabHighlightPressed, 2, 1, width - 3, 2);
                        // These pixels round the top-left and top-right corners in the same
                        // pattern as Bottom.
                        tab.SetPixel(1, 0, Color.White);
                        tab.SetPixel(width-1, 0, Color.White);
                        tab.SetPixel(1, 1, App.Colors.Grey1);
                        tab.SetPixel(2, 0, App.Colors.Grey1);
                        tab.SetPixel(width-1, 1, App.Colors.Grey1);
                        tab.SetPixel(width-2, 0, App.Colors.Grey1);
                        tab.SetPixel(2, 1, Color.Black);
                        tab.SetPixel(width-2, 1, Color.Black);
                        tab.SetPixel(2, 3, App.Colors.TabHighlightPressed);
                        tab.SetPixel(2, 4, App.Colors.TabHighlightPressed);
                        tab.SetPixel(3, 3, App.Colors.TabHighlightPressed);
                        tab.SetPixel(width-2, 3, App.Colors.TabHighlightPressed);
                        tab.SetPixel(width-2, 4, App.Colors.TabHighlightPressed);
                        tab.SetPixel(width-3, 3, App.Colors.TabHighlightPressed);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // An unpressed tab starts white; column 0 stays white, so tiles placed side by
                // side are parted by a one-pixel gap.
                graphics.FillRectangle(App.Brushes.White, 0, 0, width, height);
                switch (tabAlignment)
                {
                    case TabAlignment.Bottom:
                        // The outline rectangle shows at columns 1 and width - 1 and at row height
                        // - 2, while the body covers its top row, so the top is left open.
                        graphics.FillRectangle(App.Brushes.TabOutline, 1, 1, width - 1, height - 2);
                        graphics.FillRectangle(App.Brushes.TabBackground, 2, 1, width - 3, height - 3);
                        // White 2x2 squares clip the two bottom corners, and one outline pixel at
                        // each restores a diagonal step; for height 21 the squares cover rows 18
                        // and 19.
                        graphics.FillRectangle(App.Brushes.White, 1, height - 3, 2, 2);
                        graphics.FillRectangle(App.Brushes.White, width - 2, height - 3, 2, 2);
                        tab.SetPixel(2, height - 3, App.Brushes.TabOutline.Color);
                        tab.SetPixel(width - 2, height - 3, App.Brushes.TabOutline.Color);
                        break;
                    case TabAlignment.Left:
                        // The outline shows on all four sides here, and the last row stays white.
                        graphics.FillRectangle(App.Brushes.TabOutline, 1, 0, width - 1, height - 1);
                        graphics.FillRectangle(App.Brushes.TabBackground, 2, 1, width - 3, height - 3);
                        // Only the two left corners are clipped, at rows 0–1 and at rows height -
                        // 3 to height - 2.
                        graphics.FillRectangle(App.Brushes.White, 1, 0, 2, 2);
                        graphics.FillRectangle(App.Brushes.White, 1, height - 3, 2, 2);
                        tab.SetPixel(2, 1, App.Brushes.TabOutline.Color);
                        tab.SetPixel(2, height - 3, App.Brushes.TabOutline.Color);
                        break;
                    case TabAlignment.Top:
                        // The outline shows at row 1 and at both side columns, while the body
                        // reaches row height - 2, so the bottom is left open above a white last
                        // row.
                        graphics.FillRectangle(App.Brushes.TabOutline, 1, 1, width - 1, height - 2);
                        graphics.FillRectangle(App.Brushes.TabBackground, 2, 2, width - 3, height - 3);
                        // Only the two top corners are clipped, and each gets one outline pixel
                        // back.
                        graphics.FillRectangle(App.Brushes.White, 1, 1, 2, 2);
                        graphics.FillRectangle(App.Brushes.White, width - 2, 1, 2, 2);
                        tab.SetPixel(2, 2, App.Brushes.TabOutline.Color);
                        tab.SetPixel(width - 2, 2, App.Brushes.TabOutline.Color);
                        break;
                    default:
                        break;
                }
            }
            // Only the Graphics is disposed; the bitmap passes to the caller.
            graphics.Dispose();
            return tab;
            
        }

    }
}
