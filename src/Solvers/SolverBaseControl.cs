/*
 * Base for solver controls. It shows a keypad of field names beside a list box that holds each
 * field's value, and a pad press copies the main display's value into the chosen field once
 * subclass checks pass. Subclasses fill Fields with InitFields and InitField and set SolverType
 * before calling InitControls, which builds the pad and list and then loads values saved earlier.
 * Each field's index in Fields is also its SolverIndex and its row in lstData, and most methods
 * rely on those three matching. SpecifiedFields holds the indices of user-set fields, newest
 * first, with -1 marking an empty slot, and SaveValues and ReadValues keep values in a text file
 * for each solver.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using FenveVo.Controls;
using FenveVo.Enums;
using FenveVo.Forms;

namespace FenveVo.Solvers 
{
	public abstract class SolverBaseControl : Control
	{
		/// <summary>
		/// Used by ValidateFieldBound and CheckOperatorText to choose the comparison and the
		/// wording of the error message.
		/// </summary>
		protected enum CheckOperator {GT, GE, LT, LE};

		// Indicates whether the read-only warning should be displayed if someone tries to specify a read-only field.
		public bool ShowReadOnlyWarning = true;
		
		// Holds a local copy of the full path name of the data file.
		protected string dataFilePath = App.ApplicationSettingsPath + @"\SolverData.txt";

		/// <summary>
		/// Set by InitFields and can be smaller than Fields.Length; when above zero, SaveValues
		/// writes only the first fieldCount fields.
		/// </summary>
		private int fieldCount;
	
		public SolverBaseControl()
		{
		}

		#region Control Setup
		
		/// <summary> 
		/// Initializes the Member arrays. Use this version for controls that
		/// need to resize their arrays.
		/// </summary>
		protected void InitFields(int fc, int totalFieldCount)
		{
			// Fields must already exist here. The existing fields are copied into a new array of
			// totalFieldCount slots. If the new array is smaller, the break stops the copy at its
			// last slot; for example, 5 fields and a total of 3 copies indices 0 to 2.
			SolverField[] tempFields = new SolverField[totalFieldCount];
			
			for (int i = 0; i < Fields.Length; ++i)
			{
				tempFields[i] = Fields[i];
				if (i >= tempFields.Length - 1)
				{
					break;
				}
			}
			
			this.fieldCount = fc;
			Fields = tempFields;
		}
		
		/// <summary> 
		/// Initializes the Member arrays.
		/// </summary>
		protected void InitFields(int fc)
		{
			this.fieldCount = fc;
			Fields = new SolverField[fc];
		}
		
		//creates the field, hooks its value-set handler and stores it at the given index
		protected void InitField(int fieldIndex, string name, string symbol, QuantityType requiredQuantityType, bool readOnly)
		{
			// Every field's ValueSet event goes to the subclass's UserSetFieldValue, so that
			// method sees each value set on any field.
			SolverField sf = new SolverField(fieldIndex, name, symbol, requiredQuantityType, readOnly);
			sf.ValueSet +=new SolverFieldValueSet(UserSetFieldValue);
			sf.SolverIndex = fieldIndex;
			Fields[fieldIndex] = sf;
		}

		//creates the field, hooks its value-set handler and stores it at the given index
		protected void InitField(int fieldIndex, string name, string symbol, QuantityType requiredQuantityType, bool readOnly, bool isLabel)
		{
			// Same as the overload above, but also marks the field as a label, which
			// keyPad_ListItemPressed and Fix then ignore.
			SolverField sf = new SolverField(fieldIndex, name, symbol, requiredQuantityType, readOnly);
			sf.ValueSet +=new SolverFieldValueSet(UserSetFieldValue);
			sf.SolverIndex = fieldIndex;
			sf.ThisIsALabel = isLabel;
			Fields[fieldIndex] = sf;
		}

		/// <summary>
		/// Replaces the pad with one of memberCnt rows, keeping the old pad's image name. The list
		/// is placed right of the new pad within a 240-pixel width, and the pad is shifted up to
		/// match the list's scroll; for example, ItemHeight 20 and TopIndex 3 give Top = -60.
		/// </summary>
		protected void UpdateListKeyPad(int memberCnt)
		{
			this.keyPad.Dispose();
			keyPad = new CalcListImagePad(this,keyPad.listImageName, memberCnt);	
			keyPad.ListItemPressed +=new ListImagePadEventHandler(keyPad_ListItemPressed);
			keyPad.Location = new Point(0,0);
			lstData.Bounds = new Rectangle(keyPad.Right,0, (240 - keyPad.Width), this.Height);
			keyPad.Top = -(keyPad.ItemHeight * lstData.TopIndex );
			this.Invalidate();
		}

		protected void InitControls()
		{
			string listImageName = Names.GetBareName(this.SolverType);
			// This replaces the default path from the field initializer, so each solver type reads
			// and writes its own file, named from its bare name.
			dataFilePath = App.ApplicationSettingsPath + @"\" + listImageName + ".txt";

			// The estimator types build the pad from Fields, so Fields must be filled before
			// InitControls runs; the other types build it from the image name alone.
			switch (SolverType)
			{
				case FenveVo.Enums.Solvers.EstimatorRoll:
				case FenveVo.Enums.Solvers.EstimatorTrim:
				case FenveVo.Enums.Solvers.EstimatorStuds:
				case FenveVo.Enums.Solvers.EstimatorGeneralLength:
				case FenveVo.Enums.Solvers.EstimatorWallPaper:
				case FenveVo.Enums.Solvers.EstimatorDrywall:
				case FenveVo.Enums.Solvers.EstimatorPlywood:
				case FenveVo.Enums.Solvers.EstimatorGeneralLengthWidth:
				case FenveVo.Enums.Solvers.EstimatorPrimer:
				case FenveVo.Enums.Solvers.EstimatorPaint:
				case FenveVo.Enums.Solvers.EstimatorStain:
				case FenveVo.Enums.Solvers.EstimatorGeneralArea:
				case FenveVo.Enums.Solvers.EstimatorConcrete:
				case FenveVo.Enums.Solvers.EstimatorRock:
				case FenveVo.Enums.Solvers.EstimatorMulch:
				case FenveVo.Enums.Solvers.EstimatorGeneralVolume:
				case FenveVo.Enums.Solvers.EstimatorBricks:
				case FenveVo.Enums.Solvers.EstimatorBlocks:
				case FenveVo.Enums.Solvers.EstimatorCarpet:
				case FenveVo.Enums.Solvers.EstimatorTile:
					keyPad = new CalcListImagePad(this,listImageName, this.Fields);
					break;
				default:
					keyPad = new CalcListImagePad(this,listImageName);
					break;
			}

			keyPad.ListItemPressed +=new ListImagePadEventHandler(keyPad_ListItemPressed);
			keyPad.Location = new Point(0,0);
			
			this.lstData = new DimensionalValueListBox();
			this.lstData.AllowAutoPaste = false;
			this.lstData.RemoveOnClear = false;
			this.Controls.Add(this.lstData);
			this.lstData.ConvertValue += new EventHandler(lstData_ConvertValue);
			this.lstData.PasteValue += new EventHandler(lstData_PasteValue);
			this.lstData.RecallUnits += new EventHandler(lstData_RecallUnits);
			this.lstData.ClearAllValues +=new EventHandler(lstData_ClearAllValues);
			this.lstData.ClearValue +=new EventHandler(lstData_ClearValues);
			this.lstData.BackColor = Color.White;
			this.lstData.NumberedList = false;
			this.lstData.Click +=new EventHandler(FieldValue_Click);
			this.lstData.Visible = true;
			this.lstData.ScrollChanged +=new EventHandler(PositionKeypad);
			
			lstData.Bounds = new Rectangle(keyPad.Right,0, (240 - keyPad.Width), this.Height);

			// Adds one blank value per field in index order, which sets up the match between list
			// row and field index. The first field becomes active unless a subclass already chose
			// one.
			for (int i = 0; i < Fields.Length; ++i)
			{
				DimensionalValue thisValue = new DimensionalValue(0, null, false);
				Fields[i].DimensionalValue = thisValue;  //A blank DimensionalValue is the default
				lstData.Items.Add(thisValue);
											
				if ((i==0) && (ActiveField == null))
				{
					lstData.SelectedIndex = i;
					ActiveField = Fields[i];
				}
			}
			
			// Runs after the blanks are in place, so any values read from the file replace them in
			// both the field and the list.
			ReadValues();
		}
		protected override void OnResize(EventArgs e)
		{
			ResizeSolverControls();

			base.OnResize(e);
		}

		#endregion

		/// <summary>
		/// Listeners added here are invoked from lstData_ConvertValue when the list box raises
		/// ConvertValue.
		/// </summary>
		private EventHandler convertValueHandler;
		public event EventHandler ConvertValue
		{
			add{convertValueHandler+=value;}
			remove{convertValueHandler-=value;}
		}

		#region Properties
	
		public string Name 
		{
			get{return Names.GetName(this.SolverType);}
		}
		#endregion

		#region Events
		/// <summary>
		/// The bounds check keeps the list's selection from indexing past Fields. When nothing is
		/// selected (-1), ActiveField stays as it was.
		/// </summary>
		protected void FieldValue_Click(object sender, EventArgs e)
		{
			App.KeyClick();
			
			if (lstData.SelectedIndex > -1 && lstData.SelectedIndex < lstData.Items.Count)  //Protects from trying to access members or lines not on this control
			{
				ActiveField = Fields[lstData.SelectedIndex];
			}
		}
		#endregion
			
		#region Members
		#region Private Members
		#endregion
	
		#region Protected Members
		protected DimensionalValueListBox lstData;

		protected CalcListImagePad keyPad;

		#endregion
		#endregion
		
		#region Events
		/// <summary>
		/// Handles a pad row press. Label rows return at once, with no event raised. Otherwise the
		/// pressed row becomes the active field and, depending on state, the active value is
		/// recalled, a read-only warning is shown, or the main display's value is stored once both
		/// the quantity-type check and the subclass check pass.
		/// </summary>
		protected void keyPad_ListItemPressed(object sender, ListImagePadEventArgs e)
		{
			if (Fields[e.SelectedListItem].ThisIsALabel)
			{
				return;
			}
			App.MainDisplay.XValue.Editable = false;

			// The fixed field is set again with its own current value before any other field takes
			// a new value.
			if (FixField != null)
			{
				FixField.SetFieldValue(FixField.DimensionalValue);
			}

			try
			{
				// If the index can't be selected, the catch leaves no selection and no active
				// field, so none of the branches below runs.
				lstData.SelectedIndex = e.SelectedListItem;
				ActiveField = Fields[e.SelectedListItem];
			}
			catch
			{
				lstData.SelectedIndex = -1;
				ActiveField = null;
			}

			if (ActiveField != null)
			{
				if (App.recallPressed)
				{
					Recall();
				}
				else if (ActiveField.ReadOnly)
				{
					if (this.ShowReadOnlyWarning)
						MessageBox.Show("'" + ActiveField.Name + "' cannot be specified.", "Read-only Field",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
				}
				else if (	(App.ValidateQuantityType(App.MainDisplay.XValue,ActiveField.RequiredQuantityType)) 
							&& (UserFieldValueIsValid(ActiveField,App.MainDisplay.XValue))
						)
				{
					ActiveField.SetFieldValue(App.MainDisplay.XValue);
					App.MainDisplay.XValue.Editable = false;
					App.MainDisplay.InvalidateRegion(FenveVo.Enums.CalcImageDisplayRegions.XValue);
					App.MainDisplay.InvalidateRegion(FenveVo.Enums.CalcImageDisplayRegions.UnitType);
				}
			}
			// Raised after every non-label press, whether or not a value was stored.
			OnListItemPressed(new EventArgs());
		}

		private EventHandler listItemPressedHandler;
		public event EventHandler ListItemPressed
		{
			add{listItemPressedHandler+=value;}
			remove{listItemPressedHandler-=value;}
		}
		protected virtual void OnListItemPressed(EventArgs e)
		{
			if(listItemPressedHandler!=null)
				listItemPressedHandler(this,e);
		}
		
		/// <summary>
		/// Shifts every entry one slot later and puts newIndex first. The field pushed off the end
		/// loses UserSet. For example, with length 3, [1,7,2] becomes [9,1,7] when 9 is pushed, and
		/// field 2's UserSet is cleared. Duplicates are not checked.
		/// </summary>
		protected void PushSpecifiedField(int newIndex)
		{
			for (int i = this.SpecifiedFields.Length - 1; i > 0 ; --i)
			{
				//the new index is post-fixed when it is specified
				if (i == this.SpecifiedFields.Length - 1 && this.SpecifiedFields[i] != -1)
					this.Fields[this.SpecifiedFields[i]].UserSet = false;
				this.SpecifiedFields[i] = this.SpecifiedFields[i - 1];
			}
			this.SpecifiedFields[0] = newIndex;
		}

		/// <summary>
		/// Removes only the first entry equal to removeIndex, clears that field's UserSet, shifts
		/// later entries forward and puts -1 in the last slot; for example, [1,7,2] becomes
		/// [1,2,-1] when 7 is removed. If no entry matches, nothing changes.
		/// </summary>
		protected void RemoveSpecifiedField(int removeIndex)
		{
			//the new index is post-fixed when it is specified
			for (int i = 0; i < this.SpecifiedFields.Length; ++i)
			{
				if (this.SpecifiedFields[i] == removeIndex)
				{
					this.Fields[this.SpecifiedFields[i]].UserSet = false;
					for (int s = i; s < (this.SpecifiedFields.Length - 1); ++s)
					{
						this.SpecifiedFields[s] = this.SpecifiedFields[s + 1];
					}
					this.SpecifiedFields[this.SpecifiedFields.Length - 1] = -1;
					return;
				}
			}
		}
		
		/// <summary>
		/// Returns true when the slot doesn't hold removeField, or when the user answers anything
		/// but No, in which case removeField is taken out of that slot. It returns false only when
		/// the user declines. specifiedFieldsPosition must be within the array.
		/// </summary>
		protected bool CheckForAndRemoveSpecifiedField(
			SolverField newField,
			SolverField removeField,
			int specifiedFieldsPosition)
		{
			if (this.SpecifiedFields[specifiedFieldsPosition] == removeField.SolverIndex)
			{
				if (
					MessageBox.Show(
					"Setting '" + newField.Name + "' will clear the setting for '" + removeField.Name + "'." + "\n\r\n\r"
					+ "Would you like to continue?"
					,"Verify Field Set"
					,MessageBoxButtons.YesNo
					,MessageBoxIcon.Warning
					,MessageBoxDefaultButton.Button1)
					!= DialogResult.No)
				{
					this.Fields[this.SpecifiedFields[specifiedFieldsPosition]].UserSet = false;
					for (int i = specifiedFieldsPosition; i < (this.SpecifiedFields.Length - 1); ++i)
					{
						this.SpecifiedFields[i] = this.SpecifiedFields[i + 1];
					}
					this.SpecifiedFields[this.SpecifiedFields.Length - 1] = -1;
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Each phrase has a leading and trailing space, because it is joined between other text in
		/// the bound messages.
		/// </summary>
		protected string CheckOperatorText(CheckOperator checkOperator)
		{
			switch (checkOperator)
			{
				case CheckOperator.GT:
					return " greater than ";
				case CheckOperator.GE:
					return " greater than or equal to ";
				case CheckOperator.LT:
					return " less than ";
				case CheckOperator.LE:
					return " less than or equal to ";
				default:
					return "[error]";
			}
		}

		/// <summary>
		/// The comparison uses the value's SIValue, so boundVal must be given in SI units. An
		/// operator not listed leaves the value valid. The user is told why a value failed, and the
		/// caller only gets the result.
		/// </summary>
		protected bool ValidateFieldBound(SolverField field, DimensionalValue newVal, double boundVal, CheckOperator checkOperator)
		{
			bool valueIsValid = true;

			switch (checkOperator)
			{
				case CheckOperator.GT:
					valueIsValid = (newVal.SIValue > boundVal);
					break;
				case CheckOperator.GE:
					valueIsValid = (newVal.SIValue >= boundVal);
					break;
				case CheckOperator.LT:
					valueIsValid = (newVal.SIValue < boundVal);
					break;
				case CheckOperator.LE:
					valueIsValid = (newVal.SIValue <= boundVal);
					break;
			}

			if (!valueIsValid)
			{
				MessageBox.Show(
					"'" + field.Name + "' must be " + CheckOperatorText(checkOperator) + boundVal.ToString() + ".", 
					"Invalid Value",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
			}

			return valueIsValid;
		}

		/// <summary>
		/// Same check, but the message shows boundValText instead of the number, so the bound can
		/// be written in friendlier terms.
		/// </summary>
		protected bool ValidateFieldBound(SolverField field, DimensionalValue newVal, double boundVal, string boundValText, CheckOperator checkOperator)
		{
			bool valueIsValid = true;

			switch (checkOperator)
			{
				case CheckOperator.GT:
					valueIsValid = (newVal.SIValue > boundVal);
					break;
				case CheckOperator.GE:
					valueIsValid = (newVal.SIValue >= boundVal);
					break;
				case CheckOperator.LT:
					valueIsValid = (newVal.SIValue < boundVal);
					break;
				case CheckOperator.LE:
					valueIsValid = (newVal.SIValue <= boundVal);
					break;
			}

			if (!valueIsValid)
			{
				MessageBox.Show(
					"'" + field.Name + "' must be " + CheckOperatorText(checkOperator) + boundValText + ".", 
					"Invalid Value",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
			}

			return valueIsValid;
		}

		/// <summary>
		/// Any answer other than No removes the incompatible field from SpecifiedFields, which also
		/// clears its UserSet, and returns true.
		/// </summary>
		protected bool PromptToClearIncompatibleField(SolverField settingField, SolverField incompatibleField)
		{
			if (
				MessageBox.Show(
				"The specified value for '" + settingField.Name + "' is incompatible with the previous setting for '" + incompatibleField.Name + "'." + "\n\r\n\r"
				+ "Would you like to clear the value for '" + incompatibleField.Name + "'?"
				, "Incompatible Value"
				,MessageBoxButtons.YesNo
				,MessageBoxIcon.Warning
				,MessageBoxDefaultButton.Button1)
				!= DialogResult.No)
			{
				RemoveSpecifiedField(incompatibleField.SolverIndex);
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region Public Members
		/// <summary>
		/// Indexed the same as lstData rows and each field's SolverIndex.
		/// </summary>
		public SolverField[] Fields;
		
		/// <summary>
		/// Set by list clicks and pad presses. It can be null after a failed pad selection, and the
		/// methods below check for that.
		/// </summary>
		public SolverField ActiveField;
		/// <summary>
		/// Indicates which of the solver's fields has been specified for "fix."
		/// </summary>
		public SolverField FixField;

		/// <summary>
		/// Passed to frmSchematic by Diagram; subclasses are expected to fill it.
		/// </summary>
		protected string[] SchematicFiles;

		/// <summary>
		/// Entries are field indices or -1. Clear and ClearItem put -1 in place, but unlike
		/// RemoveSpecifiedField, ClearItem does not shift the remaining entries.
		/// </summary>
		protected int[] SpecifiedFields;

		public FenveVo.Enums.Solvers SolverType;

		public void UpdateFormats()
		{
			this.lstData.UpdateFormats();
			this.lstData.Refresh();
		}

		/// <summary>
		/// Does nothing without an active field or with a null value. Otherwise App.RecallValue
		/// gets the field's value.
		/// </summary>
		public virtual void Recall()
		{
			if (this.ActiveField != null)
			{
				DimensionalValue thisValue = this.ActiveField.DimensionalValue;
				if (thisValue != null)
				{
					App.RecallValue(thisValue);
				}
			}
		}
		
		/// <summary>
		/// Refreshes the list's number formats before the normal repaint.
		/// </summary>
		public override void Refresh()
		{
			this.UpdateFormats();
			base.Refresh();
		}

		/// <summary>
		/// Acts only on a non-label, writable active field whose value has units. On a new field,
		/// the old FixField gets FixFieldValue first and then the new one does. Pressing Fix again
		/// on the current FixField calls FixFieldValue and leaves no fixed field.
		/// </summary>
		public void Fix()
		{
			if (this.ActiveField != null && this.ActiveField.ThisIsALabel)
			{
				return;
			}
			//Once the DimensionalValue is removed, all that's necessary is to dereference the control.
			if (ActiveField != null)
			{
				if (!ActiveField.ReadOnly)
				{
					if (ActiveField.DimensionalValue != null && ActiveField.DimensionalValue.UnitDefinition != null)
					{
						if (this.FixField != this.ActiveField)
						{
							if (this.FixField != null)
							{
								this.FixField.FixFieldValue();
							}

							this.FixField = this.ActiveField;
							this.FixField.FixFieldValue();
						}
						else
						{
							FixField.FixFieldValue();
							FixField = null;
						}
					}
				}
				else
				{
					MessageBox.Show("'" + ActiveField.Name + "' cannot be fixed.", "Read-only Field",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
				}
			}
		}

		/// <summary>
		/// Shows the schematic form modally and disposes it once it closes.
		/// </summary>
		public void Diagram()
		{
			Form frmScheme = new frmSchematic(this.Name,this.SchematicFiles);
			frmScheme.ShowDialog();
			frmScheme.Dispose();
		}

		/// <summary>
		/// Empties only the selected row. Its index is cleared in SpecifiedFields, its unit is kept
		/// in LastUnitDefinition so it can still be saved, and a blank value is put back at the
		/// same index so rows and fields stay matched.
		/// </summary>
		public virtual void ClearItem()
		{
			if (this.lstData.SelectedItem != null)
			{
				int newIndex = this.lstData.SelectedIndex;

				if (newIndex >= 0)
				{
					try
					{
						// The catch covers SpecifiedFields being null for solvers that don't use
						// it.
						for (int i = 0; i < this.SpecifiedFields.Length; ++i)
						{
							if (this.SpecifiedFields[i] == newIndex)
							{
								this.SpecifiedFields[i] = -1;
							}
						}
					}
					catch
					{
					}
					SolverField sf = this.Fields[newIndex];
					if (sf.DimensionalValue != null && sf.DimensionalValue.UnitDefinition != null)
					{
						sf.LastUnitDefinition = sf.DimensionalValue.UnitDefinition;
					}
					lstData.Items.Remove(lstData.SelectedItem);
					DimensionalValue blankValue = new DimensionalValue(0,null,false);
					sf.DimensionalValue = blankValue;														
					lstData.Items.Insert(newIndex,blankValue);
					lstData.SelectedIndex = newIndex;	

					sf.UserSet = false;
					sf.UserFix = false;
				}
			}
		}
		

		/// <summary>
		/// With confirmations on, button index 1 ("Cancel") stops the clear. Otherwise all
		/// specified indices, the fix and every value are reset. Each field's unit is kept first,
		/// and the list is rebuilt with one blank per field.
		/// </summary>
		public virtual void Clear()
		{
			bool approved = true;
			if (App.Settings.ConfirmClears)
			{
				int dialogResult = App.QuestionDialog("Select clear action.",
					"Confirm Clear",0,1,new string[]{"Clear All","Cancel"});
				if (dialogResult == 1)
				{
					approved = false;
				}
			}
			if (approved)
			{
				try
				{
					for (int i = 0; i < this.SpecifiedFields.Length; ++i)
					{
						this.SpecifiedFields[i] = -1;
					}
				}
				catch
				{
				}
	
				this.FixField = null;
			
				lstData.Items.Clear();

				for (int i = 0; i < Fields.Length; ++i)
				{
					DimensionalValue blankValue = new DimensionalValue(0,null,false);
					lstData.Items.Add(blankValue);
					
					SolverField sf = Fields[i];
					if (sf.DimensionalValue != null && sf.DimensionalValue.UnitDefinition != null)
					{
						sf.LastUnitDefinition = sf.DimensionalValue.UnitDefinition;
					}
					sf.DimensionalValue = blankValue;
					sf.UserSet = false;
					sf.UserFix = false;
				}
				ResizeSolverControls();
			}

		}
		
		/// <summary>
		/// Unlike the fixed 240 width used in setup, this sizes the list from the control's current
		/// width, then aligns the pad with the list's scroll.
		/// </summary>
		public virtual void ResizeSolverControls()
		{
			lstData.Bounds = new Rectangle(
				keyPad.Right,0, 
				(this.Width - keyPad.Width), this.Height);
			keyPad.Top = -(keyPad.ItemHeight * lstData.TopIndex);
		}

		/// <summary>
		/// Blanks every field that isn't user-set, keeping its unit. The row is replaced at the
		/// same index so the list stays matched to Fields.
		/// </summary>
		protected void ClearUnspecifiedFields()
		{
			for (int i = 0; i < Fields.Length; ++i)
			{
				SolverField sf = Fields[i];
				if (!sf.UserSet)  //Not specified, so clear the DimensionalValue
				{
					DimensionalValue blankValue = new DimensionalValue(0,null,false);
					if (sf.DimensionalValue != null && sf.DimensionalValue.UnitDefinition != null)
					{
						sf.LastUnitDefinition = sf.DimensionalValue.UnitDefinition;
					}
					sf.DimensionalValue = blankValue;
					lstData.Items.RemoveAt(i);											
					lstData.Items.Insert(i,blankValue);
				}						
			}
		}
		
		/// <summary>
		/// A user-set field whose value is null or has no unit loses UserSet. For example, after
		/// the list box clears a value, that field is no longer counted as specified.
		/// </summary>
		protected void UpdateUserSetValues()
		{
			foreach (SolverField sf in this.Fields)
			{
				if (sf.UserSet)
				{
					bool keepUserSet = false;
					if (sf.DimensionalValue != null)
					{
						if (sf.DimensionalValue.UnitDefinition != null)
						{
							keepUserSet = true;
						}
					}
					sf.UserSet = keepUserSet;

				}
			}
		}

		/// <summary>
		/// Reads at most one line per field. Fields are split on App.DataSeperator, or on commas if
		/// that gives only one part. Lines with five or more parts are value records, and shorter
		/// ones are "LastUnitsUsed" unit records.
		/// </summary>
		public virtual void ReadValues()
		{
			if (System.IO.File.Exists(this.dataFilePath))
			{
				System.IO.StreamReader input= new System.IO.StreamReader(dataFilePath);
				string buffer;
				for(int i = 0; i <= Fields.GetUpperBound(0); ++i)
				{
					try
					{			
						buffer = input.ReadLine();
						if (buffer == null)
						{
							break;
						}
						string[] bufferParts = buffer.Split(App.DataSeperator.ToCharArray());
						if (bufferParts.Length == 1) //then the whole line isn't there, try comas
						{
							bufferParts = buffer.Split(',');
						}
						if (bufferParts.GetUpperBound(0) >= 4)
						{
							string qt = bufferParts[2];
							// Records whose quantity type is "Other" are skipped without stopping
							// the read.
							if (qt != "Other")
							{
								try
								{
									int fieldIndex = Convert.ToInt32(bufferParts[0]);
									// A five-part record has its index reduced by one; records of
									// seven parts, as SaveValues writes, use the index as stored.
									if (bufferParts.Length == 5)
									{
										fieldIndex -= 1;
									}
									string fieldName = bufferParts[1];
									string unitsCode = bufferParts[3];
									double fieldValue = Convert.ToDouble(bufferParts[4]);
									// Longer records also carry the fraction denominator and the
									// decimal-display flag, in parts 5 and 6.
									if (bufferParts.Length > 5)
									{
										Fields[fieldIndex].SetFieldValue(new DimensionalValue(fieldValue, App.QuantityTypes[qt].UnitDefinitions[unitsCode],false,Convert.ToInt32(bufferParts[5]),Convert.ToBoolean(bufferParts[6])));
									}
									else
									{
										Fields[fieldIndex].SetFieldValue(new DimensionalValue(fieldValue, App.QuantityTypes[qt].UnitDefinitions[unitsCode],false));
										Fields[fieldIndex].DimensionalValue.SetValueForCurrentUnits(fieldValue,true);
									}
								}
								catch
								{
									// Any parse or lookup failure in a value record stops reading
									// the rest of the file.
									break;
								}
							}
						}
						else
						{
							try
							{
								int fieldIndex = Convert.ToInt32(bufferParts[0]);
								// A failure in a unit record is ignored, and reading goes on with
								// the next line.
								if (bufferParts[1] == "LastUnitsUsed")
								{
									Fields[fieldIndex].LastUnitDefinition = App.QuantityTypes[bufferParts[2]].UnitDefinitions[bufferParts[3]];
								}

							}
							catch
							{
								//no luck
							}
						}
					}
					catch{break;}
				}
				input.Close();
			}
	
		}

		/// <summary>
		/// Deletes and rewrites the whole file. A user-set field with units gets a seven-part
		/// record: index, name, quantity type, unit symbol, SI value, fraction denominator and
		/// decimal flag. Other fields get a four-part "LastUnitsUsed" record.
		/// </summary>
		public virtual void SaveValues()
		{
			if (System.IO.File.Exists(this.dataFilePath))
			{
				System.IO.File.Delete(this.dataFilePath);
			}
			
			System.IO.StreamWriter output = new System.IO.StreamWriter(dataFilePath);
			for(int i = 0; i <= Fields.GetUpperBound(0); ++i)
			{
				if ((fieldCount > 0) && (i >= fieldCount))
				{
					break;
				}
				try
				{
					DimensionalValue thisDV = Fields[i].DimensionalValue;
					if (Fields[i].UserSet)
					{
						
						if (	(thisDV != null) 
							&& (thisDV.UnitDefinition != null)						
							)
						{
							// Editing on the value is switched off before it is saved.
							if (thisDV.Editable)
							{
								thisDV.Editable = false;
							}
							output.WriteLine(
								//Line index
								i.ToString()
								//Seperator
								+App.DataSeperator
								//Field Name - may be useful at some point, but not at present
								+ Fields[i].Name
								//Seperator
								+App.DataSeperator
								//Quantity Type
								+ thisDV.UnitDefinition.QuantityType.Name
								//Seperator
								+App.DataSeperator
								//Unit Definition symbol
								+ thisDV.UnitDefinition.Symbol
								//Seperator
								+App.DataSeperator
								//The calculation value
								+ thisDV.SIValue.ToString()
								//Seperator
								+App.DataSeperator
								+ thisDV.fractionDenominator.ToString()
								//Seperator
								+App.DataSeperator
								+ thisDV.DisplayAsDecimal.ToString()
								);
								//Ends the record.
						}
					}
					else
					{
						// If the current value or its unit is null, the access throws and the
						// catch falls back to the remembered LastUnitDefinition. If neither
						// exists, no line is written.
						try
						{
							//Line index
							output.WriteLine(
								//Line index
								i.ToString()
								//Seperator
								+App.DataSeperator
								+ "LastUnitsUsed"
								//Seperator
								+App.DataSeperator
								//Quantity Type
								+ thisDV.UnitDefinition.QuantityType.Name
								//Seperator
								+App.DataSeperator
								//Unit Definition symbol
								+ thisDV.UnitDefinition.Symbol);
						}
						catch
						{
							try
							{
								if (Fields[i].LastUnitDefinition != null)
								{
									output.WriteLine(
										//Line index
										i.ToString()
										//Seperator
										+App.DataSeperator
										+ "LastUnitsUsed"
										//Seperator
										+App.DataSeperator
										//Quantity Type
										+ Fields[i].LastUnitDefinition.QuantityType.Name
										//Seperator
										+App.DataSeperator
										//Unit Definition symbol
										+ Fields[i].LastUnitDefinition.Symbol);
								}
							}
							catch
							{
								//no luck
							}
						}
					}
				}
				catch
				{
					// A failure on one field skips only that field's record.
					continue;
				}
			}
			output.Close();
		}
		
		/// <summary>
		/// Runs on the list's ScrollChanged, so the pad rows move with the list rows.
		/// </summary>
		public virtual void PositionKeypad(object sender, EventArgs e)
		{
			keyPad.Top = -(keyPad.ItemHeight * lstData.TopIndex);
		}
		#endregion
				
		#region Plymorphic
		#region Abstract Methods
		/// <summary>
		/// Receives the ValueSet event of every field wired in InitField.
		/// </summary>
		protected abstract void UserSetFieldValue(object sender, SolverFieldEventArgs e);

		/// <summary>
		/// Tests the validity of the field value.
		/// </summary>
		/// <returns>Returns true if the value can be set in the field.</returns>
		protected abstract bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal);
		
		/// <summary>
		/// Passes on the list box's original sender, not this control.
		/// </summary>
		public void lstData_ConvertValue(object sender, EventArgs e)
		{
			if (convertValueHandler != null)
				convertValueHandler(sender,e);
		}

		#endregion

		#region Virtual Methods
		/// <summary>
		/// Reads a value from the clipboard if one of the expected type is present. The fixed field
		/// is set again with its own value, as on a pad press. The value is stored only in a
		/// writable active field whose required quantity type matches the pasted unit's and that
		/// passes the subclass check.
		/// </summary>
		private void lstData_PasteValue(object sender, System.EventArgs e)
		{
			DimensionalValue parsedValue = new DimensionalValue();

			try
			{	
				FenveVo.Windows.Forms.IDataObject data = FenveVo.Windows.Forms.Clipboard.GetDataObject();
				if (data.GetDataPresent("SerializableDimensionalValue"))
				{
					SerializableDimensionalValue sdv = (SerializableDimensionalValue)data.GetData("SerializableDimensionalValue");
					parsedValue.CopyValues(sdv);
				}
			}
			catch
			{
			}			
		
			// Same re-set of the fixed field as in keyPad_ListItemPressed.
			if (FixField != null) 
			{                
				this.FixField.SetFieldValue(this.FixField.DimensionalValue);
			}

			if (ActiveField.ReadOnly)
			{
				MessageBox.Show("'" + ActiveField.Name + "' cannot be specified.", "Read-only Field",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
			}
			else
			{
				if (this.ActiveField.RequiredQuantityType == parsedValue.UnitDefinition.QuantityType)
				{
					if (UserFieldValueIsValid(ActiveField, parsedValue))
					{
						ActiveField.SetFieldValue(parsedValue);
						parsedValue.Editable = false;
					}
				}
				else
				{
					MessageBox.Show("Incompatible units");
				}
			}

			// Raised whether or not the paste was stored.
			OnListItemPressed(new EventArgs());
		}
		
		private void lstData_RecallUnits(object sender, System.EventArgs e)
		{
			try
			{
				// Recalls the default unit for the active field's quantity type. Any failure, such
				// as no active field, is ignored.
				App.RecallUnits(App.Settings.GetDefaultUnit(this.ActiveField.RequiredQuantityType));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs after the list clears a value, dropping UserSet from fields left without units.
		/// </summary>
		public virtual void lstData_ClearValues(object sender, System.EventArgs e)
		{
			UpdateUserSetValues();
		}

		public void lstData_ClearAllValues(object sender, System.EventArgs e)
		{
			// Goes through Clear, so the confirmation setting still applies.
			this.Clear();
		}

		/// <summary>
		/// Returns true when the value or its unit is null, and in that case also clears the
		/// field's UserSet and UserFix flags.
		/// </summary>
		protected bool IsFieldDVNull(SolverField sf)
		{
			bool isNull = true;
			if (sf.DimensionalValue != null)
			{
				if (sf.DimensionalValue.UnitDefinition != null)
				{
					isNull = false;
				}
			}
			if (isNull)
			{
				sf.UserFix = false;
				sf.UserSet = false;
			}
	
			return isNull;
		}
	
		#endregion
	
		#endregion
	}
}
