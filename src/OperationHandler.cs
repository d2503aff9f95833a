/*
 * Coordinates the operation-editing windows of an MDI application with a native engine reached
 * through unsafe pointers. The current operation index is held in a static field where -1 means
 * none, and the first int at the engine pointer is read as the count of operations to choose
 * insert positions and drive deletions. Controller edits flow into DoRun, which refreshes the
 * panels, runs the engine for one operation, shows any engine error in the main status bar and
 * refreshes the controls. Selection changes go out through the delegate fields, and the contextual
 * help form and window z-order are kept in step along the way.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;

using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace obroRex
{
	public partial class OperationHandler
    {
        /// <summary>
        /// Shared by every handler: SetFormOrder sets it to the last form it placed, and
        /// ShowContextualHelp later orders the help form against it.
        /// </summary>
        public static Form previousZOrderForm_ = null;

        #region Delegates
        /// <summary>
        /// The bool parameters of these delegates are marshalled as one-byte values so they line up
        /// with the engine-facing signatures used by the methods below.
        /// </summary>
        public delegate void OperationListAddDelegate(int numOperation, operationItemInfo itemInfo, [MarshalAs(UnmanagedType.U1)] bool isCreated);
        public delegate void OperationListRemoveDelegate(int operationID);
        public delegate void OperationListSelectDelegate(int previousOperationID, int currentOperationID, [MarshalAs(UnmanagedType.U1)] bool selectAfterCancel);
        public delegate void OperationListRefreshDelegate();
        #endregion

        #region State flags

        /// <summary>
        /// Raised by DeleteOperation for the whole of a deletion and the selection that follows it,
        /// and lowered again at the end.
        /// </summary>
        public bool operationSelectMode_;

        #endregion

        #region Control variables

        public OperationForm operationForm_;
        public OperationForm operationContextualHelpForm_;

        public string currentClassLegend_;
        public string currentChoiceLegend_;
        /// <summary>
        /// Static, so every handler shares one current index; -1 means no operation is current, and
        /// ShowGettingStarted and DoRun test for it.
        /// </summary>
        static public int currentOperationID_;

        public ParametersPanel parametersPanel_;
        /// <summary>
        /// Captured after the Getting Started form is first shown and reapplied by
        /// ShowContextualHelp each time the help form becomes visible again.
        /// </summary>
        public Point contextualHelpPanelLocation;

        #endregion

        #region Private variables

        private Form parentForm_;
        private unsafe Viz.Engine *engine_;

        /// <summary>
        /// Menu node of the operation currently shown in the operation form.
        /// </summary>
        private int currentMenuNode_; // menu node of the current operation

        private unsafe Viz.Operation *currentOperation_;
        private HelpWidget helpMethodWidget_;

        private Collection<IController> controllers_;

        private RadioButtonGroupWidget currentChoiceMenuControl_;
        private TabGroupWidget currentClassMenuControl_;

        private MainListForm mainListForm_;

        /// <summary>
        /// DoRun does its work only while this is false; ApplyOperation clears it for its own run
        /// and then sets it to true.
        /// </summary>
        private bool currentOperationRunningMutex_;

        /// <summary>
        /// Remembered form positions, one entry per operation pointer, read and written by
        /// StoreOperationFormLocation and RetrieveCommandPanelLocation.
        /// </summary>
        private Collection<OperationHandler.PanelLocation> commandPanelLocations_ = new Collection<OperationHandler.PanelLocation>();
        /// <summary>
        /// Set to null by SelectOperationFromList; HideUnusedControllers passes the current value
        /// to the command panel.
        /// </summary>
        private Collection<bool> previousOperationVisibleFlags_;

        private unsafe int *spiraleCpt_;
        /// <summary>
        /// Written by ShowGettingStarted when help is on.
        /// </summary>
        private unsafe windowPosition *currentWindowPosition_;

        /// <summary>
        /// Pairs an engine operation pointer with a form location; entries are matched by pointer
        /// equality, not by index.
        /// </summary>
        private class PanelLocation
        {
            public unsafe Viz.Operation *operation;
            public Point location;
        }

        #endregion

        public CommandPanel currentCommandPanel_;

		#region Delegate variables

		public OperationList2 operationList_;

		public OperationListAddDelegate operationListAddDelegate_;
        public OperationListSelectDelegate operationListSelectDelegate_;
        public OperationListRemoveDelegate operationListRemoveDelegate_;
        public OperationListRefreshDelegate operationListRefreshDelegate_;

		#endregion
        #region Private methods members

        #region Operation manager

        /// <summary>
        /// Asks whether to keep or delete the current operation before the user leaves it, and
        /// reports the outcome through the two out pointers. Keep leaves both false. Delete removes
        /// the operation while keeping the form and sets doDeletion. Cancel reselects the current
        /// operation and sets isCanceled so the caller can stay where it is.
        /// </summary>
        private unsafe void ManageOperation(bool *isCanceled, bool *doDeletion)
        {
            *isCanceled = false;
            *doDeletion = false;

            // The button captions are swapped only between Register and Unregister, so the custom
            // labels apply just to this one dialog.
            CustomMessageBox.Yes = "Keep";
            CustomMessageBox.No = "Delete";
            CustomMessageBox.Cancel = "Cancel";
            CustomMessageBox.Register();
            DialogResult result = MessageBox.Show("Press Keep to retain the current operation or Delete to discard it\nbefore moving to other tab", "miriRex+", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            CustomMessageBox.Unregister();

            if (result == DialogResult.Yes)
               *isCanceled = false;
            else
                if (result == DialogResult.No)
                {
                    // Passing true keeps the operation form open, and DeleteOperation then moves
                    // the current index back by one instead of reselecting from the list.
                    DeleteOperation(currentOperationID_, true);
                    *isCanceled = false;
                    *doDeletion = true;
                }
                else
                {
                    // Reselecting the same index restores the list selection; the true flag tells
                    // the list delegate the selection comes from a cancel.
                    SelectOperationFromList(currentOperationID_, true);
                    *isCanceled = true;
                }
        }

        #endregion

        #region Contextual help form
        /// <summary>
        /// Suspends and empties the help layout before closing, so the help widgets are detached
        /// from the form when it goes.
        /// </summary>
        private void CloseContextualHelpForm()
        {
            operationContextualHelpForm_.tableLayoutPanel1.SuspendLayout();
            operationContextualHelpForm_.tableLayoutPanel1.Controls.Clear();

            operationContextualHelpForm_.Close();
        }

        /// <summary>
        /// Builds a help-only OperationForm as an MDI child of the parent form; the help check box
        /// and second panel are hidden because this form only shows text. The Name set here is what
        /// SetFormOrder uses to skip this form.
        /// </summary>
        private void CreateContextualHelpForm()
        {
            operationContextualHelpForm_ = new OperationForm(true);

            operationContextualHelpForm_.checkBox1.Visible = false;
            operationContextualHelpForm_.panel2.Visible = false;
            operationContextualHelpForm_.MdiParent = parentForm_;
            operationContextualHelpForm_.Text = "miriRex+";
            operationContextualHelpForm_.Name = "OperationContextualHelpForm";
        }

        #endregion

        #endregion

        #region Public methods members


        /// <summary>
        /// Pushes the global help flag into every help check box: the operation form, the
        /// parameters panel and each MDI child whose Name is exactly "PropertySheetController",
        /// compared ordinally and case-sensitively.
        /// </summary>
        public void UpdateHelp()
        {
            if (operationForm_ != null)
            operationForm_.checkBox1.Checked = MainForm.IsHelp;
            if (parametersPanel_ != null)
                parametersPanel_.checkBox1.Checked = MainForm.IsHelp;
            
            for (int i = 0; i < parentForm_.MdiChildren.Length; i++)
            {
                if (parentForm_.MdiChildren[i].Name.CompareTo("PropertySheetController") == 0)
                {
                    PropertySheetController p = (PropertySheetController)parentForm_.MdiChildren[i];
                    p.checkBox1.Checked = MainForm.IsHelp;
                }
            }
        }


        #region Operation list

        /// <summary>
        /// Picks the index for a new operation. With no current operation it appends at the end. If
        /// the current one is last it just increments. Otherwise it asks the user. For example,
        /// with five operations and current 2, Current gives 3 and End gives 5, while with current
        /// 4 the result is 5 with no prompt. The return value is always true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetCurrentOperationID()
		{
			if (currentOperationID_ == -1)
			{
				// The engine's first int is read as the number of operations, so this index is one
				// past the last one.
				currentOperationID_ = *(int*)engine_;
			}
			else
				if (currentOperationID_+1 != *(int*)engine_)
				{
                    CustomMessageBox.Yes = "Current";
                    CustomMessageBox.No = "End";
                    CustomMessageBox.Register();
                    DialogResult result = MessageBox.Show("Do you want to insert the new operation after the current one or at the end?", "miriRex+", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    CustomMessageBox.Unregister();
					if (result == DialogResult.Yes)
					{
						currentOperationID_ = currentOperationID_+1;
					}
					else
						if (result == DialogResult.No)
						{
							currentOperationID_ = *(int*)engine_;
						}
				}
				else
					currentOperationID_++;
			
			return true;
		}

        /// <summary>
        /// Replaces any existing operation form with a fresh one and gives it a tab menu for the
        /// class node. The tab menu is stored even when null, so AddChoiceMenuToOperationForm can
        /// fall back to adding the choice menu directly to the form. This must be called before
        /// AddChoiceMenuToOperationForm.
        /// </summary>
        public unsafe void CreateOperationForm(int node, int classNode, int choiceNode, [MarshalAs(UnmanagedType.U1)] bool selection)
        {
            if (operationForm_ != null)
            {
                // The old form is emptied of its controls before it is closed.
                operationForm_.tableLayoutPanel1.Controls.Clear();
                operationForm_.Controls.Clear();
                operationForm_.Close();
            }

            operationForm_ = new OperationForm();
            operationForm_.updateHelpDelegate_ = new OperationForm.UpdateHelpDelegate(UpdateHelp);

            TabGroupWidget tabMenu = CreateClassMenuControl(node, classNode, choiceNode);
            currentClassMenuControl_ = tabMenu;
            if (tabMenu != null)
                operationForm_.AddControl(tabMenu);
        }

        /// <summary>
        /// Places the radio-button choice menu inside the class tab group when one exists (labelled
        /// "Operation") or directly on the form otherwise. ClearOperationForm removes it from the
        /// same place. The menu handler is attached only once the menu is placed.
        /// </summary>
        public void AddChoiceMenuToOperationForm(int node, int classNode, int choiceNode)
        {
            currentChoiceMenuControl_ = CreateChoiceMenuControl(node, classNode, choiceNode);

            if (currentClassMenuControl_ != null)
            {
                currentChoiceMenuControl_.Label = "Operation";
                currentClassMenuControl_.AddControl(currentChoiceMenuControl_);
            }
            else
                operationForm_.AddControl(currentChoiceMenuControl_);
            currentChoiceMenuControl_.AddMenuHandler();

        }

        /// <summary>
        /// The button's handler is ResetButton_Click, which reruns the current operation with
        /// whatever variable InitControllers returns.
        /// </summary>
        public Control CreateResetButton()
        {
            Button resetButton = new Button();
            resetButton.Margin = new Padding(12, 3, 0, 6);
            resetButton.Name = "Reset";
            resetButton.Text = "Reset";
            resetButton.Click += new System.EventHandler(ResetButton_Click);
            return resetButton;
        }


        /// <summary>
        /// True only for the index one below the engine's operation count, for example 4 when there
        /// are five operations.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsLastOperation(int operationID)
        {
            return operationID == *(int*)engine_ - 1;
        }


        /// <summary>
        /// Deletes every operation from the last one down to operationID, re-reading the count
        /// after each removal because each removal shrinks it. For example, with six operations and
        /// operationID 3, it removes 5 and then 4 silently and finishes with DeleteOperation(3,
        /// false), which also selects operation 2 in the list.
        /// </summary>
        public unsafe void DeleteToEnd(int operationID)
        {
            int currentID = *(int*)engine_ - 1;
            while (currentID != operationID)
            {
                _DeleteOperation(currentID, false);
                currentID = *(int*)engine_ - 1;
            }

            DeleteOperation(operationID, false);            
        }


        /// <summary>
        /// After removal the current operation becomes the previous index; deleting operation 0
        /// therefore leaves the index at -1.
        /// </summary>
        public void DeleteOperation(int operationID, [MarshalAs(UnmanagedType.U1)] bool keepOperationForm)
        {
            operationSelectMode_ = true;
            _DeleteOperation(operationID, keepOperationForm);

            if (keepOperationForm)
                currentOperationID_ = operationID - 1;
            else
                SelectOperationFromList(operationID - 1, true);
            operationSelectMode_ = false;
        }


        /// <summary>
        /// Deletes whatever operation is current at the time of the call.
        /// </summary>
        public void DeleteOperation([MarshalAs(UnmanagedType.U1)] bool keepOperationForm)
        {
            DeleteOperation(currentOperationID_, keepOperationForm);
        }


        /// <summary>
        /// Clears the current index, operation pointer and saved visibility flags before notifying
        /// the list, so the list delegate sees no operation selected while it switches. The
        /// previous index is passed along so the list can update its old selection.
        /// </summary>
        public unsafe void SelectOperationFromList(int newOperationID, [MarshalAs(UnmanagedType.U1)] bool selectAfterCancel)
        {
            int previousOperationID = currentOperationID_;
            currentOperationID_ = -1;
            currentOperation_ = null;
            previousOperationVisibleFlags_ = null;
            operationListSelectDelegate_(previousOperationID, newOperationID, selectAfterCancel);
        }

        #endregion

        /// <summary>
        /// Runs the current operation once, bypassing the running guard. Because the guard is left
        /// set afterwards, later DoRun calls do nothing until something clears
        /// currentOperationRunningMutex_ again.
        /// </summary>
        public unsafe void ApplyOperation()
        {
            currentOperationRunningMutex_ = false;
			// Null operation and null variable select the branch that updates the command panel
			// properties and runs currentOperationID_.
			DoRun(null, null, false, true, false, false);
            operationList_.UpdateTimings();
            currentOperationRunningMutex_ = true;

        }

		/// <summary>
		/// When isValue is true, the parameters-panel controller found under oldName is renamed to
		/// newName. When it is false, only the command panel's selectors are refreshed, and only if
		/// a command panel exists.
		/// </summary>
		public unsafe void UpdateControllerIdentifier([MarshalAs(UnmanagedType.U1)] bool isValue, string oldName, string newName)
        {
            if (isValue)
            {
                IController controller = parametersPanel_.GetController(null, oldName);
                if (controller != null)
                {
                    controller.VariableIdentifier = newName;
                }
            }
            else
            {
                if (currentCommandPanel_ != null)
                    currentCommandPanel_.UpdateSelectors();
            }
        }

        /// <summary>
        /// For each local controller of the command panel whose exact runtime type is one of the
        /// three profile or path controller types, the matching controllers in the parameters panel
        /// are updated. Subclasses of those types are not matched, because the test is type
        /// equality rather than is.
        /// </summary>
        public unsafe void UpdateMotherParameterControllers()
        {
            for (int i = 0; i < currentCommandPanel_.localControllers_.Count; i++)
			{
                if (currentCommandPanel_.localControllers_[i].GetType().Equals(typeof(IntProfilController)))
                    parametersPanel_.UpdateMotherControllers(currentOperation_, currentCommandPanel_.localControllers_[i], typeof(IntProfilController));
                else
                    if (currentCommandPanel_.localControllers_[i].GetType().Equals(typeof(IntThicknessProfilController)))
                        parametersPanel_.UpdateMotherControllers(currentOperation_, currentCommandPanel_.localControllers_[i], typeof(IntThicknessProfilController));
                    else
                        if (currentCommandPanel_.localControllers_[i].GetType().Equals(typeof(IntPathController)))
                            parametersPanel_.UpdateMotherControllers(currentOperation_, currentCommandPanel_.localControllers_[i], typeof(IntPathController));		
			}
        }

        /// <summary>
        /// Central run path. It updates properties from the controllers, clears hidden variables,
        /// runs one engine operation, reports errors and then refreshes the controls. Nothing
        /// happens when a variable is given without an operation, when the command panel is not
        /// initialized, or while the running guard is set. With updateControlsOnly the property
        /// updates are skipped, but the operation still runs.
        /// </summary>
        public unsafe void DoRun(Viz.Operation *operation, Viz.AnyVariable *modifiedVariable, [MarshalAs(UnmanagedType.U1)] bool updateControlsOnly, [MarshalAs(UnmanagedType.U1)] bool updateMotherController, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown, [MarshalAs(UnmanagedType.U1)] bool isExternalParameter)
        {
            ((MainForm)parentForm_).toolStripStatusLabel1.Text = "";

            // Passes when there is an operation, or when there is neither operation nor variable;
            // only the variable-without-operation case is skipped.
            if (operation != null || modifiedVariable == null)
            {
                if (currentCommandPanel_.IsInitialized && !currentOperationRunningMutex_)
                {
                    if (updateMotherController)
                        currentCommandPanel_.UpdateMotherControllers();
                    UpdateMotherParameterControllers();

                    if (modifiedVariable != null)
                        Viz.Operation.SetModifiedAnyVariable(engine_, modifiedVariable);

                    if (!updateControlsOnly)
                    {
                        if (operation != null)
                        {
                            // Parameters pinned to the parameters panel are pushed from there.
                            // Otherwise only the first controller in UPDATE state that matches
                            // both the operation and the variable writes its property.
                            if (isExternalParameter)
                            {
                                parametersPanel_.UpdateProperties();
                            }
                            else
                            {
                                // When no operation is current, the command panel is not asked to
                                // update its properties.
                                if (currentOperationID_ != -1)
                                    currentCommandPanel_.UpdateProperties(null);

                                for (int i = 0; i < controllers_.Count; i++)
                                {
                                    if (controllers_[i].ControllerState == controllerState.UPDATE && controllers_[i].CurrentOperation == operation && controllers_[i].CurrentVariable == modifiedVariable)
                                    {

                                        controllers_[i].UpdateProperty();
                                        break;
                                    }
                                }
                            }
                        }
                        else
                            currentCommandPanel_.UpdateProperties(null);
                    }

                    Viz.Operation.Clean(Viz.PredefinedBehaviors.HIDDENVAR);

                    string errStr;

                    if (operation != null)
                    {
                        // An explicit operation is run by the index found for its pointer;
                        // otherwise the current index is run, which can be -1.
                        Viz.Operation.Run(engine_, RetrieveOperationID(operation));
                        operationList_.UpdateTimings();
                    }
                    else
                    {
                        Viz.Operation.Run(engine_, currentOperationID_);
                        operationList_.UpdateTimings();
                    }

                    // int.MinValue marks that no blob was picked; a picked index is handed to
                    // Module1 once and then reset to the marker.
                    if (ImageController.blobIndex_ != int.MinValue)
                    {
                        Module1.SelectedBlobIndex = ImageController.blobIndex_;
                        ImageController.blobIndex_ = int.MinValue;
                    }

                    // A nonzero engine error code puts its message in the status bar; otherwise
                    // the label is cleared, replacing the blank set on entry.
                    if (Viz.Error.GetErrorCode() != 0)
                    {
                        errStr = new string(Viz.Error.GetErrorMsg());
                    }
                    else errStr = "";
                    ((MainForm)parentForm_).toolStripStatusLabel1.Text = errStr;

                    parametersPanel_.UpdateControls();
                    if (currentOperationID_ != -1)
                        currentCommandPanel_.UpdateControls(isMouseLeftButtonDown);

                    UpdateChangedVariable(isMouseLeftButtonDown);
                }
            }
        }

        /// <summary>
        /// Each radio button carries its operationItemInfo in Tag, and that item replaces the
        /// current operation.
        /// </summary>
        public void ChoiceMenuChangeEvent(object sender, EventArgs e)
        {
            operationItemInfo itemInfo = (operationItemInfo)((RadioButton)sender).Tag;
            SubstituteOperation(itemInfo);
        }


        #region Contextual help form

        public void HideContextualHelp()
        {
            if (operationContextualHelpForm_ != null)
                operationContextualHelpForm_.Visible = false;
        }

        /// <summary>
        /// Acts only on a hidden help form. It restores the saved location and orders the form
        /// against the last form placed by SetFormOrder, if there is one.
        /// </summary>
        public void ShowContextualHelp()
        {
            if (operationContextualHelpForm_ != null)
                if (operationContextualHelpForm_.Visible == false)
                {
                    operationContextualHelpForm_.Visible = true;
                    operationContextualHelpForm_.Location = contextualHelpPanelLocation;

                    if (previousZOrderForm_ != null)
                    {
                        ZOrder.SetZOrder(operationContextualHelpForm_, previousZOrderForm_);
                    }
                }

        }


        /// <summary>
        /// Shown only while no operation is current. It builds a fresh help form with fixed
        /// getting-started lines and records where the form first appeared, so later calls to
        /// ShowContextualHelp restore that spot.
        /// </summary>
        public unsafe void ShowGettingStarted()
        {
            
            if (currentOperationID_ == -1)
            {
                CreateContextualHelpForm();
                if (MainForm.IsHelp)
                    *currentWindowPosition_ = windowPosition.TLO;

                // Labels

                HelpWidget gettingStartedTitle = new HelpWidget("Getting Started", 12, FontStyle.Bold);
                operationContextualHelpForm_.AddControl(gettingStartedTitle);


                HelpWidget description3 = new HelpWidget("Start by loading an image (File > Image > Read from File).", 12, FontStyle.Regular);
                operationContextualHelpForm_.AddControl(description3);

                HelpWidget description2 = new HelpWidget("Try the available operations in the menus.", 12, FontStyle.Regular);
                operationContextualHelpForm_.AddControl(description2);

                HelpWidget description1 = new HelpWidget("Click on an existing operation to rework it.", 12, FontStyle.Regular);
                operationContextualHelpForm_.AddControl(description1);

                HelpWidget description = new HelpWidget("Click on an existing variable to keep it visible.", 12, FontStyle.Regular);
                operationContextualHelpForm_.AddControl(description);


                // Form

                operationContextualHelpForm_.Show();

                contextualHelpPanelLocation = operationContextualHelpForm_.Location;
            }
        }


        /// <summary>
        /// With an operation current and help turned on, the help form is created on demand, filled
        /// with the class and choice legends that are not null, and shown. In every other case an
        /// existing help form is hidden, closed and dropped, so the next call builds a new one.
        /// </summary>
        public void UpdateContextualHelpForm()
        {
            if (currentOperationID_ != -1 && MainForm.IsHelp)
            {
                if (operationContextualHelpForm_ == null)
                {
                    CreateContextualHelpForm();
                }

                // Layout management
                operationContextualHelpForm_.tableLayoutPanel1.SuspendLayout();
                // Old legends are removed first, so repeated calls do not stack widgets.
                operationContextualHelpForm_.tableLayoutPanel1.Controls.Clear();

                // Labels
                if (currentClassLegend_ != null)
                {
                    HelpWidget classLegend = new HelpWidget(currentClassLegend_, 12, FontStyle.Regular);
                    operationContextualHelpForm_.AddControl(classLegend);
                }

                if (currentChoiceLegend_ != null)
                {
                    HelpWidget chioceLegend = new HelpWidget(currentChoiceLegend_, 12, FontStyle.Regular);
                    operationContextualHelpForm_.AddControl(chioceLegend);
                }

                // Layout management
                operationContextualHelpForm_.tableLayoutPanel1.ResumeLayout();


                
                
                ShowContextualHelp();
            }
            else
            {
                if (operationContextualHelpForm_ != null)
                {
                    HideContextualHelp();
                    CloseContextualHelpForm();
                    operationContextualHelpForm_ = null;
                }

            }
        }
        #endregion

        #region Parameters panel
        /// <summary>
        /// Every add or remove is followed by ShowParametersForm, so the panel is redisplayed after
        /// each change.
        /// </summary>
        public unsafe void AddControllerToParametersPanel(Viz.Operation *operation, IController controller, int node, [MarshalAs(UnmanagedType.U1)] bool isProperty)
        {
            parametersPanel_.AddController(operation, controller, node, isProperty);
            parametersPanel_.ShowParametersForm();
        }


        public unsafe void RemoveControllerFromParametersPanel(Viz.Operation *operation, IController controller, int node, [MarshalAs(UnmanagedType.U1)] bool isProperty)
        {
            parametersPanel_.RemoveController(operation, controller, node, isProperty, false);
            parametersPanel_.ShowParametersForm();
        }


        /// <summary>
        /// Makes the same call as RemoveControllerFromParametersPanel, but with the final argument
        /// set to true, and returns the panel's answer without redisplaying the form.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPined(Viz.Operation *operation, IController controller, int node, [MarshalAs(UnmanagedType.U1)] bool isProperty)
        {
            return parametersPanel_.RemoveController(operation, controller, node, isProperty, true);

        }
        #endregion


        #region Help widget

        /// <summary>
        /// Saves the operation form's position into every stored entry whose pointer equals the
        /// current operation. Nothing is saved when there is no form, no current index, or when the
        /// current index is not below the number of stored entries.
        /// </summary>
        public unsafe void StoreOperationFormLocation()
        {
            if (operationForm_ != null)
                if (currentOperationID_ != -1)
                    if (currentOperationID_ < commandPanelLocations_.Count)
                        for (int i = 0; i < commandPanelLocations_.Count; i++)
                        {
                            if ((commandPanelLocations_[i].operation == currentOperation_))
                            {
                                commandPanelLocations_[i].location = operationForm_.Location;
                            }
                        }

        }

        /// <summary>
        /// Returns the first stored location for the current operation pointer, or (0, 0) when none
        /// matches.
        /// </summary>
        public unsafe Point RetrieveCommandPanelLocation()
        {
            for (int i = 0; i < commandPanelLocations_.Count; i++)
            {
                if (commandPanelLocations_[i].operation == currentOperation_)
                {
                    return commandPanelLocations_[i].location;
                }
            }
            return new Point(0, 0);
         }


        /// <summary>
        /// Acts only when a command panel exists; helpMethodWidget_ is then expected to be set as
        /// well.
        /// </summary>
        public void HideControllerForms()
        {
            if (currentCommandPanel_ != null)
            {
                helpMethodWidget_.Hide();
                currentCommandPanel_.HideControllers();
                currentCommandPanel_.HideControllersPanel();
            }
        }

        public void HideOperationAndControllerForms()
        {
            HideControllerForms();

            if (operationForm_ != null)
            {
                operationForm_.tableLayoutPanel1.Controls.Clear();
                operationForm_.Controls.Clear();
                operationForm_.Close();
            }
        }

        /// <summary>
        /// Takes out of the form the widgets that AddChoiceMenuToOperationForm and the command
        /// panel put in, from the tab group when there is one and from the form otherwise. With
        /// keepChoiceMenu the radio-button menu stays in place, while the help widget and the user
        /// controls group are always removed. Layout is suspended around the removals.
        /// </summary>
        public void ClearOperationForm([MarshalAs(UnmanagedType.U1)] bool keepChoiceMenu)
        {
            operationForm_.SuspendOperationLayout();
            currentCommandPanel_.HideControllersPanel();
            helpMethodWidget_.Hide();

            if (currentClassMenuControl_ != null)
            {
                currentClassMenuControl_.SuspendTabGroupLayout();

                if (!keepChoiceMenu)
                    currentClassMenuControl_.RemoveControl(currentChoiceMenuControl_);
                currentClassMenuControl_.RemoveControl(helpMethodWidget_);
                currentClassMenuControl_.RemoveControl(currentCommandPanel_.GetUserControlsGroup());

                currentClassMenuControl_.ResumeTabGroupLayout();
            }
            else
            {
                if (!keepChoiceMenu)
                    operationForm_.RemoveControl(currentChoiceMenuControl_);
                operationForm_.RemoveControl(helpMethodWidget_);
                operationForm_.RemoveControl(currentCommandPanel_.GetUserControlsGroup());
            }
            operationForm_.ResumeOperationLayout();
        }
        #endregion
        /// <summary>
        /// Returns null when there is no command panel.
        /// </summary>
        public unsafe Collection<bool> ResetVisibleFlag()
        {
            if (currentCommandPanel_ != null)
                return currentCommandPanel_.ResetVisibleFlag(currentOperation_);
            else return null;
        }

        public unsafe void HideUnusedControllers()
        {
            if (currentCommandPanel_ != null)
                currentCommandPanel_.HideUnusedControllers(currentOperation_, previousOperationVisibleFlags_);
        }

        /// <summary>
        /// Reorders the MDI children when both engine and container are given. The first
        /// OperationForm that is not the help form goes to the top. The first ParametersPanel is
        /// ordered against it and becomes the reference. Parameter forms are then ordered in two
        /// passes, and the first MainListForm goes to the bottom. previousZOrderForm_ is not
        /// cleared first, so if no operation form is found, the earlier reference is reused.
        /// </summary>
        public static unsafe void SetFormOrder(Viz.Engine *engine, Form containerForm)
        {
            if (engine != null && containerForm != null)
            {
                for (int i = 0; i < containerForm.MdiChildren.Length; i++)
                {
                    if (containerForm.MdiChildren[i].GetType().Equals(typeof(OperationForm)) && containerForm.MdiChildren[i].Name.CompareTo("OperationContextualHelpForm") != 0)
                    {
                        previousZOrderForm_ = containerForm.MdiChildren[i];
                        break;
                    }
                }

                if (previousZOrderForm_ != null)
                    ZOrder.SetZOrderTop(previousZOrderForm_);

                for (int i = 0; i < containerForm.MdiChildren.Length; i++)
                {
                    if (containerForm.MdiChildren[i].GetType().Equals(typeof(ParametersPanel)))
                    {
                        if (previousZOrderForm_ != null)
                            ZOrder.SetZOrder(containerForm.MdiChildren[i], previousZOrderForm_);
                        previousZOrderForm_ = containerForm.MdiChildren[i];
                        break;
                    }
                }
                SetParametersOrder(engine, containerForm, true);
                SetParametersOrder(engine, containerForm, false);

                for (int i = 0; i < containerForm.MdiChildren.Length; i++)
                {
                    if (containerForm.MdiChildren[i].GetType().Equals(typeof(MainListForm)))
                    {
                        ZOrder.SetZOrderBottom(containerForm.MdiChildren[i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reruns the current operation with the variable returned by InitControllers. If no
        /// operation is current and that variable is not null, DoRun does nothing.
        /// </summary>
        public unsafe void ResetButton_Click(Object sender, EventArgs e)
        {
            DoRun(currentOperation_, InitControllers(), false, false, false, false);
        }


        /// <summary>
        /// Reads and writes the static index shared by all handlers, so setting it affects every
        /// instance.
        /// </summary>
        public int CurrentOperationID
        {
            get
            {
                return currentOperationID_;
            }
            set { currentOperationID_ = value; }
        }
        #endregion
    }
}
