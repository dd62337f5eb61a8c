/*
 * A container control that shows one solver at a time from a fixed list of solver types, and
 * routes presses on a shared top keypad to whichever solver is showing. Each solver control is
 * built the first time it is requested, stored in the slot that matches its position in the type
 * list, and after that only hidden or shown. When a solver is built, its focus, list-item and
 * convert-value events are wired to the main form; which convert handler it gets depends on the
 * set type. Switching solvers resizes the new one to fill the client area, copies its name onto
 * the keypad and raises SolverSelected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using FenveVo.Enums;
using FenveVo.Solvers;
using Advantage = FenveVo;

namespace FenveVo.Controls
{
	/// <summary>
	/// A control for displaying a set of solvers.
	/// </summary>
	public class SolverSet : Control
	{
		#region Class scope constants
		#endregion
		
		#region Class scope variables

		/// <summary>
		/// Shared keypad whose text shows the active solver's name; its key presses are handled
		/// here for as long as this set is subscribed.
		/// </summary>
		private CalcImageKeypad topKeypad;

		/// <summary>
		/// Built solver controls, kept in the same order as solverTypes; a slot stays null until
		/// that solver is first shown.
		/// </summary>
		private SolverBaseControl[] solvers;
		
		/// <summary>
		/// The solver types this set offers; their positions give the indices into solvers and the
		/// indices that menu items carry.
		/// </summary>
		private Advantage.Enums.Solvers[] solverTypes;

		/// <summary>
		/// Starts as None, so the constructor's first ShowSolver call always differs from it,
		/// unless None itself is requested.
		/// </summary>
		private Advantage.Enums.Solvers selectedSolverType = Advantage.Enums.Solvers.None;
		
		/// <summary>
		/// The solver that is showing now; every keypad command is passed to this control.
		/// </summary>
		private SolverBaseControl selectedSolver;

		/// <summary>
		/// Chooses which main-form convert handler new solvers get and which unit-convert type the
		/// convert-units key uses.
		/// </summary>
		public SolverSetTypes SolverSetType = SolverSetTypes.Solvers;
		
		#endregion
		
		#region Class scope events

		public event EventHandler SolverSelected;

		#endregion

		#region Class property

		public Advantage.Enums.Solvers[] SolverTypes
		{
			get { return solverTypes; }
		}

		public SolverBaseControl[] Solvers
		{
			get { return solvers; }
		}

		public SolverBaseControl SelectedSolver
		{
			get { return selectedSolver; }
		}

		/// <summary>
		/// Use this only while the showing solver is an EstimatorBaseControl; for any other solver
		/// the cast throws InvalidCastException.
		/// </summary>
		public EstimatorBaseControl SelectedEstimatorSolver
		{
			get { return (EstimatorBaseControl)selectedSolver; }
		}

		#endregion

		#region Constructor
		

		/// <summary>
		/// SolverSetType is assigned before ShowSolver runs, because LoadSolver reads it to wire
		/// the convert handler of the first solver it builds.
		/// </summary>
		public SolverSet(CalcImageKeypad topKeypad, SolverSetTypes setType, Advantage.Enums.Solvers selectedSolverType, params Advantage.Enums.Solvers[] solverTypes)
		{
			// Set control properties
			this.BackColor = Color.White;

			// Top keypad
			this.topKeypad = topKeypad;
			this.topKeypad.KeypadKeyPressed += new ImageKeypadEventHandler(topKeypad_KeypadKeyPressed);
			
			// Key variables
			this.solverTypes = solverTypes;
			// All slots start null, so solvers are built lazily in LoadSolver.
			this.solvers = new SolverBaseControl[solverTypes.Length];

			// Set the type of solvers
			this.SolverSetType = setType;
			
			// Display the selected solver
			ShowSolver(selectedSolverType);
		}

		#endregion

		#region Control methods

		/// <summary>
		/// Shows the solver requested.
		/// </summary>
		public void ShowSolver(Advantage.Enums.Solvers solverType)
		{
			// Asking for the type that is already showing does nothing, and SolverSelected is not
			// raised again.
			if (this.selectedSolverType != solverType)
			{
				// Hide the previously selected solver
				if (selectedSolver != null)
				{ selectedSolver.Visible = false; }
				
				// Find the control
				int index = FindSolverIndex(solverType);
				// The first request for a type builds the control; later requests reuse the cached
				// one, so its field values survive switching away and back.
				if (solvers[index] == null)
				{ LoadSolver(solverType, index); }
				
				// Set the new solver
				selectedSolver = solvers[index];
				// The type is read back from the control itself rather than taken from the
				// argument.
				selectedSolverType = selectedSolver.SolverType;
				
				// Size the component
				selectedSolver.Bounds = this.ClientRectangle;

				// Adjust the top of the calc display
				topKeypad.Text = this.SelectedSolver.Name;
				
				selectedSolver.Visible = true;

				// Raise the solver selected event
				OnSolverSelected(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the solver selected event.
		/// </summary>
		protected virtual void OnSolverSelected(EventArgs e)
		{
			// Raise the event if there are any receivers
			if (this.SolverSelected != null)
			{ SolverSelected(this, e); }
		}

		/// <summary>
		/// Handles a menu item click.
		/// </summary>
		public void HandleMenuItem_Click(object sender, System.EventArgs e)
		{
			CalcMenuItem mi = (CalcMenuItem)sender;
			// The menu item's index is a position in solverTypes, so the menu has to be built in
			// the same order as the type list given to the constructor.
			ShowSolver(this.solverTypes[mi.index]);
		}
		
		/// <summary>
		/// Finds the index for a given solver type.
		/// </summary>
		private int FindSolverIndex(Advantage.Enums.Solvers solverType)
		{
			// Linear search returning the first match, so if a type is listed twice, the later
			// entry is never shown.
			for (int index = 0; index < this.solverTypes.Length; index++)
			{
				if (this.solverTypes[index] == solverType)
				{ return index; }
			}
			// Not found
			return -1;
		}

		#endregion
		
		#region Painting methods
		
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// Drawn on the container only; a visible solver that fills the client area covers this
			// text.
			DrawText.DrawString(e.Graphics, "Ready for construction!", App.Fonts.Bold10, App.Brushes.Blue, ClientRectangle, Advantage.Enums.ContentAlignment.MiddleCenter, true, false);
			base.OnPaint (e);
		}


		protected override void OnResize(EventArgs e)
		{
			// Keeps the showing solver filling the container as it resizes. Hidden solvers get new
			// bounds when they are next shown, in ShowSolver.
			this.selectedSolver.Bounds = this.ClientRectangle;
			base.OnResize (e);
		}


		#endregion
		
		#region Loaders and locators

		/// <summary>
		/// Loads the requested solver and registers its events according to the type of solver set.
		/// </summary>
		private void LoadSolver(Advantage.Enums.Solvers solverType, int solverIndex)
		{
			// Stays null for any type without a case below.
			SolverBaseControl solver = null;

			switch (solverType)
			{
				// Advanced Solvers
				case Advantage.Enums.Solvers.CircleFall:
					solver = new SolverCircleRiseFall(false);
					break;
				case Advantage.Enums.Solvers.CircleRise:
					solver = new SolverCircleRiseFall(true);
					break;
				case Advantage.Enums.Solvers.Rafters:
					solver = new SolverRafters();
					break;
				case Advantage.Enums.Solvers.Stairs:
					solver = new SolverStairs();
					break;
				case Advantage.Enums.Solvers.TriangleFall:
					solver = new SolverTriangleRiseFall(false);
					break;
				case Advantage.Enums.Solvers.TriangleRise:
					solver = new SolverTriangleRiseFall(true);
					break;

				// Solid solvers
				case Advantage.Enums.Solvers.Circle:
					solver = new SolverCircle();
					break;
				case Advantage.Enums.Solvers.Cone:
					solver = new SolverCone();
					break;
				case Advantage.Enums.Solvers.Cube:
					solver = new SolverCube();
					break;
				case Advantage.Enums.Solvers.Cylinder:
					solver = new SolverCylinder();
					break;
				case Advantage.Enums.Solvers.RectangularBox:
					solver = new SolverRectangularBox();
					break;
				case Advantage.Enums.Solvers.Sphere:
					solver = new SolverSphere();
					break;
				case Advantage.Enums.Solvers.TriangleOblique:
					solver = new SolverTriangleOblique();
					break;
				case Advantage.Enums.Solvers.TriangleRight:
					solver = new SolverTriangleRight();
					break;
				case Advantage.Enums.Solvers.TipCalculator:
					solver = new SolverTip();
					break;
				
				// Financial Solvers
				case Advantage.Enums.Solvers.FinInvestFutureVal:
					solver = new FinInvestFutureVal();
					break;
				case Advantage.Enums.Solvers.FinInvestRequiredOneTime:
					solver = new FinInvestRequiredOneTime();
					break;
				case Advantage.Enums.Solvers.FinInvestRequiredPeriodic:
					solver = new FinInvestRequiredPeriodic();
					break;
				case Advantage.Enums.Solvers.FinLoanGeneral:
					solver = new FinLoanGeneral();
					break;
				case Advantage.Enums.Solvers.FinLoanMonthlyPay:
					solver = new FinLoanMonthlyPay();
					break;

				case Advantage.Enums.Solvers.EstimatorRoll:
					solver = new EstimatorRoll();
					break;
				case Advantage.Enums.Solvers.EstimatorTrim:
					solver = new EstimatorBoard();
					break;
				case Advantage.Enums.Solvers.EstimatorStuds:
					solver = new EstimatorStuds();
					break;
				case Advantage.Enums.Solvers.EstimatorGeneralLength:
					solver = new EstimatorGeneralLength();
					break;
				case Advantage.Enums.Solvers.EstimatorWallPaper:
					solver = new EstimatorWallPaper();
					break;
				case Advantage.Enums.Solvers.EstimatorDrywall:
					solver = new EstimatorDrywall();
					break;
				case Advantage.Enums.Solvers.EstimatorPlywood:
					solver = new EstimatorPlywood();
					break;
				case Advantage.Enums.Solvers.EstimatorGeneralLengthWidth:
					solver = new EstimatorGeneralLengthWidth();
					break;
				case Advantage.Enums.Solvers.EstimatorPrimer:
					solver = new EstimatorPrimer();
					break;
				case Advantage.Enums.Solvers.EstimatorPaint:
					solver = new EstimatorPaint();
					break;
				case Advantage.Enums.Solvers.EstimatorStain:
					solver = new EstimatorStain();
					break;
				case Advantage.Enums.Solvers.EstimatorGeneralArea:
					solver = new EstimatorGeneralArea();
					break;
				case Advantage.Enums.Solvers.EstimatorConcrete:
					solver = new EstimatorConcrete();
					break;
				case Advantage.Enums.Solvers.EstimatorRock:
					solver = new EstimatorRock();
					break;
				case Advantage.Enums.Solvers.EstimatorMulch:
					solver = new EstimatorMulch();
					break;
				case Advantage.Enums.Solvers.EstimatorGeneralVolume:
					solver = new EstimatorGeneralVolume();
					break;
				case Advantage.Enums.Solvers.EstimatorBlocks:
					solver = new EstimatorBlocks();
					break;
				case Advantage.Enums.Solvers.EstimatorBricks:
					solver = new EstimatorBricks();
					break;
			
				case Advantage.Enums.Solvers.EstimatorCarpet:
					break;
				case Advantage.Enums.Solvers.EstimatorTile:
					break;
			}
			
			// Register the events
			solver.GotFocus += new EventHandler(App.MainForm.GeneralGotFocus);
			solver.LostFocus += new EventHandler(App.MainForm.GeneralLostFocus);
			solver.ListItemPressed += new EventHandler(App.MainForm.SolverListItemPressed);
			// For a set type with no case here, the solver gets no ConvertValue handler.
			switch (SolverSetType)
			{
				case SolverSetTypes.Solvers:
					solver.ConvertValue += new EventHandler(App.MainForm.solver_ConvertValue);
					break;
				case SolverSetTypes.Financial:
					solver.ConvertValue += new EventHandler(App.MainForm.financial_ConvertValue);
					break;
				case SolverSetTypes.Estimator:
					solver.ConvertValue += new EventHandler(App.MainForm.estimator_ConvertValue);
					break;
			}

			// Caching the control in its slot stops ShowSolver from building it again. Setting the
			// selection here duplicates what ShowSolver assigns straight after this call.
			solvers[solverIndex] = solver;
			selectedSolver = solver;
			this.selectedSolverType = solverType;

			// The control is sized before it joins Controls; ShowSolver still sets its bounds
			// again and makes it visible.
			solver.Bounds = ClientRectangle;
			Controls.Add(solver);
		}

		#endregion
		
		#region Keypad event handler



		/// <summary>
		/// Handles an OnKeypadKeyPressed event raised from the top image keypad.
		/// </summary>
		private void topKeypad_KeypadKeyPressed(object sender, ImageKeypadEventArgs e)
		{
			// Keys pressed while no solver is selected are dropped.
			if (this.selectedSolver != null)
			{
				switch (e.KeyCommand)
				{
					// These keys are ignored by the solver
					case KeyCommands.KeyClearC:
					case KeyCommands.KeyCE:
					case KeyCommands.KeyBackspace:
					case KeyCommands.KeyToggleKeypad:
					case KeyCommands.KeySolverSet:
					case KeyCommands.KeySolverRecall:
						break;
					

					// Recall the last solved problem for this solver into the working fields
					case KeyCommands.KeyRecall:
						// Key clicks sound before the action. Focus then goes back to the main
						// display so later typing reaches it and not the solver.
						App.KeyClick();
						selectedSolver.Recall();
						App.MainDisplay.Focus();
						break;

					case KeyCommands.KeyDiagram:
						App.KeyClick();
						selectedSolver.Diagram();
						break;

					case KeyCommands.KeyClear:
						App.KeyClick();
						selectedSolver.Clear();
						App.MainDisplay.Focus();
						break;

					// Convert units
					case KeyCommands.KeyConvertUnits:
						App.KeyClick();
						// Conversion needs an active field whose value carries a unit definition;
						// otherwise only the click plays.
						SolverField field = this.selectedSolver.ActiveField;
						if (field != null)
						{
							if (field.DimensionalValue != null && field.DimensionalValue.UnitDefinition != null)
							{
								// The set type picks the conversion context, for example a
								// Financial set passes UnitConvertTypes.Financial to the main
								// form.
								switch (SolverSetType)
								{
									case SolverSetTypes.Solvers:
										App.MainForm.ConvertUnitsOfValue(field.DimensionalValue, UnitConvertTypes.Solver);
										break;
									case SolverSetTypes.Financial:
										App.MainForm.ConvertUnitsOfValue(field.DimensionalValue, UnitConvertTypes.Financial);
										break;
									case SolverSetTypes.Estimator:
										App.MainForm.ConvertUnitsOfValue(field.DimensionalValue, UnitConvertTypes.Estimator);
										break;
								}
							}
						}
						break;

					// Unlike most keys here, store and default play no key click and do not move
					// focus.
					case KeyCommands.KeyStore:
						App.MainForm.AppendXValueToEstimatorData();
						break;

					case KeyCommands.KeyDefault:
						// This goes through the estimator cast, so it assumes the showing solver
						// is an estimator.
						this.SelectedEstimatorSolver.ResetDefaults();
						break;

					case KeyCommands.KeyPickSolver:
						App.KeyClick();
						// The left position from the key event is passed on with this set, so the
						// main form can place its solver menu and switch solvers in this set.
						App.MainForm.SelectSolverWithContextMenu(e.Left, this);
						App.MainDisplay.Focus();
						break;
					
					case KeyCommands.KeySolverFieldFIX:
						App.KeyClick();
						// Focus returns to the main display after the solver handles its fix
						// command.
						selectedSolver.Fix();
						App.MainDisplay.Focus();
						break;
				}
			}
		}


		#endregion
	}

}
