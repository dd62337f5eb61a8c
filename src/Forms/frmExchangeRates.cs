/*
 * Shows the exchange-rate table from App.LoadExchangeRateList in a grid and lets the user pick a
 * default currency and refresh the rates. The constructor fills both the grid and the currency
 * combo from the same DataTable. Update fetches new rates and, on success, rebinds the grid and
 * redraws the last-update line; closing the form stores a changed default currency and resets the
 * default currency quantity type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace FenveVo.Forms
{
	/// <summary>
	/// Contains only an empty constructor.
	/// </summary>
	class DummyExchangeRates
	{
        #region Constructors 

        public DummyExchangeRates()
		{
		}

        #endregion

	}


    class frmExchangeRates : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGrid;
		/// <summary>
		/// Bound to the grid and replaced wholesale after a successful update; columns 0 and 1 are
		/// read by position when filling the combo.
		/// </summary>
		private System.Data.DataTable rates;
        private System.Windows.Forms.Button btnUpdate;
        private ComboBox cboCurrency;

        public frmExchangeRates()
		{
            this.Text = App.Title;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ClientSize = new System.Drawing.Size(240, 295);

			rates = App.LoadExchangeRateList();
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.dataGrid.Bounds = new System.Drawing.Rectangle(3, 68, 234, 200);
			this.dataGrid.ColumnHeadersVisible = false;
            this.dataGrid.Font = App.Fonts.Regular8;
			this.dataGrid.RowHeadersVisible = false;

			DataGridTableStyle tableStyle = new DataGridTableStyle();
			// The style is applied only when the bound DataTable's TableName is Rates; otherwise
			// the grid falls back to default columns and the widths below are ignored.
			tableStyle.MappingName = "Rates";

			DataGridTextBoxColumn tableColumn = new DataGridTextBoxColumn();
			tableColumn.MappingName  = "Symbol";
			tableColumn.Width = 50;
			tableStyle.GridColumnStyles.Add(tableColumn);

			tableColumn = new DataGridTextBoxColumn();
			tableColumn.MappingName  = "Name";
			tableColumn.Width = 103;
			tableStyle.GridColumnStyles.Add(tableColumn);

			tableColumn = new DataGridTextBoxColumn();
			tableColumn.MappingName  = "Value";
			// Column widths 50 + 103 + 60 = 213 fit inside the 234-pixel grid.
			tableColumn.Width = 60;
			tableStyle.GridColumnStyles.Add(tableColumn);
			
			this.dataGrid.TableStyles.Add(tableStyle);
			
			//Filling the grid with the Raw data table.
			this.dataGrid.DataSource = rates;
			this.Controls.Add(this.dataGrid);

			this.btnUpdate = new System.Windows.Forms.Button();
			this.btnUpdate.Bounds = new System.Drawing.Rectangle(160, 270, 76, 19);
			this.btnUpdate.Text = "Update";
            this.btnUpdate.Font = App.Fonts.Bold8;
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			this.btnUpdate.BackColor = System.Drawing.SystemColors.Control;
			
			this.Controls.Add(this.btnUpdate);


            this.cboCurrency = new ComboBox();
            this.cboCurrency.Bounds = new System.Drawing.Rectangle(4, 20, 232, 30);
            this.cboCurrency.DropDownStyle = ComboBoxStyle.DropDownList;

            // add the list of currencies
            for (int i = 0; i < rates.Rows.Count; i++)
            {
                // Each entry is the formatted code from column 1, a separator, then column 0; the
                // row matching DefaultCurrencyCode is selected, and if none matches the combo
                // stays unselected.
                this.cboCurrency.Items.Add(App.FormatCurrencySymbolWithCode(rates.Rows[i][1].ToString()) + "  -  " + rates.Rows[i][0].ToString());
                if(rates.Rows[i][1].ToString() == App.Settings.DefaultCurrencyCode)
                    this.cboCurrency.SelectedIndex = cboCurrency.Items.Count - 1;
            }

            this.Controls.Add(this.cboCurrency);

		}

        protected override void OnPaint(PaintEventArgs e)
        {
            App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Currency Exchange Rates", 1, 50, 238, 242);
            App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Default Currency", 1, 1, 238, 45);

            // A stored DateTime.MinValue means rates were never updated, shown as none.
            e.Graphics.DrawString("Last update: " + 
                (App.Settings.LastExchangeRateUpdateDate == System.DateTime.MinValue ? "none" : 
                App.Settings.LastExchangeRateUpdateDate.ToShortDateString()), App.Fonts.Regular9, App.Brushes.Black, 3, 272);
            base.OnPaint(e);
        }

        /// <summary>
        /// Only a selection that differs from the stored code is saved; an empty selection leaves
        /// settings untouched.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (cboCurrency.SelectedItem != null)
            {
                string sCurrency = cboCurrency.SelectedItem.ToString();
                // Depends on the output of FormatCurrencySymbolWithCode starting with the
                // three-character code.
                sCurrency = sCurrency.Substring(0, 3); // keep only the currency code

                if (App.Settings.DefaultCurrencyCode != sCurrency)
                {
                    App.Settings.DefaultCurrencyCode = sCurrency;
                    App.Settings.SaveSettings(App.ApplicationSettingsPath + @"\Settings");

                    // UnitDefinitions is keyed by the same formatted string used for the combo
                    // entries.
                    App.QuantityTypes.ResetDefaultCurrency(App.UnitDefinitions[App.FormatCurrencySymbolWithCode(sCurrency)]);

                }
            }

            base.OnClosing(e);
        }

        private void btnUpdate_Click(object sender, System.EventArgs e)
		{
            App.PushCursor();
            // GetExchangeRatesFromWeb reports success as a bool; on false nothing is reloaded and
            // no message appears, but the cursor is still popped.
            if (App.GetExchangeRatesFromWeb())
            {
                rates = App.LoadExchangeRateList();
				dataGrid.DataSource = rates;
                App.QuantityTypes.LoadCurrencies();

                // Paints directly instead of invalidating: the white rectangle from x 3 to 158
                // covers the old date text drawn at y 272, stopping short of the Update button at
                // x 160.
                Graphics graphics = this.CreateGraphics();
                graphics.FillRectangle(App.Brushes.White, 3, 270, 155, 19);

                graphics.DrawString("Last update: " + 
                    (App.Settings.LastExchangeRateUpdateDate == System.DateTime.MinValue ? "none" : 
                    App.Settings.LastExchangeRateUpdateDate.ToShortDateString()), App.Fonts.Regular9, App.Brushes.Black, 3, 272);
                MessageBox.Show("Exchange rate update is complete.", "Update Complete");
                graphics.Dispose();
            }
            App.PopCursor();

		}
	}
}
