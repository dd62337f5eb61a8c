/*
 * Draws a DimensionalValue as text on a GDI+ Graphics surface, or turns it into a plain string,
 * choosing a layout from the value's unit and edit state. The text from dv.ToString() is split on
 * App.NumberDecimalSeparator into fields: whole, numerator and denominator, or feet, inches,
 * numerator and denominator. RenderDimensionalValue either flattens those fields into one string
 * through ConvertDecimalDelimitedToNumberFraction, or draws them piece by piece as a raised power,
 * a stacked fraction, or feet, inches and a fraction. RenderUnits adds the unit label, and
 * RenderActivePart paints one delimited segment red while it is being edited. CleanupDisplayText
 * applies the same string rules with no drawing, so the two must be kept in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo
{
	/// <summary>
	/// custom rendering for units
	/// </summary>
	public class DrawValue
	{
		/// <summary>
		/// Every member is static, so an instance holds no state.
		/// </summary>
		public DrawValue()
		{
		}

		/// <summary>
		/// Draws the unit label with its left edge at left and top. leftJustified does not change
		/// the drawing; the caller has already worked out the position.
		/// </summary>
		public static void RenderUnits(string units, Rectangle displayRect, Graphics graphics, bool leftJustified, float left, float top, Font displayFont, SolidBrush brush)
		{
			if(leftJustified)
			{
				// A caret after the first character marks raised text such as "m^2^", which plain
				// DrawString cannot show, so DrawText lays it out inside a rectangle that begins
				// at the requested offset.
				if(units.IndexOf("^") > 0)
				{
					Rectangle uRect = new Rectangle((int)(left + displayRect.Left), displayRect.Top, (int)(displayRect.Width - left), displayRect.Height);
					DrawText.DrawString(graphics, units, displayFont, brush, uRect, 
						FenveVo.Enums.ContentAlignment.TopLeft, false, false);
				} else
				{
					// "DEC" is a unit that has no visible label.
					if(units != "DEC")
						graphics.DrawString(units, displayFont, brush, left, top);
				}
			} else
			{
				if(units.IndexOf("^") > 0)
				{
					Rectangle uRect = new Rectangle((int)(left + displayRect.Left), displayRect.Top, (int)(displayRect.Width - left), displayRect.Height);
					DrawText.DrawString(graphics, units, displayFont, brush, uRect, 
						FenveVo.Enums.ContentAlignment.TopLeft, false, false);
				} else
				{
					if(units != "DEC")
						graphics.DrawString(units, displayFont, brush, left, top);
				}
			}
		}

		/// <summary>
		/// Split the text on every character of the decimal separator, then build the flattened
		/// fraction from the parts.
		/// </summary>
		public static string ConvertDecimalDelimitedToNumberFraction(string renderString, ref int fractionDenominator)
		{
			string[] parts = renderString.Split(App.NumberDecimalSeparator.ToCharArray());

			return ConvertDecimalDelimitedToNumberFraction(parts, ref fractionDenominator);
		}

		/// <summary>
		/// With three parts the fields are whole, numerator and denominator; with more, parts[0] is
		/// feet and the rest move one place right. Examples with "-" as the sign: {"5","3","8"}
		/// gives "5-3/8"; {"0","3","0"} with fractionDenominator 16 gives "3/16"; {"-0","3","8"}
		/// gives "-3/8"; {"2","5","0","0"} gives "2' 5". fractionDenominator is passed by ref but
		/// is only read. Fewer than three parts throws.
		/// </summary>
		public static string ConvertDecimalDelimitedToNumberFraction(string[] parts, ref int fractionDenominator)
		{
			string decresult = "";
            int inchIndex = 0;
			if(parts.Length > 3)
            {
                inchIndex = 1;
            }

            string wholeLbl = parts[inchIndex];
            string numerator = parts[inchIndex+1];
            string denominator = parts[inchIndex+2];

            // With a feet field and zero inches kept by the setting, an inch value of "0" stays in
            // the text, so 2 ft 0 in gives "2' 0" and not "2'".
            bool fracInches = (parts.Length > 3 && !App.Settings.RemoveZeroInches);

            if ((wholeLbl != "0" && wholeLbl != App.NegativeSign + "0") || fracInches) // if the whole number is zero, we don't want to display it
                decresult = wholeLbl;

            if (numerator != "0") 
            {
                if (decresult != "") decresult += "-";

                decresult = decresult + numerator + "/";

                // A zero denominator is filled from the caller's current fraction denominator, so
                // the fraction never shows as "n/0".
                if (denominator != "0") decresult += denominator;
                else decresult += fractionDenominator.ToString().Trim();
            }
            // negative zero needs to be fixed
            if(wholeLbl == App.NegativeSign + "0") 
            {
                decresult = "-" + decresult;
            }

			// The feet field comes last so it ends up in front of the inches. A negative-zero foot
			// count only contributes its sign.
			if (parts.Length > 3)
			{
				if (parts[0] == App.NegativeSign + "0")
				{
					decresult = App.NegativeSign + decresult;
				} else
				{
					if (decresult.Length > 0) 
						decresult = " " + decresult;

					// place feet before the inches if not zero
					if (parts[0] != "0") decresult = parts[0] + "'" + decresult;
				}
			}

			// Every field being zero would leave an empty string, so callers always get at least
			// "0". ConvertDecimalDelimitedToFeetInchFraction depends on this when it reads the
			// last character.
			if(decresult == "")
				decresult = "0";

			return decresult;
		}

		/// <summary>
		/// Example: parts {"2","5","0","0"} flatten to "2' 5" and become "2' 5\"".
		/// {"3","0","0","0"}, with zero inches removed, flatten to "3'" and stay "3'", because the
		/// feet mark already ends the text.
		/// </summary>
		public static string ConvertDecimalDelimitedToFeetInchFraction(string[] parts, ref int fractionDenominator)
		{
			string result = DrawValue.ConvertDecimalDelimitedToNumberFraction(parts, ref fractionDenominator);

			result = result.Trim();

			// add inch mark unless the value ends with feet
			if(result.Substring(result.Length-1,1) != "'") result += "\"";

			return result;
		}

		/// <summary>
		/// The overloads without wordWrap pass false, and the ones without labelText pass an empty
		/// label.
		/// </summary>
		public static void RenderDimensionalValue(DimensionalValue dv, Rectangle displayRect, Graphics graphics, 
			bool drawUnits, bool leftJustified, bool fractionDisplay, Font displayFont, SolidBrush brush)
		{
			RenderDimensionalValue ("", dv, displayRect, graphics, drawUnits, leftJustified, fractionDisplay, displayFont, brush, false);
		}
		public static void RenderDimensionalValue(string labelText, DimensionalValue dv, Rectangle displayRect, Graphics graphics, 
			bool drawUnits, bool leftJustified, bool fractionDisplay, Font displayFont, SolidBrush brush)
		{
			RenderDimensionalValue (labelText, dv, displayRect, graphics, drawUnits, leftJustified, fractionDisplay, displayFont, brush, false);
		}

        public static float RenderDimensionalValue(DimensionalValue dv, Rectangle displayRect, Graphics graphics,
            bool drawUnits, bool leftJustified, bool fractionDisplay, Font displayFont, SolidBrush brush, bool wordWrap)
        {
            return RenderDimensionalValue("", dv, displayRect, graphics, drawUnits, leftJustified, fractionDisplay, displayFont, brush, wordWrap);
        }

		/// <summary>
		/// Works out a render mode from the unit and edit state, rewrites the text if needed, then
		/// draws it. With leftJustified each piece goes left to right from displayRect.Left;
		/// otherwise the pieces go right to left from displayRect.Right, so the unit or inch mark
		/// is drawn first and the whole number last.
		/// </summary>
		public static float RenderDimensionalValue(string labelText, DimensionalValue dv, Rectangle displayRect, Graphics graphics, 
			bool drawUnits, bool leftJustified, bool fractionDisplay, Font displayFont, SolidBrush brush, bool wordWrap)
		{
            int renderMode = 0; // 0 = standard, 1 = raised power, 2 = numerator over denominator, 3 = inches, 4 = feet and inches
			float returnHeight = 0;

			try
			{
				// The label is put in front of the value before splitting, so parts[0] also holds
				// the label text.
				string renderString = labelText + dv.ToString();
				string units = "", lunits = "";

				if (dv.UnitDefinition != null)
				{
					// units is the display form and may contain caret markup; lunits is the
					// lower-case base symbol, used only to choose the layout.
					units = dv.UnitSymbol; // get string version for display, which may be different
					lunits = dv.UnitDefinition.Symbol.ToLower();  // get the base symbol
				}
				else if(dv.SIValue == 0)
					renderString = "";

				// The unit with its carets removed is used only to measure the width that the unit
				// label will take.
				string unitsOut = units.Replace("^","");
				string[] parts = renderString.Split(App.NumberDecimalSeparator.ToCharArray());
				string times = "×10";

				// determine if value should be coloured for edit state
				bool useEditColor = dv.Editable;
				Font smallFont = DrawText.GetSmallFont(displayFont);
				// An editable value is drawn in blue. foreColor is read later, after this swap, so
				// the red edit highlight returns to blue and not to the caller's brush.
				if (useEditColor)
					brush = App.Brushes.Blue;

				bool highlightEditPosition = false;

				// number bases are shown as they are
				bool numberBase = (lunits == "bin" || lunits == "oct" || lunits == "hex");

				if (!numberBase && dv.UnitDefinition != null)
				{
					if (dv.DisplayAsDecimal)
					{
						// Decimal display uses "X" for the power of ten. For example "2.5X3"
						// becomes "2.5×10^3^", which the default mode sends to DrawText. While
						// editing, the text is instead split on 'X' into mantissa and exponent for
						// mode 1.
						if (renderString.IndexOf("X") > 0 )
						{
							// raised powers {20×22}
							if (useEditColor)
							{
								renderMode = 1; // case where power is shown small
								parts = renderString.Split('X');
							} else
							{
								renderString = renderString.Replace("X","X^") + "^";
								renderString = renderString.Replace("X", times);
							}
						}
					} else
					{
						// show as units of measure
						highlightEditPosition = useEditColor;
						switch(lunits)
						{
							case "deg":
								break;
							case "hr": case "min": case "s" :
								if(App.Settings.DisplayMillisecondsOnTimeValues)
								{
									int msPos = renderString.LastIndexOf(App.NumberDecimalSeparator);
									if(msPos > 1)
									{
										renderString = renderString.Substring(0,msPos).Replace(App.NumberDecimalSeparator,":") + renderString.Substring(msPos);
									}
								} else
								{
									renderString = renderString.Replace(App.NumberDecimalSeparator,":");
								}
								break;
							case "in" :
								// Stacked layout is used only when fractions are shown and the
								// value has a nonzero inch or fraction field. When the text starts
								// with "0", separator, "0", separator (for example "0.0.16"), a
								// flat string is enough. Text shorter than four characters throws
								// here, and the outer catch ends drawing.
								if (!fractionDisplay || (!useEditColor && !dv.DisplayAsDecimal && renderString.Substring(0,4) == ("0" + App.NumberDecimalSeparator 
                                    + "0" + App.NumberDecimalSeparator)))
                                {
									renderString = ConvertDecimalDelimitedToFeetInchFraction(parts, ref dv.fractionDenominator);
								} else
								{
									renderMode = 3;
								}
								break;
							case "ft":
								// For feet the test begins at index 1, so it only matches when the
								// foot count is a single digit followed by zero inches and a zero
								// numerator.
								if (!fractionDisplay || (!useEditColor && !dv.DisplayAsDecimal && renderString.Substring(1,5) == App.NumberDecimalSeparator 
									+ "0" + App.NumberDecimalSeparator + "0" + App.NumberDecimalSeparator))
									renderString = ConvertDecimalDelimitedToFeetInchFraction(parts, ref dv.fractionDenominator);
								else
									renderMode = 4;
								break;
							default:
								if (!fractionDisplay || (!useEditColor && !dv.DisplayAsDecimal && renderString.Substring(0,4) == ("0" + App.NumberDecimalSeparator 
                                    + "0" + App.NumberDecimalSeparator)))
                                {
									renderString = ConvertDecimalDelimitedToNumberFraction(parts, ref dv.fractionDenominator);
								} else
								{
									renderMode = 2;
								}
								break;

						}
					}
				}

				// remove leading zeros from sub values measurements
				if(labelText.Length >0)
				{
					// When a label is present, drop a leading zero foot, zero whole or "0-" just
					// after it. For example "W: 0' 5\"" becomes "W: 5\"". Only the first zero
					// after the label is checked, so "W: 0.5" also loses its zero.
					if (renderString.IndexOf(labelText + "0'") >= 0)
					{
						renderString = renderString.Replace(labelText + "0'", labelText);
						if (renderString.IndexOf(labelText + " 0-") >= 0)
						{
							renderString = renderString.Replace(labelText + " 0-", labelText);
						}
					} else if (renderString.IndexOf(labelText + "0-") >= 0)
					{
						renderString = renderString.Replace(labelText + "0-", labelText);
					} else if (renderString.IndexOf(labelText + "0") >= 0)
					{
						renderString = renderString.Replace(labelText + "0", labelText);
					} else if (renderString.IndexOf(labelText + " 0-") >= 0)
					{
						renderString = renderString.Replace(labelText + " 0-", labelText);
					}
				}

				float extraspace = 3;
				SizeF measure = graphics.MeasureString("9",displayFont);
				float textHeight = measure.Height;

				// top is the vertical centring margin. In a 30-pixel rectangle with 14-pixel text
				// it is 8, and start = Bottom - 14 - 8 puts the baseline row 8 pixels below the
				// top.
				float top = (displayRect.Height - textHeight) / 2;
				bool showUnits = true;

				SolidBrush foreColor=brush; // used for focus

				// decimal display shows no units
				if(lunits == "dec")
				{
					showUnits = false;
				}

				// if units are in or ft, show units only when displayed as decimal
				if(lunits == "in" || lunits == "ft") 
					showUnits = dv.DisplayAsDecimal;

				// illustrating specific dimension type
				int editPos = dv.EditPosition;
				switch(renderMode)
				{
					// The exponent is drawn in the small font on the same top line as the
					// mantissa, just after "×10".
					case 1 : // overscript test
						if(leftJustified)
						{
							float left = displayRect.Left;

							//overscript
							measure = graphics.MeasureString (parts[0], displayFont);
							float start = displayRect.Bottom - measure.Height - top;
							graphics.DrawString(parts[0], displayFont, brush, left,start);
							left += measure.Width;

							measure = graphics.MeasureString (times, displayFont);
							graphics.DrawString(times, displayFont, brush, left,start);

							left += measure.Width;
							measure = graphics.MeasureString(parts[1], smallFont);
							graphics.DrawString(parts[1], smallFont, brush, left, start);

							if(drawUnits)
							{
								if(showUnits)
								{
									left += measure.Width + extraspace;
									DrawValue.RenderUnits(units, displayRect, graphics, leftJustified, left, start, displayFont, brush);
								}
							}
						} else
						{
							float right = displayRect.Right;

							measure = graphics.MeasureString(unitsOut, displayFont);
							float start = displayRect.Bottom - measure.Height - top;
							if(drawUnits)
							{
								// Right-justified layouts skip an empty unit here. Left-justified
								// ones do not check.
								if(showUnits && units.Length > 0)
								{
									right -= measure.Width;
									DrawValue.RenderUnits(units, displayRect, graphics, leftJustified, right, start, displayFont, brush);
									right -= extraspace;
								}
							}

							measure = graphics.MeasureString(parts[1], smallFont);
							right -= measure.Width;
							graphics.DrawString(parts[1], smallFont, brush, right, start);

							measure = graphics.MeasureString (times, displayFont);
							right -= measure.Width;
							graphics.DrawString(times, displayFont, brush, right,start);

							measure = graphics.MeasureString (parts[0], displayFont);
							right -= measure.Width;
							graphics.DrawString(parts[0], displayFont, brush, right,start);
							
						}
						break;

					case 2:
						// display numerator over denominator
					case 3:
						// inches, units shown as inch mark
						if(leftJustified)
						{
							// A negative numerator moves its sign onto the whole part.
							// {"0","-3","8"} becomes {"-0","3","8"}, so only "-" is drawn before a
							// positive fraction.
							if (parts[1].Substring(0,1) == App.NegativeSign)
							{
								parts[1] = Convert.ToString(Math.Abs(Convert.ToInt32(parts[1])));
								parts[0] = App.NegativeSign + "0";
							}
							float left = displayRect.Left;
							measure = graphics.MeasureString(parts[0], displayFont);
							float start = displayRect.Bottom - measure.Height - top;
							// While editing, the whole part is always drawn, even as "0", so it
							// stays visible and can be edited.
							if (useEditColor)
							{
								graphics.DrawString(parts[0], displayFont, brush, left, start);
								left += measure.Width;
							} else if (parts[0] == App.NegativeSign + "0")
							{
								graphics.DrawString(App.NegativeSign, displayFont, brush, left, start);
								left += measure.Width;
							} else if (parts[0] != "0")
							{
								graphics.DrawString(parts[0], displayFont, brush, left, start);
								left += measure.Width;
							}

							if (parts[1] != "0" || useEditColor)
							{
								// show interval
								if (parts[2] == "0")
								{
									// if the denominator is 0, activate it with the current fractionDenominator
									parts[2] = dv.fractionDenominator.ToString();
								}
								// The bar is as wide as the wider of numerator and denominator
								// plus 2, and each is centred over it. With widths 10 and 14 the
								// bar is 16, the numerator starts at left+3 and the denominator at
								// left+1.
								measure = graphics.MeasureString(parts[1], smallFont);
								float m1 = measure.Width;
								measure = graphics.MeasureString(parts[2], smallFont);
								float m2 = measure.Width;
								float xx;
								if (m1 > m2)
									xx = m1 + 2;
								else
									xx = m2 + 2;

								float offset = left + (xx/2 - m1/2);
								graphics.DrawString(parts[1], smallFont, brush, offset, start - 2  );
								offset = left + (xx/2 - m2/2);
								graphics.DrawString(parts[2], smallFont, brush, offset, start + 2 );
								Pen pen=new Pen(Color.Black);
								// The fraction bar sits at the vertical middle of the rectangle,
								// between the raised numerator and the lowered denominator.
								int yy =  displayRect.Height / 2 + displayRect.Top ;
								graphics.DrawLine(pen, (int)left, yy, (int)(left + xx), yy);
								pen.Dispose();
								left += xx;
							}

							// Mode 2 ends with the unit label and mode 3 with an inch mark. In
							// mode 2 with drawUnits off, nothing follows the fraction.
							if (drawUnits && renderMode == 2)
							{
								if(showUnits)
								{
									left += extraspace;
									DrawValue.RenderUnits(units, displayRect, graphics, leftJustified, left, start, displayFont, brush);
								}
							} else
							{
								if(renderMode == 3)
								{
									graphics.DrawString("\"", displayFont, brush, left, start);
								}
							}
						} else
						{
							float right = displayRect.Right;
							measure = graphics.MeasureString(unitsOut, displayFont);
							float start =  displayRect.Bottom - measure.Height - top;
							if (drawUnits && renderMode == 2)
							{
								if(showUnits)
								{
									right -= measure.Width;
									DrawValue.RenderUnits(units, displayRect, graphics, leftJustified, right, start, displayFont, brush);
									right -= extraspace;
								}
							} else
							{
								if(renderMode == 3)
								{
									measure = graphics.MeasureString("\"", displayFont);
									right -= measure.Width;
									graphics.DrawString("\"", displayFont, brush, right, start);
								}
							}

							if (parts[1] != "0" || useEditColor)
							{
								// show interval
								if (parts[2] == "0")
								{
									parts[2] = dv.fractionDenominator.ToString();
								}

								if (parts[1].Substring(0,1) == App.NegativeSign)
								{
									parts[1] = Convert.ToString(Math.Abs(Convert.ToInt32(parts[1])));
									parts[0] = App.NegativeSign + "0";
								}
								measure = graphics.MeasureString(parts[1], smallFont);
								float m1 = measure.Width;
								measure = graphics.MeasureString(parts[2], smallFont);
								float m2 = measure.Width;
								float xx;
								if (m1 > m2)
									xx = m1;
								else
									xx = m2;

                                // Edit positions here are 0 for the whole part, 1 for the
                                // numerator and 2 for the denominator. The brush is switched to
                                // red only around the draw for the active field.
                                float offset = right - xx + (xx / 2 - m1 / 2);
                                if (highlightEditPosition && editPos == 1)
 									brush = App.Brushes.Red;

								graphics.DrawString(parts[1], smallFont, brush, offset, start - 2  );

								if (highlightEditPosition && editPos == 1)
									brush = foreColor;

								offset = right - xx + (xx / 2 - m2 / 2);

								if (highlightEditPosition && editPos == 2)
									brush = App.Brushes.Red;

								// The denominator is aligned to the bottom of the rectangle.
								// measure still holds the denominator's small-font size from just
								// above.
								graphics.DrawString(parts[2], smallFont, brush, offset, displayRect.Bottom - (measure.Height - 2));

								if (highlightEditPosition && editPos == 2)
									brush = foreColor;

								right -= xx;
								Pen pen=new Pen(Color.Black);
								int yy =  displayRect.Height / 2 + displayRect.Top -1;
								graphics.DrawLine(pen, (int)right, yy, (int)(right + xx), yy);
								pen.Dispose();
							}

							if (highlightEditPosition && editPos == 0)
								brush = App.Brushes.Red;

							measure = graphics.MeasureString(parts[0], displayFont);
							right -= measure.Width;
							if (useEditColor)
								graphics.DrawString(parts[0], displayFont, brush, right, start);
							else
							{
								if (parts[0] == App.NegativeSign + "0")
								{
									graphics.DrawString(App.NegativeSign, displayFont, brush, right, start);
								} else
								{
									if (parts[0] != "0")
										graphics.DrawString(parts[0], displayFont, brush, right, start);
								}
							}
						}
						break;
					// parts are feet, inches, numerator and denominator. A negative inch or
					// numerator field is made positive and the feet become "-0", so a single sign
					// is drawn first.
					case 4 : // hybrid 1 0 1'"
						bool showInches = false;
						if(leftJustified)
						{
							if (parts[1].Substring(0,1) == App.NegativeSign)
							{
								parts[1] = Convert.ToString(Math.Abs(Convert.ToInt32(parts[1])));
								parts[0] = App.NegativeSign + "0";
							}
							if (parts[2].Substring(0,1) == App.NegativeSign)
							{
								parts[2] = Convert.ToString(Math.Abs(Convert.ToInt32(parts[2])));
								parts[0] = App.NegativeSign + "0";
							}
							float left = displayRect.Left;
							// The feet text is measured with its "' " suffix, and the layout moves
							// on by that width even when only the sign is drawn.
							measure = graphics.MeasureString(parts[0] + "' ", displayFont);

							float start = displayRect.Bottom - measure.Height - top;
							if (useEditColor)
							{
								graphics.DrawString(parts[0] + "' ", displayFont, brush, left, start);
								left += measure.Width;
							} else
							{
								if (parts[0] == App.NegativeSign + "0")
								{
									graphics.DrawString(App.NegativeSign, displayFont, brush, left, start);
									left += measure.Width;
								} else
								{
									if (parts[0] != "0")
									{
										graphics.DrawString(parts[0] + "' ", displayFont, brush, left, start);
										left += measure.Width;
									}
								}
							}

							// Zero inches are still drawn when editing or when the setting keeps
							// zero inches.
							if (parts[1] != "0" || useEditColor || !App.Settings.RemoveZeroInches)
							{
								// show inches
								showInches = true;
								measure = graphics.MeasureString(parts[1], displayFont);
								graphics.DrawString(parts[1], displayFont, brush, left, start);
								left += measure.Width;
							}

							// show numerator over denominator
							if (parts[2] != "0" || useEditColor)
							{
								showInches = true;
								if (parts[3] == "0")
								{
									// if the denominator is 0, activate it with the current fractionDenominator
									parts[3] = dv.fractionDenominator.ToString();
								}
								measure = graphics.MeasureString(parts[2], smallFont);
								float m1 = measure.Width;
								measure = graphics.MeasureString(parts[3], smallFont);
								float m2 = measure.Width;
								float xx;
								if (m1 > m2)
									xx = m1 + 2;
								else
									xx = m2 + 2;

								float offset = left + (xx/2 - m1/2);
								graphics.DrawString(parts[2], smallFont, brush, offset, start - 3  );
								offset = left + (xx/2 - m2/2);
								graphics.DrawString(parts[3], smallFont, brush, offset, start + 3 );
								Pen pen=new Pen(Color.Black);
								int yy =  displayRect.Height / 2 + displayRect.Top ;
								graphics.DrawLine(pen, (int)left, yy, (int)(left + xx), yy);
								pen.Dispose();
								left += xx;
							}

							if (showInches)
								graphics.DrawString("\"", displayFont, brush, left, start);
						} else
						{
							float right = displayRect.Right;
							measure = graphics.MeasureString(unitsOut, displayFont);
							float start =  displayRect.Bottom - measure.Height - top;

							if (parts[1] != "0" || parts[2] != "0" || useEditColor || !App.Settings.RemoveZeroInches)
							{
								showInches = true;
								measure = graphics.MeasureString("\"", displayFont);
								// The inch mark moves right back by 2 less than its width, so it
								// sits slightly into the margin.
								right -= measure.Width  - 2;
								graphics.DrawString("\"", displayFont, brush, right, start);
							}

							// show display part
							if (parts[2] != "0" || useEditColor)
							{
								// show interval
								if (parts[3] == "0")
								{
									parts[3] = dv.fractionDenominator.ToString();
								}

								if (parts[1].Substring(0,1) == App.NegativeSign)
								{
									parts[1] = Convert.ToString(Math.Abs(Convert.ToInt32(parts[1])));
									parts[0] = App.NegativeSign + "0";
								}
								if (parts[2].Substring(0,1) == App.NegativeSign)
								{
									parts[2] = Convert.ToString(Math.Abs(Convert.ToInt32(parts[2])));
									parts[0] = App.NegativeSign + "0";
								}
								measure = graphics.MeasureString(parts[2], smallFont);
								float m1 = measure.Width;
								measure = graphics.MeasureString(parts[3], smallFont);
								float m2 = measure.Width;
								float xx;
								if (m1 > m2)
									xx = m1 + 2;
								else
									xx = m2 + 2;

								float offset = right - xx + (xx/2 - m1/2);
								if (highlightEditPosition && editPos == 2)
									brush = App.Brushes.Red;

								graphics.DrawString(parts[2], smallFont, brush, offset, start - 2  );
								
								if (highlightEditPosition && editPos == 2)
									brush = foreColor;

								offset = right - xx + (xx/2 - m2/2);
								// Edit positions here are 0 for feet, 1 for inches, 2 for the
								// numerator and 3 for the denominator.
								if (highlightEditPosition && editPos == 3)
									brush = App.Brushes.Red;

								// In 16-key entry, the partly typed fraction text replaces the
								// denominator while it is being edited.
								if (App.Settings.Use16KeyEntryMode && dv.EditingFraction && (dv.FractionString.Length > 0))
								{
									parts[3] = dv.FractionString;
								}
								graphics.DrawString(parts[3], smallFont, brush, offset, displayRect.Bottom - (measure.Height - 2));

								if (highlightEditPosition && editPos == 3)
									brush = foreColor;

								right -= xx;
								Pen pen=new Pen(Color.Black);
								int yy =  displayRect.Height / 2 + displayRect.Top -1;
								graphics.DrawLine(pen, (int)right, yy, (int)(right + xx), yy);
								pen.Dispose();
							}

							if (showInches)
							{
								measure = graphics.MeasureString(parts[1], displayFont);
								right -= measure.Width;
							}
							if (highlightEditPosition && editPos == 1)
								brush = App.Brushes.Red;
							if (useEditColor || !App.Settings.RemoveZeroInches)
								graphics.DrawString(parts[1], displayFont, brush, right, start);
							else if (parts[1] != "0")
								graphics.DrawString(parts[1], displayFont, brush, right, start);

							if (highlightEditPosition && editPos == 1)
								brush = foreColor;

							if (highlightEditPosition && editPos == 0)
								brush = App.Brushes.Red;

							measure = graphics.MeasureString(parts[0] + "' ", displayFont);
							right -= measure.Width;
							if (useEditColor)
								graphics.DrawString(parts[0] + "' ", displayFont, brush, right, start);
							else
							{
								if (parts[0] == App.NegativeSign + "0")
								{
									graphics.DrawString(App.NegativeSign, displayFont, brush, right, start);
								} else
								{
									if (parts[0] != "0")
										graphics.DrawString(parts[0] + "' ", displayFont, brush, right, start);
								}
							}
						}
						break;
					default:
						// Caret markup, in the value or in the unit, needs DrawText, so the unit
						// is appended to the same string and aligned to the middle left or right
						// of the rectangle.
						if (units.IndexOf("^") > 0 || renderString.IndexOf("^") > 0)
						{
							if(drawUnits)
							{
								if(showUnits)
									renderString += " " + units;
							}
							if(leftJustified)
							{
								DrawText.DrawString(graphics, renderString, displayFont, brush, displayRect, 
									FenveVo.Enums.ContentAlignment.MiddleLeft, false, false);
							}
							else
							{
								DrawText.DrawString(graphics, renderString, displayFont, brush, displayRect, 
									FenveVo.Enums.ContentAlignment.MiddleRight, false, false);
							}
						} else
						{
							measure = graphics.MeasureString(renderString, displayFont);
							float measureWidth = measure.Width;
							float start =  displayRect.Bottom - measure.Height - top;
							if(leftJustified)
							{
								float left = displayRect.Left;
								graphics.DrawString(renderString, displayFont, brush, left, start);
								if(drawUnits)
								{
									if(showUnits)
									{
										left += measureWidth + extraspace;
										DrawValue.RenderUnits(units, displayRect, graphics, leftJustified, left, start, displayFont, brush);
									}
								}
							} else
							{
								float right = displayRect.Right;
								if(drawUnits)
								{
									if(showUnits && units.Length > 0)
									{
										measure = graphics.MeasureString(unitsOut, displayFont);
										// Leave room for the unit label and a gap of extraspace
										// plus 3 on its left. The label is then drawn at right +
										// measureWidth + 6.
										right -= measure.Width + extraspace + 3 ;
									}
								}
								right -= measureWidth;

								// While a time-style field is being edited, only its active
								// segment is drawn in red.
								if (!highlightEditPosition)
									graphics.DrawString(renderString, displayFont, brush, right, start);
								else
									RenderActivePart(graphics, editPos, renderString, displayFont, brush, right, start);

								if(drawUnits)
								{
									if(showUnits && units.Length > 0)
									{
										right += measureWidth + extraspace + 3;
										DrawValue.RenderUnits(units, displayRect, graphics, leftJustified, right, start, displayFont, brush);
									}
								}


							}
						}
						break;
				}
			}
			catch
			{}

			return returnHeight;
		}

		/// <summary>
		/// use sub delimieters to split out parts
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="activePart"></param>
		/// <param name="renderString"></param>
		/// <param name="displayFont"></param>
		/// <param name="brush"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		public static void RenderActivePart(Graphics graphics, int activePart, string renderString, Font displayFont, SolidBrush brush, float left, float top)
		{
			int startpos = 0;
			int startCheck = 0;

			int localActive = renderString.Length -1;
			int currentIndex = 0;


			do
			{
				startpos = renderString.IndexOf(":", startCheck);
				if(startpos < 0)
					startpos = renderString.IndexOf(App.NumberDecimalSeparator, startCheck);
				// A delimiter at index 0 is treated as not found, which also ends the loop.
				if(startpos > 0)
				{
					if(currentIndex < activePart)
					{
						startCheck = startpos + 1;
						currentIndex += 1;
					} else
					{
						localActive = startpos - 1;
						break;
					}
				}


			} while(startpos > 0);

			if(startCheck > 0)
			{
				string part = renderString.Substring(0, startCheck);

				SizeF measure = graphics.MeasureString(part , displayFont);
				graphics.DrawString(part, displayFont, brush, left, top);
				left += measure.Width;
			}

			// With no delimiter reached, startCheck is 0 and localActive is the last index, so the
			// whole string is active.
			string activeString = renderString.Substring(startCheck, localActive - startCheck + 1);
			SizeF measure2 = graphics.MeasureString(activeString, displayFont);
			graphics.DrawString(activeString, displayFont, App.Brushes.Red, left, top);
			left += measure2.Width;

			if(localActive < renderString.Length-1)
			{
				string tailString = renderString.Substring(localActive + 1);
				measure2 = graphics.MeasureString(tailString, displayFont);
				graphics.DrawString(tailString, displayFont, brush, left, top);
			}
		}


		/// <summary>
		/// prunes zero inch values along with superscripts
		/// </summary>
		/// <param name="dv"></param>
		/// <returns></returns>
		public static string CleanupDisplayText (DimensionalValue dv)
		{
			string cleanedUp = "";

			if (dv != null)
			{
				string renderString = dv.ToString ();
				string units = "", lunits = "";

				if (dv.UnitDefinition != null) 
				{
					units = dv.UnitSymbol; // get string version for display, which may be different
					lunits = dv.UnitDefinition.Symbol.ToLower (); // get the base symbol
				} 
				else if (dv.SIValue == 0)
					renderString = "";

				string[] parts = renderString.Split (App.NumberDecimalSeparator.ToCharArray ());
				string times = "×10";

				// number bases are shown as they are
				bool numberBase = (lunits == "bin" || lunits == "oct" || lunits == "hex");

				// Unlike the renderer, this never uses stacked layouts: every non-decimal measure
				// is flattened, whatever the fraction display setting.
				if (!numberBase && dv.UnitDefinition != null)
				{
					if (dv.DisplayAsDecimal)
					{
						if (renderString.IndexOf ("X") > 0)
						{
							renderString = renderString.Replace ("X", "X^") + "^";
							renderString = renderString.Replace ("X", times);
						}
					} else
					{
						switch (lunits) 
						{
							case "deg":
								break;
							case "hr":
							case "min":
							case "s":
								if (App.Settings.DisplayMillisecondsOnTimeValues) 
								{
									int msPos = renderString.LastIndexOf (App.NumberDecimalSeparator);
									if (msPos > 1) 
									{
										renderString = renderString.Substring (
											0, msPos).Replace (App.NumberDecimalSeparator, ":") + renderString.Substring (msPos);
									}
								} else 
								{
									renderString = renderString.Replace (App.NumberDecimalSeparator, ":");
								}
								break;

							case "in":
							case "ft":
								renderString = DrawValue.ConvertDecimalDelimitedToFeetInchFraction (parts, ref dv.fractionDenominator);
								// The flattened feet and inch text already ends in ' or ", so the
								// unit symbol is dropped.
								units = "";
								break;

							default:
								renderString = DrawValue.ConvertDecimalDelimitedToNumberFraction (parts, ref dv.fractionDenominator);
								break;
						}
					}
				}

				cleanedUp = renderString + " " + units + " ";
				// Removing "^ " deletes each closing caret before a space, so "×10^3^ m^2^ "
				// becomes "×10^3 m^2 ". The opening caret stays as a plain power sign. Trim
				// removes the gap left by an empty unit.
				cleanedUp = cleanedUp.Replace ("^ ", " ").Trim ();
			}

			return cleanedUp.Trim();
		}
	}
}
