/*
 * Draws a string inside a rectangle through a Graphics object, using one of three layouts. If the
 * text contains '^' or '|', the first ParseTextLines splits it into words made of normal,
 * superscript and subscript parts. Each part is measured with the given font or the smaller font
 * from GetSmallFont, and the words are packed into lines that DrawString draws part by part. Text
 * without these markers is cut at spaces by the second ParseTextLines when word wrap is on;
 * otherwise it is measured and drawn in one call. Each path aligns its block from the rectangle
 * and the measured sizes, and returns the height it computed.
 */
using System;
using System.Drawing;
using FenveVo.Enums;
using System.Collections;
using ContentAlignment = FenveVo.Enums.ContentAlignment;

namespace FenveVo
{
    #region DrawText
    public class DrawText
    {
        /// <summary>
        /// Words of one laid-out line. Size.Width is the sum of word widths plus one space per
        /// word, and Size.Height is the height of the last word added, not the tallest.
        /// </summary>
        private struct TextLine
        {
            public ArrayList TextWords;
            public SizeF Size;

            public TextLine(SizeF size)
            {
                Size = size;
                TextWords = new ArrayList();
            }

            /// <summary>
            /// Each word adds a trailing space width. ParseTextLines subtracts one space when it
            /// closes a line, so the stored width covers only the gaps between words.
            /// </summary>
            public void AddWord(TextWord word, float spaceWidth)
            {
                TextWords.Add(word);
                Size.Width += word.Size.Width + spaceWidth;
                Size.Height = word.Size.Height;
            }
        }

        /// <summary>
        /// A word built from parts in different positions. Its width is the sum of the part widths
        /// and its height is the tallest part's height.
        /// </summary>
        private struct TextWord
        {
            public ArrayList TextWordParts;
            public SizeF Size;

            public TextWord(SizeF size)
            {
                Size = size;
                TextWordParts = new ArrayList();
            }

            /// <summary>
            /// The text is measured with the font it will be drawn in. An empty string is still
            /// stored as a part, for example when a word starts with a marker.
            /// </summary>
            public void AddTextWordPart(Graphics g, Font font, string text, StringPosition pos)
            {
                SizeF size = g.MeasureString(text, font);
                TextWordParts.Add(new TextWordPart(text, pos, size));
                Size.Width += size.Width;
                if (size.Height > Size.Height)
                    Size.Height = size.Height;
            }
        }

        /// <summary>
        /// Chooses which font DrawString uses for a part and where the part is placed vertically.
        /// </summary>
        private enum StringPosition
        {
            Normal,
            Super,
            Sub
        }

        private struct TextWordPart
        {
            public string Text;
            public StringPosition Pos;
            public SizeF Size;

            public TextWordPart(string text, StringPosition pos, SizeF size)
            {
                Text = text;
                Pos = pos;
                Size = size;
            }
        }

        /// <summary>
        /// One wrapped line from the plain word-wrap path, with its trimmed text and measured size.
        /// </summary>
        private struct TextLineSimple
        {
            public string Text;
            public SizeF Size;

            public TextLineSimple(string text, SizeF size)
            {
                Size = size;
                Text = text;
            }
        }

        /// <summary>
        /// '^' toggles superscript and '|' toggles subscript. If either is present, DrawString
        /// takes the rich layout path.
        /// </summary>
        private static char[] charsSuperSub = new char[] {'^', '|'};

        private DrawText()
        {
        }

        /// <summary>
        /// The point size is truncated to an int. Sizes 8, 9 and 10 map to size 7, size 18 maps to
        /// 11, and every other size maps to 6; a 12pt bold font gets Bold6. Style is compared with
        /// the string "Bold", so a Bold|Italic font (ToString "Bold, Italic") gets the regular
        /// variant.
        /// </summary>
        public static Font GetSmallFont(Font font)
        {
            switch ((int)font.Size)
            {
                default:
                    if (18 == (int)font.Size)
                        return (font.Style.ToString() == "Bold" ? App.Fonts.Bold11 : App.Fonts.Regular11);
                    else
                        return (font.Style.ToString() == "Bold" ? App.Fonts.Bold6 : App.Fonts.Regular6);
                case 10:
                    return (font.Style.ToString() == "Bold" ? App.Fonts.Bold7 : App.Fonts.Regular7);
                case 9:
                    return (font.Style.ToString() == "Bold" ? App.Fonts.Bold7 : App.Fonts.Regular7);
                case 8:
                    return (font.Style.ToString() == "Bold" ? App.Fonts.Bold7 : App.Fonts.Regular7);
            }
        }

		/// <summary>
		/// Runs two passes: characters are grouped into TextWord objects, then the words are packed
		/// greedily into TextLine objects no wider than maxLineWidth.
		/// </summary>
		private static ArrayList ParseTextLines(string s, Graphics g, Font font, Font smallFont, float maxLineWidth, bool wordWrap, float spaceWidth)
		{
			string c;
			// The two flags toggle independently, so each marker closes its own script span
			// regardless of the other.
			bool superActive = false;
			bool subActive = false;
			String currentLine = "";
			ArrayList textWords = new ArrayList();
			TextWord twCurrent = new TextWord(new SizeF(0,0));
			for (int n = 0; n < s.Length; n++) 
            {
                c = s.Substring(n, 1);
                switch (c)
                {
                    // The text collected so far becomes a part: superscript in smallFont if a span
                    // is closing, otherwise normal text before it. For "x^2^ y", "x" is normal,
                    // "2" is superscript, and the space then ends that two-part word.
                    case "^":
                        if (superActive)
                        {
                            superActive = false;
                            twCurrent.AddTextWordPart(g, smallFont, currentLine, StringPosition.Super);
                            currentLine = "";
                        }
                        else
                        {
                            superActive = true;
                            twCurrent.AddTextWordPart(g, font, currentLine, StringPosition.Normal);
                            currentLine = "";
                        }
                        break;
                    case "|":
                        if (subActive)
                        {
                            subActive = false;
                            twCurrent.AddTextWordPart(g, smallFont, currentLine, StringPosition.Sub);
                            currentLine = "";
                        }
                        else
                        {
                            subActive = true;
                            twCurrent.AddTextWordPart(g, font, currentLine, StringPosition.Normal);
                            currentLine = "";
                        }
                        break;
                    // A space inside a script span stays in the script text. Outside a span it
                    // ends the word, and repeated spaces add no empty words because of the part
                    // count check.
                    case " ":
                        if (superActive || subActive)
                        {
                            currentLine += c;
                        }
                        else
                        {
                            if (currentLine.Length > 0)
                            {
                                twCurrent.AddTextWordPart(g, font, currentLine, StringPosition.Normal);
                                currentLine = "";
                            }

                            if (twCurrent.TextWordParts.Count > 0)
                            {
                                textWords.Add(twCurrent);
                                twCurrent = new TextWord(new SizeF(0,0));
                            }
                        }
                        break;
                    default:
                        currentLine += c;
                        break;
                }
			}
			// Text and a word left pending at the end of the string are flushed here, since no
			// space follows them.
			if (currentLine.Length > 0)
				twCurrent.AddTextWordPart(g, font, currentLine, StringPosition.Normal);
			if (twCurrent.TextWordParts.Count > 0)
				textWords.Add(twCurrent);
			
			ArrayList lines = new ArrayList();
			TextLine tlCurrent = new TextLine(new SizeF(0,0));
			for (int n = 0; n < textWords.Count; n++) 
            {
				twCurrent = (TextWord)textWords[n];
                
				// The line width already includes the previous word's trailing space, so the check
				// counts the gap. With max 100, a line at 60 and a 45-wide word, 105 is not under
				// 100, so the word wraps. The first word of a line is always placed even if it is
				// too wide. Without wrap, the first word that does not fit ends the loop and all
				// later words are dropped.
				if (tlCurrent.Size.Width == 0 || tlCurrent.Size.Width + twCurrent.Size.Width < maxLineWidth)
					tlCurrent.AddWord(twCurrent, spaceWidth);
				else if (wordWrap)
				{
					// Removes the trailing space from the finished line before storing it.
					tlCurrent.Size.Width -= spaceWidth;
					lines.Add(tlCurrent);
					tlCurrent = new TextLine(new SizeF(0,0));
					tlCurrent.AddWord(twCurrent, spaceWidth);
				} 
                else 
                    break;
			}
			// The last line is always added, so the list holds at least one line. For empty input
			// that line has no words and zero height, which keeps lines[0] in DrawString valid.
			tlCurrent.Size.Width -= spaceWidth;
			lines.Add(tlCurrent);
			
			return lines;
		}

		/// <summary>
		/// Greedy wrap from the right. The remaining text is measured whole; if it is too wide, it
		/// is cut at its last space repeatedly until it fits or no space remains after index 0. A
		/// single word wider than the line is kept as one overflowing line.
		/// </summary>
		private static ArrayList ParseTextLines(string s, Graphics g, Font font, float maxLineWidth)
		{
			string restOfLine, currentLine;
			int n;
			SizeF size;
			ArrayList lines = new ArrayList();

			while (s.Length > 0) 
            {
				restOfLine = s;
				currentLine = restOfLine;
				size = g.MeasureString(currentLine.Trim(), font);

				if (size.Width > maxLineWidth) 
                {
					currentLine = restOfLine;
					n = currentLine.LastIndexOf(" ");

					if (n > 0)
                    {
						do 
                        {
							if (n <= 0)
                                break;
						
							currentLine = currentLine.Substring(0, n);
							size = g.MeasureString(currentLine.Trim(), font);
                            
                            n = currentLine.LastIndexOf(" ");
						} while (size.Width > maxLineWidth);
					}
				}
				lines.Add(new TextLineSimple(currentLine.Trim(), size));
				// The remainder is shortened by the untrimmed line length, so the separating space
				// starts the next remainder and is removed by Trim. Empty input returns an empty
				// list.
				s = s.Substring(currentLine.Length);
			}

			return lines;
		}
        
        /// <summary>
        /// offsetScripts moves superscripts up one pixel and subscripts down one pixel. The return
        /// value is the text block height computed by the chosen path.
        /// </summary>
        public static float DrawString(Graphics g, string s, Font font, SolidBrush brush, Rectangle rect, ContentAlignment align, bool wordWrap, bool offsetScripts)
        {
			Font smallFont = DrawText.GetSmallFont(font);
			float vOffset = 0;
			float hOffset = 0;
			float n = 0;
            // Measured once and used both for packing words into lines and for spacing drawn
            // words, so layout and drawing stay in step.
            float spaceWidth = g.MeasureString(" ", font).Width;
			float lineHeight, totalHeight;

			if (s.IndexOfAny(DrawText.charsSuperSub) > -1)
            {
				ArrayList lines = DrawText.ParseTextLines(s, g, font, smallFont, rect.Width, wordWrap, spaceWidth);

				// Lines advance by lineHeight, while the returned height adds 2 between lines.
				// With 15-high lines: lineHeight is 16, and two lines give 2*18-2 = 34.
				lineHeight = ((TextLine)lines[0]).Size.Height + 1;
				totalHeight = (lines.Count) * (lineHeight + 2) - 2;

                // Top alignments leave vOffset at 0. Bottom and middle offsets go negative when
                // the text is taller than the rectangle.
                switch (align)
				{
					case ContentAlignment.BottomRight:
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomCenter:
						vOffset = rect.Height - totalHeight;
						break;
					case ContentAlignment.MiddleRight:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleCenter:
						vOffset = (rect.Height - totalHeight) / 2;
						break;
				}

                for (int l = 0; l < lines.Count; l++)
                {
					TextLine textLine = (TextLine)lines[l];

					// Horizontal offset is recomputed for each line from that line's width, so
					// lines of different widths align independently.
					switch (align)
                    {
						case ContentAlignment.BottomLeft:
						case ContentAlignment.MiddleLeft:
						case ContentAlignment.TopLeft:
							hOffset = 0;
							break;
						case ContentAlignment.BottomCenter:
						case ContentAlignment.MiddleCenter:
						case ContentAlignment.TopCenter:
							hOffset = (rect.Width - textLine.Size.Width) / 2;
							break;
						case ContentAlignment.BottomRight:
						case ContentAlignment.MiddleRight:
						case ContentAlignment.TopRight:
							hOffset = rect.Width - textLine.Size.Width;
							break;
					}

					for (int w = 0; w < textLine.TextWords.Count; w++)
                    {
						TextWord textWord = (TextWord)textLine.TextWords[w];

						for (int p = 0; p < textWord.TextWordParts.Count; p++)
                        {
							TextWordPart textWordPart = (TextWordPart)textWord.TextWordParts[p];

							// Parts are drawn left to right and hOffset grows by each part's
							// measured width, so scripts sit inline after their base text. A
							// failed draw is ignored, and the offset still advances, so later
							// parts keep their places.
							switch (textWordPart.Pos)
                            {
								case StringPosition.Normal:
									try 
                                    {
										g.DrawString(textWordPart.Text, font, brush, rect.X + hOffset, rect.Y + vOffset);
									} 
                                    catch 
                                    {} 
									break;
								case StringPosition.Super:
									try 
                                    {
										n = (rect.Y + vOffset);
										if (offsetScripts) 
											n -= 1;
										g.DrawString(textWordPart.Text, smallFont, brush, rect.X + hOffset, n);
									} 
                                    catch 
                                    {} 
									break;
								case StringPosition.Sub:
									try 
                                    {
										// Puts the subscript's bottom on the line's bottom. With
										// lineHeight 16 and a part 11 high, it starts 5 pixels
										// below the line top.
										n = (rect.Y + vOffset) + lineHeight - textWordPart.Size.Height;
										if (offsetScripts) 
											n += 1;
										g.DrawString(textWordPart.Text, smallFont, brush, rect.X + hOffset, n);
									} 
                                    catch 
                                    {} 
									break;
							}
							hOffset += textWordPart.Size.Width;
						}
						hOffset += spaceWidth;
					}
					vOffset += lineHeight;
				}
			} 
            else if (wordWrap) 
            {
				ArrayList lines = DrawText.ParseTextLines(s, g, font, rect.Width);
				// Assumes every line is as tall as the first, while drawing advances by each
				// line's own height. An empty string gives zero lines and zero height.
				totalHeight = lines.Count == 0 ? 0 : ((TextLineSimple)lines[0]).Size.Height * lines.Count;
				switch (align)
                {
					case ContentAlignment.BottomRight:
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomCenter:
						vOffset = rect.Height - totalHeight;
						break;
					case ContentAlignment.MiddleRight:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleCenter:
						vOffset = (rect.Height - totalHeight) / 2;
						break;
				}

                for (int l = 0; l < lines.Count; l++)
                {
					TextLineSimple line = (TextLineSimple)lines[l];

					switch (align)
                    {
						case ContentAlignment.BottomLeft:
						case ContentAlignment.MiddleLeft:
						case ContentAlignment.TopLeft:
							hOffset = 0;
							break;
						case ContentAlignment.BottomCenter:
						case ContentAlignment.MiddleCenter:
						case ContentAlignment.TopCenter:
							hOffset = (rect.Width - line.Size.Width) / 2;
							break;
						case ContentAlignment.BottomRight:
						case ContentAlignment.MiddleRight:
						case ContentAlignment.TopRight:
							hOffset = rect.Width - line.Size.Width;
							break;
					}
					g.DrawString(line.Text, font, brush, rect.X + hOffset, rect.Y + vOffset);
					vOffset += line.Size.Height;
				}
			} 
            else 
            {
				// Single-line path: the whole string is measured once. Left alignments keep
				// hOffset at 0.
				SizeF textSize = g.MeasureString(s, font);
				totalHeight = textSize.Height;
				switch (align)
                {
					case ContentAlignment.BottomRight:
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomCenter:
						vOffset = rect.Height - totalHeight;
						break;
					case ContentAlignment.MiddleRight:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleCenter:
						// Only vertical centering is floored to a whole pixel; the other offsets
						// stay fractional.
						vOffset = (float)Math.Floor((rect.Height - totalHeight) / 2);
						break;
				}

                switch (align)
				{
					case ContentAlignment.BottomCenter:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.TopCenter:
						hOffset = (rect.Width - textSize.Width) / 2;
						break;
					case ContentAlignment.BottomRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.TopRight:
						hOffset = rect.Width - textSize.Width;
						break;
				}
                
                g.DrawString(s, font, brush, rect.X + hOffset, rect.Y + vOffset);
			}

			return totalHeight;
		}
    }
    #endregion
}
