using System;
using System.Drawing;
using FenveVo;
using FenveVo.Enums;
using Xunit;

/// <summary>The drawing of list buttons and text, seen in the pixels and heights the program's drawing code gives.</summary>
public class DrawingTests
{
	[Fact]
	public void ListButtons()
	{
		TestApp.Start();
		TestApp.Run(() => {
			// a list turned into a financial list draws its buttons in the financial colours
			DrawListButtons kp = new DrawListButtons(2, 1.0d, ListButtonType.Member, true);
			kp.ChangeButtonType(ListButtonType.Financial);
			kp.DrawButton("", false, 0);
			kp.DrawButton("", true, 1);
			// Compared as ARGB integers, so only the colour value counts.
			Assert.Equal(Color.FromArgb(198, 179, 104).ToArgb(), kp.KeypadBitmap.GetPixel(10, 8).ToArgb());
			Assert.Equal(Color.FromArgb(218, 209, 173).ToArgb(), kp.KeypadBitmap.GetPixel(10, 26).ToArgb());
			kp.Dispose();
		});
	}

	[Fact]
	public void WrappedText()
	{
		TestApp.Start();
		TestApp.Run(() => {
			// no text to wrap: nothing drawn, no height
			Bitmap b = new Bitmap(100, 40);
			Graphics g = Graphics.FromImage(b);
			Assert.Equal(0f, DrawText.DrawString(g, "", App.Fonts.Regular9, App.Brushes.Black, new Rectangle(0, 0, 100, 40),
				FenveVo.Enums.ContentAlignment.TopLeft, true, false));
			// The Graphics is released before the Bitmap it draws on.
			g.Dispose();
			b.Dispose();
		});
	}
}
