/*
 * Keeps a list of stored dimensional values and shows descriptive statistics for them in a two-tab
 * control: tab 0 lists the raw data and tab 1 lists fifteen computed results beside painted
 * labels. Nearly every change, including storing, clearing, loading, resizing, switching tabs and
 * refreshing, ends in RefreshItems, which recomputes all results through UpdateCalculatedValues
 * and then redraws the visible list. The results list is built once from the first data value's
 * units and is then read back by position, so its item order must match the order used by
 * DrawResultLabels and FormatAndSave. Data can be saved to and loaded from a delimited text file
 * with one value per line, and a text report can be written to a caller's stream.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using FenveVo.Enums;

namespace FenveVo.Controls
{
    public class dummyStatistics
    { }

	public class Statistics : Control
	{
		#region Events
		/// <summary>
		/// Raised after a click on the tab strip, with the click's mouse arguments, once the
		/// visible list has been switched.
		/// </summary>
		public event EventHandler SelectedTabChanged;
		/// <summary>
		/// Forwards ConvertValue from either list; the sender stays the list that raised it, not
		/// this control.
		/// </summary>
		public event EventHandler ConvertValue;
		#endregion 
		#region Members
		private DimensionalValueListBox lstData,lstResults;
		private CalcImageTabs tabs;
	
		/// <summary>
		/// Copy of tabs.SelectedTab that UpdateTabs and DrawResultLabels use; ItemCount,
		/// SelectedDVObject, Recall and RefreshItems read tabs.SelectedTab directly instead.
		/// </summary>
		private int selectedTab = 0;

		#endregion
		#region Methods
		public Statistics()
		{
				// The tabs are created first because both lists are positioned from tabs.Bottom
				// and tabs.Height.
				tabs = new CalcImageTabs(this, TabTypes.Statistics, 0, 0, 2, 60, true, 0);
				tabs.MouseDown += new MouseEventHandler(tabs_MouseDown);
				Controls.Add(tabs);

			lstData = new DimensionalValueListBox();
			lstData.AllowPastes = false;
			lstData.ConvertValue += new EventHandler(FireConvertValue);
			lstData.Bounds = new Rectangle(0, tabs.Bottom, Width,Height-tabs.Height);
			Controls.Add(lstData);

			lstResults = new DimensionalValueListBox();
			lstResults.AllowPastes = false;
			lstResults.BackColor = Color.White;
			lstResults.NumberedList = false;
			lstResults.ScrollChanged += new EventHandler(lstResults_ScrollChanged);
			lstResults.ConvertValue += new EventHandler(FireConvertValue);

			// The results list starts 105 pixels in, leaving the left column free for the labels
			// that DrawResultLabels paints over a 104-pixel-wide strip.
			lstResults.Bounds = new Rectangle(105,tabs.Bottom+6, Width-105,Height-tabs.Height-6);
			Controls.Add(lstResults);

			this.BackColor = Color.White;

			tabs.SelectedTab = 0;
			selectedTab = tabs.SelectedTab;
			// Sets list visibility for tab 0 and runs the first calculation and refresh.
			UpdateTabs();

		}

		/// <summary>
		/// Copies the tab index, switches the visible list, then notifies listeners; any exception
		/// is discarded so a failed click does nothing visible.
		/// </summary>
		private void tabs_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				App.KeyClick();
				selectedTab = tabs.SelectedTab;

				UpdateTabs();

				if (SelectedTabChanged != null)
					SelectedTabChanged(this, e);
			}
			catch
			{
			}
		}
		public void UpdateFormats()
		{
			lstData.UpdateFormats();
			lstData.Refresh();

			lstResults.UpdateFormats();
			lstResults.Refresh();
		}
		/// <summary>
		/// Tab 0 shows only the data list; every other tab index shows only the results list.
		/// </summary>
		private void UpdateTabs()
		{
			if (selectedTab == 0)
			{
				lstData.Visible = true;
				lstResults.Visible = false;
			}
			else
			{
				lstData.Visible = false;
				lstResults.Visible = true;
			}

			RefreshItems();
		}
		protected override void OnResize(EventArgs e)
		{
			// Uses the same geometry as the constructor so the results list keeps its 105-pixel
			// label margin after a resize.
			lstData.Bounds = new Rectangle(0, tabs.Bottom, Width,Height-tabs.Height);
			lstResults.Bounds = new Rectangle(105,tabs.Bottom + 6, Width-105,Height-tabs.Height-6);
			RefreshItems();
			base.OnResize (e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The labels are drawn before the base paint, and they are only drawn when the results
			// tab is selected.
			DrawResultLabels(e.Graphics);
			base.OnPaint(e);
		}
		/// <summary>
		/// Rebuilds every statistic from scratch from the SI values in lstData; each result slot
		/// keeps its unit definition and only its SIValue is overwritten. Any exception is
		/// discarded, leaving earlier results in place.
		/// </summary>
		private void UpdateCalculatedValues()
		{
			try
			{
				double count = lstData.Items.Count;
			
				// An empty data list also empties the results, so the next stored value rebuilds
				// them with that value's units.
				if(count == 0)
				{
					lstResults.Items.Clear();
					return;
				}

				DimensionalValue dvFirst = (DimensionalValue)lstData.Items[0];
			
				// Only the unit definition of this product is used, as the squared unit of the sum
				// of squared deviations and both variances.
				DimensionalValue total	 = DimensionalMath.Multiply(dvFirst,dvFirst);

				DimensionalValue lrNumberOfValues,lrMin,lrMax,lrRange,lrSum,lrMean,lrMean_gem,lrMedian;
				DimensionalValue lrMode,lrAvgAbsDev,lrSumOfSqrDev,lrVariance,lrStdDev,lrPVariance,lrPStdDev;

				//Create result list if not already created
				if(lstResults.Items.Count<=0)
				{
						DimensionalValue number = new DimensionalValue();
						// The count is unitless and uses the decimal definition of the Number
						// quantity type instead of the data's unit.
						number.UnitDefinition = App.QuantityTypes["Number"].UnitDefinitions["DEC"];
					number.Editable = false;
						lstResults.Items.Add(number);

						DimensionalValue min = new DimensionalValue();
						min.UnitDefinition = dvFirst.UnitDefinition;
						min.Editable=false;
					
						lstResults.Items.Add(min);

						DimensionalValue max = new DimensionalValue();
						max.UnitDefinition = dvFirst.UnitDefinition;
						max.Editable=false;
						lstResults.Items.Add(max);

						DimensionalValue range = new DimensionalValue();
						range.UnitDefinition = dvFirst.UnitDefinition;
						range.Editable=false;
						lstResults.Items.Add(range);

						DimensionalValue sum = new DimensionalValue();
						sum.UnitDefinition = dvFirst.UnitDefinition;
						sum.Editable=false;
						lstResults.Items.Add(sum);

						DimensionalValue mean = new DimensionalValue();
						mean.UnitDefinition = dvFirst.UnitDefinition;
						mean.Editable=false;
						lstResults.Items.Add(mean);

						DimensionalValue mean_gem = new DimensionalValue();
						mean_gem.UnitDefinition = dvFirst.UnitDefinition;
						mean_gem.Editable=false;
						lstResults.Items.Add(mean_gem);

						DimensionalValue median = new DimensionalValue();
						median.UnitDefinition = dvFirst.UnitDefinition;
						median.Editable=false;
						lstResults.Items.Add(median);

						DimensionalValue mode = new DimensionalValue();
						mode.UnitDefinition = dvFirst.UnitDefinition;
						mode.Editable=false;
						lstResults.Items.Add(mode);

						DimensionalValue avgabsdev = new DimensionalValue();
						avgabsdev.UnitDefinition = dvFirst.UnitDefinition;
						avgabsdev.Editable=false;
						lstResults.Items.Add(avgabsdev);

						DimensionalValue sumofsqrdev = new DimensionalValue();
						sumofsqrdev.UnitDefinition = total.UnitDefinition;
						sumofsqrdev.Editable=false;
						lstResults.Items.Add(sumofsqrdev);

						DimensionalValue variance = new DimensionalValue();
						variance.UnitDefinition = total.UnitDefinition;
						variance.Editable=false;
						lstResults.Items.Add(variance);

						DimensionalValue stddev = new DimensionalValue();
						stddev.UnitDefinition = dvFirst.UnitDefinition;
						stddev.Editable=false;
						lstResults.Items.Add(stddev);

						DimensionalValue pvariance = new DimensionalValue();
						pvariance.UnitDefinition = total.UnitDefinition;
						pvariance.Editable=false;
						lstResults.Items.Add(pvariance);

						DimensionalValue pstddev = new DimensionalValue();
						pstddev.UnitDefinition = dvFirst.UnitDefinition;
						pstddev.Editable=false;
						lstResults.Items.Add(pstddev);

				}
				// Reads the result slots back by position; inserting or reordering a slot above
				// means changing this sequence and both label lists too.
				int rIndex = 0;

				lrNumberOfValues = (DimensionalValue)lstResults.Items[rIndex++];
				lrNumberOfValues.SIValue = count;

				lrMin = (DimensionalValue)lstResults.Items[rIndex++];

				lrMax = (DimensionalValue)lstResults.Items[rIndex++];

				lrRange = (DimensionalValue)lstResults.Items[rIndex++];

				lrSum = (DimensionalValue)lstResults.Items[rIndex++];

				lrMean = (DimensionalValue)lstResults.Items[rIndex++];

				lrMean_gem = (DimensionalValue)lstResults.Items[rIndex++];

				lrMedian = (DimensionalValue)lstResults.Items[rIndex++];

				lrMode = (DimensionalValue)lstResults.Items[rIndex++];

				lrAvgAbsDev = (DimensionalValue)lstResults.Items[rIndex++];

				lrSumOfSqrDev = (DimensionalValue)lstResults.Items[rIndex++];

				lrVariance = (DimensionalValue)lstResults.Items[rIndex++];

				lrStdDev = (DimensionalValue)lstResults.Items[rIndex++];

				lrPVariance = (DimensionalValue)lstResults.Items[rIndex++];

				lrPStdDev = (DimensionalValue)lstResults.Items[rIndex++];
			

				double dsumsqr = 0;
				// Starting min at MaxValue and max at MinValue makes the first item set both; the
				// list is known to be non-empty here.
				double dmin = double.MaxValue;
				double dsum = 0;
				double dmax = double.MinValue, dcount=0;

				foreach(DimensionalValue stat_item in lstData.Items)
				{
					dcount++;

					//Cumulative Sum
					dsum += stat_item.SIValue;

					//Sum of squares
					dsumsqr += stat_item.SIValue*stat_item.SIValue;
					// The sum takes the largest fraction denominator among the data items; the
					// denominator is never reduced during a recalculation.
					if(lrSum.fractionDenominator<stat_item.fractionDenominator)
						lrSum.fractionDenominator = stat_item.fractionDenominator;

					//Determine Max
					if(stat_item.SIValue > dmax)
						dmax = stat_item.SIValue;

					//Determine Min
					if(stat_item.SIValue < dmin)
						dmin = stat_item.SIValue;
				}

				//Set min,max,range values
				lrSum.SIValue = dsum;
				lrMax.SIValue = dmax;
				lrMin.SIValue = dmin;
				lrRange.SIValue = dmax - dmin;

				// With values 2, 4 and 6, dsum is 12 and the mean is 4.
				double dblMean = dsum/count;

				//set mean value
				lrMean.SIValue = dblMean;

				// Multiplies all SI values and takes the count-th root, so 2 and 8 give a product
				// of 16 and a geometric mean of 4.
				lrMean_gem.SIValue = GeometricMean();

				//Set average absolute deviations
				lrAvgAbsDev.SIValue = AverageAbsoluteDeviations(dblMean);

				//Set Sum of squares and deviations
				lrSumOfSqrDev.SIValue = SumOfSquaresOfDeviations(dblMean);
				
				//Set Variance
				double dvariance = 0;
				double dpvariance = 0;
				// Sample variance divides by n minus 1 and is left at 0 for a single value; for 2,
				// 4, 6 the squared deviations sum to 8, so the sample variance is 4, the standard
				// deviation 2 and the population variance 8/3.
				if(count>1)
					dvariance = lrSumOfSqrDev.SIValue	/ (count - 1);
				if(count>0)
					dpvariance = lrSumOfSqrDev.SIValue/count;
				lrVariance.SIValue = dvariance;

				//Set Standard Deviation
				lrStdDev.SIValue = Math.Sqrt(dvariance);

				//Set Population Variance
				lrPVariance.SIValue = dpvariance;

				//Set Population Standard Deviation
				lrPStdDev.SIValue = Math.Sqrt(dpvariance);

				//Median
				int inumOfItems = Convert.ToInt32(count);
	
				//Find middle index
				if(Math.Floor((Double)(inumOfItems / 2)) == Convert.ToDouble(inumOfItems) / Convert.ToDouble(2))
				{
					// For four sorted values this averages the entries at zero-based positions 1
					// and 2.
					inumOfItems = inumOfItems / 2;
					//Determine middle of data set
					DimensionalValue middle2 = (DimensionalValue)GetOrderedListOfData()[inumOfItems-1];
					DimensionalValue middle1 = (DimensionalValue)GetOrderedListOfData()[inumOfItems];
					lrMedian.SIValue = ( middle1.SIValue + middle2.SIValue ) / 2;
				}
				else
				{
					// For five values (5+1)/2 is 3, so the entry at zero-based position 2 is the
					// median.
					inumOfItems = (inumOfItems+1) / 2;
					DimensionalValue middle1 = (DimensionalValue)GetOrderedListOfData()[inumOfItems-1];
					lrMedian.SIValue = middle1.SIValue;
				}

				double dmode;

				dmode = GetMode();

				// GetMode returns double.MinValue when no value occurs more than once, and then
				// the mode shows 0 with no unit definition.
				if(dmode > double.MinValue)				
				{
					// Restores a unit for the mode after an earlier calculation had cleared it,
					// taking the median's, which came from the first data value.
					if(lrMode.UnitDefinition == null)
						lrMode.UnitDefinition = lrMedian.UnitDefinition;

					lrMode.SIValue = dmode;
				}
				else
				{
					lrMode.SIValue = 0;
					lrMode.UnitDefinition = null;
				}
			}
			catch
			{

			}
		}
		/// <summary>
		/// Insertion sort over SI values; a value is placed after any equal ones, so equal values
		/// keep their list order. Each call rebuilds the sorted list, and the even-count median
		/// path calls it twice.
		/// </summary>
		private ArrayList GetOrderedListOfData()
		{
			ArrayList aReturn = new ArrayList();

			foreach(DimensionalValue dv in lstData.Items)
			{
				int iInsertPos = 0;

				foreach(DimensionalValue dvCheck in aReturn)
				{
					if(dv.SIValue < dvCheck.SIValue)
						break;
					iInsertPos++;
				}

				aReturn.Insert(iInsertPos,dv);
			}
			return aReturn;
		}
		private double GeometricMean()
		{
			// prodserie starts at 1 as the neutral value of the product; an empty list returns 0.
			double result = 0, prodserie = 1;
			double count = lstData.Items.Count;
			
			if (count>0)
			{
				foreach(DimensionalValue dv in lstData.Items)
				{
					prodserie *= dv.SIValue;
				}
				// The exponent 1/count is the reciprocal of the count, so three values are
				// combined with a cube root.
				double exponent = 1/count;
				result = Math.Pow(prodserie,exponent);
			}					
			return result;
		}
		/// <summary>
		/// Adds the squared difference of each SI value from the given mean; it is used for both
		/// the sample and population variance.
		/// </summary>
		private double SumOfSquaresOfDeviations(double mean)
		{
			int count = lstData.Items.Count;

			if (count == 0)
				return 0;

			double result = 0;

			foreach(DimensionalValue dv in lstData.Items)
			{
				result += Math.Pow((dv.SIValue - mean), 2);
			}
			return	result;
		}
		/// <summary>
		/// Groups the SI values by exact equality and counts each group; values that differ only by
		/// rounding fall into separate groups.
		/// </summary>
		private double GetMode()
		{
			int count = lstData.Items.Count;
			ArrayList modes = new ArrayList();

			double mode = 0;

			if(count > 0)
			{
				for(int i=0;i<lstData.Items.Count;i++)
				{
					DimensionalValue dv = (DimensionalValue)lstData.Items[i];
					bool bUsed = false;
					foreach(ModeValue mv in modes)
					{
						if(mv.si == dv.SIValue)
						{
							mv.cnt++;
							bUsed = true;
							break;
						}
					}

					if(bUsed == false)
						modes.Add(new ModeValue(dv.SIValue));
				}

				mode = double.MinValue;
				// The threshold starts at 1 so that only a value seen at least twice qualifies,
				// and the strict comparison means a tie goes to the group found first, so 3, 5, 3,
				// 5 gives 3.
				int cnt = 1;

				foreach(ModeValue mv in modes)
				{
					if(mv.cnt > cnt)
					{
						mode = mv.si;
						cnt = mv.cnt;
					}
				}
			}

			return mode;
		}
		/// <summary>
		/// Mean of the absolute distances from the mean; for 2, 4, 6 with mean 4 this is (2 + 0 +
		/// 2) / 3, about 1.333.
		/// </summary>
		private double AverageAbsoluteDeviations(double mean)
		{
			int count = lstData.Items.Count;
			
			if (count == 0)
				return 0;

			double result = 0;

			foreach(DimensionalValue dv in lstData.Items)
			{
				result += Math.Abs(dv.SIValue - mean);
			}
			result = result/count;
			return	result;
		}
		/// <summary>
		/// When confirmations are on, the user picks between removing the selected data item,
		/// clearing everything or cancelling; otherwise everything is cleared at once. The results
		/// are then recalculated in every case.
		/// </summary>
		public void Clear()
		{
			if(App.Settings.ConfirmClears)
			{
				switch (App.QuestionDialog("Select clear action.", "Confirm Statistics Clear", 0, 2, new string[] {"Clear Selected Item","Clear All","Cancel"}))
				{
					case 0:
						// Push and pop bracket the list change so the cursor is restored
						// afterwards.
						App.PushCursor();

						if(lstData.SelectedItem!=null)
						{
							lstData.Items.Remove(lstData.SelectedItem);
					
							// After a removal the first remaining item is selected; the results
							// list is kept and gets recalculated with its existing units.
							if(lstData.Items.Count>0)
								lstData.SelectedIndex=0;
						}
												
						App.PopCursor();

						break;
					case 1:
						App.PushCursor();

						lstData.Items.Clear();
						// Clearing the results as well lets the next store rebuild them with the
						// new data's units.
						lstResults.Items.Clear();
													
						App.PopCursor();

						break;
					case 2:
						break;
				}
			}
			else
			{
				//AlwaysClear
				App.PushCursor();

				lstData.Items.Clear();
				lstResults.Items.Clear();
													
				App.PopCursor();
			}

			RefreshItems();
		}

		/// <summary>
		/// Adds a copy of the value to the data list, but only when its quantity type matches the
		/// first stored value or the user resolves the mismatch through the dialog.
		/// </summary>
		public void Store(DimensionalValue dv)
		{
			bool bStore = true;

			if(lstData.Items.Count>0)
			{
				DimensionalValue dvValue = lstData.Items[0] as DimensionalValue;

				// Only the quantity type is compared, so values in different units of the same
				// quantity are accepted, since all statistics work on SI values.
				if(dv.UnitDefinition.QuantityType != dvValue.UnitDefinition.QuantityType)
				{
					switch (App.QuestionDialog("Value cannot be added because its units are incompatible with the values currently in the list.", "Statistics Store Error", 0, 2, new string[] {"Clear Current List and Add", "Change Current Value Units","Cancel"}))
					{
						case 0://Clear Current List and Add
							// The results are cleared along with the data so they are rebuilt from
							// the incoming value's units.
							lstData.Items.Clear();
							lstResults.Items.Clear();
							break;

						case 1://Change new Value Units
						{
							UnitDefinition ud = App.QuestionDialog("This command requires '" + dvValue.UnitDefinition.QuantityType.Name + "' units. Reset units below or cancel.", "Invalid Units", dvValue.UnitDefinition.QuantityType.UnitDefinitions );

							if(ud!=null)
							{
								// The incoming value is given one of the existing quantity type's
								// units before storing; if the user cancels the unit dialog,
								// nothing is stored.
								dv.SetUnitsForCurrentValue(ud);
								App.MainDisplay.Invalidate();
							}
							else
							{
								bStore = false;
							}
							break;
						}

						case 2://Cancel
							bStore = false;
							break;
					};

				}
			}

			if(bStore)
			{
				dv.Editable=false;
				// A copy is stored so that later changes to the caller's object do not alter the
				// list; both the original and the copy are marked non-editable.
				DimensionalValue dvAdd = dv.Copy();
				dvAdd.Editable = false;
				lstData.Items.Add(dvAdd);
				RefreshItems();
			}
		}

		/// <summary>
		/// Counts the items of whichever list the selected tab shows.
		/// </summary>
		public int ItemCount
		{
			get
			{
				if(tabs.SelectedTab == 0)
					return lstData.Items.Count;
				return lstResults.Items.Count;
			}
		}
		/// <summary>
		/// Returns the selected item of the visible list, or its first item when nothing is
		/// selected.
		/// </summary>
		public DimensionalValue SelectedDVObject
		{
			get
			{
				if(tabs.SelectedTab == 0)
				{
					if(lstData.SelectedIndex >= 0)
						return (DimensionalValue)lstData.SelectedItem;
					else
						return (DimensionalValue)lstData.Items[0];
				}
				else
				{
					if(lstResults.SelectedIndex >= 0)
						return (DimensionalValue)lstResults.SelectedItem;
					else
						return (DimensionalValue)lstResults.Items[0];
				}
			}
		}
		/// <summary>
		/// Passes the selected item of the visible list to App.RecallValue; nothing happens when no
		/// item is selected.
		/// </summary>
		public void Recall()
		{
			if(tabs.SelectedTab == 0)
			{
				if (lstData.SelectedIndex >= 0)
				{
					DimensionalValue dvRecall;
					dvRecall = (DimensionalValue)lstData.SelectedItem;

					if(dvRecall!=null)
						App.RecallValue(dvRecall);
				}
			}
			else
			{
				if (lstResults.SelectedIndex >= 0)
				{
					DimensionalValue dvRecall;
					dvRecall = (DimensionalValue)lstResults.SelectedItem;

					if(dvRecall!=null)
						App.RecallValue(dvRecall);
				}
			}
		}

		/// <summary>
		/// Every refresh recalculates all statistics before redrawing; the labels are painted
		/// straight away on the results tab because the control's own paint is not part of this
		/// path.
		/// </summary>
		private void RefreshItems()
		{
			try
			{
				UpdateCalculatedValues();

				if(tabs.SelectedTab==0)
					lstData.Refresh();
				else
					lstResults.Refresh();

				if(tabs.SelectedTab == 1)
					using(Graphics g = CreateGraphics()) DrawResultLabels(g);
			}
			catch 
			{
			}
		}
		/// <summary>
		/// Each label sits 18 pixels below the last and moves up with lstResults.TopIndex to follow
		/// the scrolled list; with TopIndex 2 the first two labels fall above minTop and are
		/// skipped, and Range is drawn at the top.
		/// </summary>
		private void DrawResultLabels(Graphics graphics)
		{
			if(selectedTab == 1)
			{
				int minTop = tabs.Height + 6;
				// Blanking the label column first stops labels from earlier scroll positions from
				// showing.
				graphics.FillRectangle(App.Brushes.White,0,tabs.Bottom+6,104,Height - (tabs.Bottom+6));
				int ytext = minTop - (18 * lstResults.TopIndex);

				if(ytext >= minTop)
					graphics.DrawString("Number of values:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;
				if(ytext >= minTop)
					graphics.DrawString("Minimum:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;		
				if(ytext >= minTop)
					graphics.DrawString("Maximum:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;		
				if(ytext >= minTop)
					graphics.DrawString("Range:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;		
				if(ytext >= minTop)
					graphics.DrawString("Sum:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;
				// From this label on, rows at or below the control's height are also skipped.
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Mean:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;	
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Geometric mean:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;	
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Median:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;		
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Mode:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;		
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Avg abs dev:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Sum of sqr devs:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Variance:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Standard deviation:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Population variance:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
				ytext+=18;
				if(ytext >= minTop && ytext < Height)
					graphics.DrawString("Population std dev:",App.Fonts.Regular8,App.Brushes.Black,2,ytext);
			}
		}
		/// <summary>
		/// Repaints the labels whenever the results list scrolls so they stay aligned with the
		/// values.
		/// </summary>
		private void lstResults_ScrollChanged(object sender, EventArgs e)
		{
			using(Graphics g = CreateGraphics()) DrawResultLabels(g);
		}
		public override void Refresh()
		{
			RefreshItems();
			base.Refresh ();
		}

		/// <summary>
		/// Loads at most 1000 lines in the format that SaveData writes and appends the values to
		/// the existing data list. Lines with fewer than six fields, lines of quantity type Other,
		/// and lines whose values or units cannot be resolved are skipped without notice.
		/// </summary>
		public void ReadData(string dataFilePath)
		{
			if(!File.Exists(dataFilePath))
				return;

			string fileData;

			StreamReader sr = new StreamReader(dataFilePath);

			for(int i=0;i<1000;i++)
			{
				try
				{
					fileData = sr.ReadLine();

					if(fileData==null)
						break;
				
					// If the configured separator yields only one field, the line is split on
					// commas instead.
					string[] fileParts = fileData.Split(App.DataSeperator.ToCharArray());
                    
                    //There is a fix for PPC that allows comma's for other sep.
                    if (fileParts.Length == 1)
                        fileParts = fileData.Split(new char[] { ',' });

					if(fileParts.GetUpperBound(0) >= 5)
					{
						string typeName = fileParts[1];
						if(typeName != "Other")
						{
							try
							{
								// Fields are index, quantity type name, unit symbol, SI value,
								// fraction denominator and display-as-decimal flag; the index in
								// field 0 is ignored and the values are created non-editable.
								lstData.Items.Add(
									new DimensionalValue(
									Convert.ToDouble(fileParts[3]),
									App.QuantityTypes[typeName].UnitDefinitions[fileParts[2]],
									false,
									Convert.ToInt32(fileParts[4]),
                                    Convert.ToBoolean(fileParts[5])));
							}
							catch
							{
							}

						}
						
						
					}
				}
				catch
				{
					// An error while reading a line stops the load; the values read so far are
					// kept and the results are recalculated.
					break;
				}
			}

			sr.Close();

			RefreshItems();
		}
		/// <summary>
		/// Replaces any existing file with one line per data value, made of its position, quantity
		/// type name, unit symbol, SI value, fraction denominator and display-as-decimal flag
		/// joined by App.DataSeperator.
		/// </summary>
		public void SaveData(string dataFilePath)
		{
			if(File.Exists(dataFilePath))
				File.Delete(dataFilePath);

			StreamWriter sw = new StreamWriter(dataFilePath);

			for(int i = 0;	i < lstData.Items.Count; i++)
			{
				try
				{
					DimensionalValue dv = (DimensionalValue)lstData.Items[i];

					if(dv!=null)
					{
						// Values without a unit definition are not written, so their positions are
						// missing from the file.
						if(dv.UnitDefinition!=null)
						{
							if(dv.Editable)
								dv.Editable=false;
							
							sw.WriteLine(
								i + App.DataSeperator +
								dv.UnitDefinition.QuantityType.Name + App.DataSeperator +
								dv.UnitDefinition.Symbol + App.DataSeperator +
								dv.SIValue + App.DataSeperator +
								dv.fractionDenominator + App.DataSeperator + 
                                dv.DisplayAsDecimal);
						}
					}	
				}
				catch(Exception ex)
				{
					// The first error shows a message and stops writing; the lines already written
					// are kept when the writer is closed.
					MessageBox.Show("Error Saving Statistics Data:" + ex.Message,App.Title);
					break;
				}
			}
			sw.Close();
		}

		private void FireConvertValue(object sender, EventArgs e)
		{
			if (ConvertValue != null)
				ConvertValue(sender, e);
		}

		/// <summary>
		/// Writes a text report of the fifteen results, in the same order they were created,
		/// followed by the data values numbered from 1. Nothing is written for an empty data list,
		/// and any error ends the report silently.
		/// </summary>
		public void FormatAndSave(StreamWriter sw)
		{
			try
			{
				if(lstData.Items.Count>0)
				{
					sw.WriteLine("Results:");

					int i=0;
					sw.WriteLine("Number of values:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Min:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Max:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Range:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Sum:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Mean:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Geometric Mean:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Median:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Mode:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Avg Abs Dev:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Sum of Sqr Devs:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Variance:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Standard Deviation:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Population Variance:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));
					sw.WriteLine("Population Std Dev:  " + DrawValue.CleanupDisplayText((DimensionalValue)lstResults.Items[i++]));

					sw.WriteLine("Data:");

					for(i=1;i<=lstData.Items.Count;i++)
					{
						try
						{
							// Numbering starts at 1, so line i shows the data item at zero-based
							// position i-1; a value that cannot be formatted is left out.
							sw.WriteLine("  " + (i).ToString() + ": " + DrawValue.CleanupDisplayText((DimensionalValue)lstData.Items[i-1]));
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		#endregion
	}

    /// <summary>
    /// Tally used by GetMode: one SI value and how often it has been seen, starting at 1 for the
    /// occurrence that created it.
    /// </summary>
    public class ModeValue
    {
        public double si;
        public int cnt;

        public ModeValue(double siValue)
        {
            si = siValue;
            cnt = 1;
        }
    }
}
