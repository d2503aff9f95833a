/*
 * Keeps the engine's sequence of operations, the command panel of each operation, and the
 * operation list in step. Panels are keyed by the engine's operation pointer in commandPanels_,
 * while commandPanelLocations_ is indexed like the engine, so insertion, substitution and deletion
 * each update the engine, both stores and the list delegates together. The fields
 * currentOperationID_, currentOperation_ and currentCommandPanel_ name the shown operation.
 * ShowOperation fills the form, runs the operation and then clears currentOperationRunningMutex_,
 * which the callers set before changing anything. RefreshOperations rebuilds the panels of later
 * operations whose engine bindings no longer match their controllers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    /// <summary>
    /// The operation handler's other half: its construction, the menus of the operation form, and
    /// inserting, selecting, substituting and deleting operations in the engine.
    /// </summary>
    public partial class OperationHandler
    {
        /// <summary>The command panel of every operation, kept while the operation lives.</summary>
        private Dictionary<IntPtr, CommandPanel> commandPanels_ = new Dictionary<IntPtr, CommandPanel>();

        public unsafe OperationHandler(Form parentForm, Viz.Engine* engine, Collection<IController> controllers, MainListForm mainListForm, ParametersPanel parametersPanel)
        {
            parentForm_ = parentForm;
            engine_ = engine;
            controllers_ = controllers;
            mainListForm_ = mainListForm;
            parametersPanel_ = parametersPanel;
            // -1 means no operation is current; ClassMenuChangeEvent and SubstituteOperation
            // return at once while it holds.
            currentOperationID_ = -1;

            // AllocHGlobal memory lies outside the garbage collector. The counter starts at 0 and
            // the window position starts at TLO.
            spiraleCpt_ = (int*)Marshal.AllocHGlobal(sizeof(int));
            *spiraleCpt_ = 0;
            currentWindowPosition_ = (windowPosition*)Marshal.AllocHGlobal(sizeof(windowPosition));
            *currentWindowPosition_ = windowPosition.TLO;
        }

        #region Operation menus

        /// <summary>
        /// A new operation chosen from the main menu: it goes after the current one or at the end,
        /// with its form, its controllers and a first run.
        /// </summary>
        public unsafe void NewOperation(int node, int classNode, int choiceNode)
        {
            // Taken before SetCurrentOperationID changes the current ID, so the list can move its
            // mark from the old node to the new one.
            int previousOperationID = currentOperationID_;
            StoreOperationFormLocation();
            // A false return abandons the new operation before any form, controller or engine
            // change.
            if (!SetCurrentOperationID())
                return;
            HideControllerForms();
            CreateOperationForm(node, classNode, choiceNode, false);
            AddChoiceMenuToOperationForm(node, classNode, choiceNode);
            // Runs last because it reaches ShowOperation, which puts the panel on operationForm_
            // or on the class tabs, after the form and menu calls above.
            InsertOperation(classNode, choiceNode);
            operationListSelectDelegate_(previousOperationID, currentOperationID_, false);
        }

        /// <summary>The class tabs of the menu node, or null when the menu has a single class.</summary>
        public TabGroupWidget CreateClassMenuControl(int node, int classNode, int choiceNode)
        {
            int[] classes = Catalogue.GetChildren(node);
            // Zero or one class gives no tabs, and the caller gets null.
            if (classes.Length < 2)
                return null;
            TabGroupWidget tabMenu = new TabGroupWidget();
            foreach (int c in classes)
                tabMenu.AddPage(Catalogue.Get(c).Name, c);
            // Selects the tab of the current class. For example, classes [5, 8, 9] with classNode
            // 8 select page 1.
            tabMenu.SelectPage(Array.IndexOf(classes, classNode));
            // Attached only after the first selection, so that selection cannot reach
            // ClassMenuChangeEvent.
            tabMenu.pageChanged_ = new TabGroupWidget.PageChanged(ClassMenuChangeEvent);
            return tabMenu;
        }

        /// <summary>The operations of the class as radio buttons tagged with their operationItemInfo.</summary>
        public RadioButtonGroupWidget CreateChoiceMenuControl(int node, int classNode, int choiceNode)
        {
            // Remembered so that ClassMenuChangeEvent can rebuild the choice menu under the same
            // menu node.
            currentMenuNode_ = node;
            int[] choices = Catalogue.GetChildren(classNode);
            RadioButtonGroupWidget choiceMenu = new RadioButtonGroupWidget();
            foreach (int choice in choices)
            {
                // Each item carries both its class and its choice node, so a chosen item alone
                // identifies the operation.
                operationItemInfo itemInfo = new operationItemInfo();
                itemInfo.ClassNode = classNode;
                itemInfo.ChoiceNode = choice;
                choiceMenu.AddItem(Catalogue.Get(choice).Name, itemInfo);
            }
            choiceMenu.CreateItemGroup();
            choiceMenu.SelectItemFromIndex(Array.IndexOf(choices, choiceNode));
            // As with the class tabs, attached after the initial selection so that selection
            // raises no change.
            choiceMenu.checkedChanged_ = new RadioButtonGroupWidget.CheckedChanged(ChoiceMenuChangeEvent);
            return choiceMenu;
        }

        /// <summary>
        /// Leaving a class tab: the current operation is kept or deleted (or the change canceled),
        /// and a new operation of the new class's first choice follows.
        /// </summary>
        public unsafe void ClassMenuChangeEvent(ValueType node)
        {
            if (operationSelectMode_ || currentOperationID_ == -1)
                return;
            bool isCanceled;
            bool doDeletion;
            StoreOperationFormLocation();
            // ManageOperation answers through the two flags. isCanceled abandons the class change
            // and leaves the current operation as it is. doDeletion makes the list receive -1
            // instead of the previous ID at the end.
            ManageOperation(&isCanceled, &doDeletion);
            if (isCanceled)
                return;

            int classNode = (int)node;
            // A new class starts at its first choice; for example, children [12, 15] give 12.
            int choiceNode = Catalogue.GetChildren(classNode)[0];
            int previousOperationID = currentOperationID_;
            if (!SetCurrentOperationID())
                return;
            HideControllerForms();
            // Unlike NewOperation, the existing form is cleared and reused instead of created
            // again.
            ClearOperationForm(false);
            AddChoiceMenuToOperationForm(currentMenuNode_, classNode, choiceNode);
            InsertOperation(classNode, choiceNode);
            operationListSelectDelegate_(doDeletion ? -1 : previousOperationID, currentOperationID_, false);
        }

        /// <summary>Replaces the current operation by the chosen one, at the same place.</summary>
        public unsafe void SubstituteOperation(operationItemInfo itemInfo)
        {
            if (operationSelectMode_ || currentOperationID_ == -1)
                return;
            // Set for the whole swap; ShowOperation clears it after the run.
            currentOperationRunningMutex_ = true;
            // The index is kept: the old operation is removed at it and the new one is inserted at
            // the same index, so later operations keep theirs.
            int operationID = currentOperationID_;
            ClearOperationForm(true);
            // The old controllers and the old panel entry go first, while currentOperation_ still
            // names the old operation.
            RemoveControllers(currentCommandPanel_);
            commandPanels_.Remove((IntPtr)currentOperation_);
            Viz.Engine.RemoveOperation(engine_, operationID);

            currentOperation_ = Viz.Operation.New(itemInfo.ChoiceNode);
            Viz.Engine.InsertOperation(engine_, currentOperation_, operationID);
            // The stored window location stays; only the operation pointer in that slot changes.
            commandPanelLocations_[operationID].operation = currentOperation_;
            // Reads currentOperation_ and currentOperationID_, which now name the new operation at
            // the old index.
            CreateCommandPanel(true);
            // false makes the list rebuild node operationID rather than insert a new one.
            operationListAddDelegate_(operationID, itemInfo, false);
            // The scan starts one past the replaced index, because the new operation already has a
            // fresh panel.
            RefreshOperations(operationID + 1);
            ShowOperation(itemInfo.ClassNode, itemInfo.ChoiceNode);
        }

        #endregion

        #region Operations

        /// <summary>Puts the chosen operation at currentOperationID_ in the engine and shows it.</summary>
        private unsafe void InsertOperation(int classNode, int choiceNode)
        {
            currentOperationRunningMutex_ = true;
            currentOperation_ = Viz.Operation.New(choiceNode);
            Viz.Engine.InsertOperation(engine_, currentOperation_, currentOperationID_);

            PanelLocation location = new PanelLocation();
            location.operation = currentOperation_;
            location.location = operationForm_.Location;
            // Inserted at the same index as in the engine, so both sequences stay aligned; the
            // form's present location becomes the first remembered location.
            commandPanelLocations_.Insert(currentOperationID_, location);

            CreateCommandPanel(true);
            // true makes the list insert a new node at this index.
            operationListAddDelegate_(currentOperationID_, ItemInfo(currentOperation_), true);
            ShowOperation(classNode, choiceNode);
        }

        /// <summary>Makes the operation current and shows its form, as chosen from the list.</summary>
        public unsafe void SelectOperation(int operationID, int classNode, int choiceNode)
        {
            currentOperationRunningMutex_ = true;
            HideControllerForms();
            currentOperationID_ = operationID;
            currentOperation_ = Viz.Engine.GetOperation(engine_, operationID);
            // The existing panel is found by its engine pointer; no controllers are created, so
            // selecting from the list keeps the operation's controllers and their states.
            currentCommandPanel_ = commandPanels_[(IntPtr)currentOperation_];
            // The menu node is the class's catalogue parent, the same node whose children
            // CreateClassMenuControl lists as classes.
            CreateOperationForm(Catalogue.Get(classNode).Parent, classNode, choiceNode, true);
            AddChoiceMenuToOperationForm(Catalogue.Get(classNode).Parent, classNode, choiceNode);
            ShowOperation(classNode, choiceNode);
        }

        /// <summary>Fills the operation form with the current command panel, shows its windows and runs.</summary>
        private unsafe void ShowOperation(int classNode, int choiceNode)
        {
            currentClassLegend_ = Catalogue.Get(classNode).Legend;
            currentChoiceLegend_ = Catalogue.Get(choiceNode).Legend;
            helpMethodWidget_ = new HelpWidget(Catalogue.Get(choiceNode).Name, 12, FontStyle.Bold);

            Control userControls = currentCommandPanel_.GetUserControlsGroup();
            // With class tabs, the name widget and the controls go on the tabs; without them, they
            // go straight on the form.
            if (currentClassMenuControl_ != null)
            {
                currentClassMenuControl_.AddControl(helpMethodWidget_);
                currentClassMenuControl_.AddControl(userControls);
            }
            else
            {
                operationForm_.AddControl(helpMethodWidget_);
                operationForm_.AddControl(userControls);
            }
            helpMethodWidget_.Show();
            userControls.Show();

            Point location = RetrieveCommandPanelLocation();
            // (0,0) is read as no stored location, so the form keeps its current place.
            if (location != new Point(0, 0))
                operationForm_.Location = location;
            operationForm_.Text = Catalogue.Get(choiceNode).Name;
            operationForm_.MdiParent = parentForm_;
            operationForm_.Show();
            foreach (IController controller in currentCommandPanel_.localControllers_)
            {
                // Only states below Selected are raised; a higher state such as a pinned window is
                // kept.
                if (controller.ControllerState < controllerState.Selected)
                    controller.ControllerState = controllerState.Selected;
                controller.ShowCtrl(false);
            }
            SetFormOrder(engine_, parentForm_);
            UpdateContextualHelpForm();

            // The run comes last, after the windows are ordered and the help is updated, and the
            // running flag is cleared only once it returns.
            ApplyOperation();
            currentOperationRunningMutex_ = false;
        }

        /// <summary>
        /// One controller per argument of the current operation, picked by its type; an input image
        /// also gets a selector of the images it may read. They show the engine's values at once.
        /// </summary>
        private unsafe void CreateCommandPanel(bool reset)
        {
            currentCommandPanel_ = new CommandPanel();
            // The indexer replaces any earlier panel for the same operation pointer, as
            // RefreshOperations relies on when rebuilding.
            commandPanels_[(IntPtr)currentOperation_] = currentCommandPanel_;
            int[] arguments = Catalogue.GetChildren(Viz.Operation.GetNode(currentOperation_));
            // Catalogue child i and engine argument i are the same argument, so the loop index
            // links the two.
            for (int i = 0; i < arguments.Length; i++)
            {
                Viz.AnyVariable* variable = Viz.Engine.GetArgument(engine_, currentOperationID_, i);
                Node argument = Catalogue.Get(arguments[i]);
                IController controller = ControllerFactory.CreateController(parentForm_, engine_, variable, arguments[i], i, currentOperationID_, reset, false);
                // Every argument controller's change event is wired to DoRun by name.
                ControllerFactory.SetEventDelegate(controller, this, "DoRun");
                AddController(controller, argument, variable);
                controllers_.Add(controller);

                // A selector is added only for an input the operation does not own. It goes into
                // the panel but not into controllers_.
                if (argument.IsInput && !Viz.Engine.IsOwnArgument(engine_, currentOperationID_, i))
                    AddController(ControllerFactory.CreateSelector(this, engine_, variable, arguments[i], i, currentOperationID_, reset), argument, variable);
            }
            // The reset button is inserted before BuildCommandPanel; UpdateControls(false) then
            // shows the engine's current values.
            currentCommandPanel_.InsertExternalControl(CreateResetButton());
            currentCommandPanel_.BuildCommandPanel();
            currentCommandPanel_.UpdateControls(false);
        }

        private unsafe void AddController(IController controller, Node argument, Viz.AnyVariable* variable)
        {
            controller.CurrentOperation = currentOperation_;
            controller.ControllerName = argument.Name;
            // An unbound argument (null variable) gets an empty identifier.
            controller.VariableIdentifier = variable == null ? "" : Viz.AnyVariable.GetName(variable);
            currentCommandPanel_.InsertController(controller);
        }

        /// <summary>Hides an operation's controllers and takes them out of the shared collection.</summary>
        private unsafe void RemoveControllers(CommandPanel commandPanel)
        {
            foreach (IController controller in commandPanel.localControllers_)
            {
                // A pinned controller is first taken off the parameters panel. Selectors were
                // never put into controllers_, so removing them there finds nothing.
                if (IsPined(controller.CurrentOperation, controller, controller.ControllerNode, controller.IsProperty))
                    RemoveControllerFromParametersPanel(controller.CurrentOperation, controller, controller.ControllerNode, controller.IsProperty);
                controller.ControllerState = controllerState.NotSelected;
                controller.HideCtrl(false);
                controllers_.Remove(controller);
            }
        }

        /// <summary>
        /// The operations from index on whose arguments the engine bound anew (after a removal) get
        /// new controllers and list nodes.
        /// </summary>
        private unsafe void RefreshOperations(int index)
        {
            // The loop repoints these three fields, because CreateCommandPanel works on them; they
            // are restored after the loop.
            Viz.Operation* current = currentOperation_;
            CommandPanel currentPanel = currentCommandPanel_;
            int currentID = currentOperationID_;
            // The first int at engine_ serves as the operation count here and elsewhere in this
            // class.
            for (int k = index; k < *(int*)engine_; k++)
            {
                Viz.Operation* operation = Viz.Engine.GetOperation(engine_, k);
                CommandPanel panel = commandPanels_[(IntPtr)operation];
                bool isBoundAnew = false;
                // One controller whose variable differs from the engine's current binding at its
                // argument index is enough to rebuild the whole panel.
                foreach (IController controller in panel.localControllers_)
                    if (controller.CurrentVariable != Viz.Engine.GetArgument(engine_, k, ArgumentIndexOf(controller)))
                        isBoundAnew = true;
                if (!isBoundAnew)
                    continue;
                // The old controllers go before CreateCommandPanel(false) makes new ones without
                // resetting values; list node k is then rebuilt in place.
                RemoveControllers(panel);
                currentOperation_ = operation;
                currentOperationID_ = k;
                CreateCommandPanel(false);
                operationListAddDelegate_(k, ItemInfo(operation), false);
            }
            currentOperation_ = current;
            currentCommandPanel_ = currentPanel;
            currentOperationID_ = currentID;
        }

        /// <summary>The index of the argument the controller edits, within its operation.</summary>
        private static int ArgumentIndexOf(IController controller)
        {
            // The parent of the controller's node is the operation's catalogue node. For example,
            // children [30, 31, 32] with ControllerNode 31 give 1, and a node missing from them
            // gives -1.
            return Catalogue.Get(Catalogue.Get(controller.ControllerNode).Parent).Children.IndexOf(controller.ControllerNode);
        }

        private static unsafe operationItemInfo ItemInfo(Viz.Operation* operation)
        {
            operationItemInfo itemInfo = new operationItemInfo();
            itemInfo.ChoiceNode = Viz.Operation.GetNode(operation);
            // The class is the choice's catalogue parent, matching how the menus nest classes and
            // choices.
            itemInfo.ClassNode = Catalogue.Get(itemInfo.ChoiceNode).Parent;
            return itemInfo;
        }

        /// <summary>Removes the operation from the engine, its controllers and the list.</summary>
        public unsafe void _DeleteOperation(int operationID, bool keepOperationForm)
        {
            Viz.Operation* operation = Viz.Engine.GetOperation(engine_, operationID);
            // Controllers go first, while the operation is still in the engine and its panel is
            // still registered.
            RemoveControllers(commandPanels_[(IntPtr)operation]);
            // Forms are hidden only for the current operation, and only when the caller does not
            // ask to keep them.
            if (operationID == currentOperationID_ && !keepOperationForm)
            {
                HideOperationAndControllerForms();
                currentCommandPanel_ = null;
            }
            // Panel entry, location slot, engine operation and list node are removed in turn, so
            // one index keeps meaning the same operation in all of them.
            commandPanels_.Remove((IntPtr)operation);
            commandPanelLocations_.RemoveAt(operationID);
            Viz.Engine.RemoveOperation(engine_, operationID);
            operationListRemoveDelegate_(operationID);
            // operationID now indexes the operation that followed the deleted one. For example,
            // deleting 2 of 5 refreshes indexes 2 and 3.
            RefreshOperations(operationID);
            // The later nodes' controller indexes moved with the removal.
            for (int k = operationID; k < *(int*)engine_; k++)
                operationListAddDelegate_(k, ItemInfo(Viz.Engine.GetOperation(engine_, k)), false);
        }

        public unsafe int RetrieveOperationID(Viz.Operation* operation)
        {
            return Viz.Engine.IndexOf(engine_, operation);
        }

        /// <summary>Resets the current operation's own arguments to their defaults; returns the first one.</summary>
        public unsafe Viz.AnyVariable* InitControllers()
        {
            Viz.AnyVariable* first = null;
            int[] arguments = Catalogue.GetChildren(Viz.Operation.GetNode(currentOperation_));
            for (int i = 0; i < arguments.Length; i++)
            {
                // Only inputs the operation owns are reset; inputs bound to other operations'
                // variables are left alone.
                if (!Catalogue.Get(arguments[i]).IsInput || !Viz.Engine.IsOwnArgument(engine_, currentOperationID_, i))
                    continue;
                Viz.AnyVariable* variable = Viz.Engine.GetArgument(engine_, currentOperationID_, i);
                Viz.AnyVariable.Reset(variable);
                // Remembers the first reset variable, so null comes back when nothing was reset.
                if (first == null)
                    first = variable;
            }
            // The flag is up only while the panel's controls are refreshed.
            currentOperationRunningMutex_ = true;
            currentCommandPanel_.UpdateControls(false);
            currentOperationRunningMutex_ = false;
            return first;
        }

        /// <summary>Stacks the windows of the pinned (or else of the other) controllers under the previous one.</summary>
        public static unsafe void SetParametersOrder(Viz.Engine* engine, Form containerForm, bool isPined)
        {
            for (int i = 0; i < containerForm.MdiChildren.Length; i++)
            {
                IController controller = containerForm.MdiChildren[i] as IController;
                // isPined picks controllers at or above PinedWindow; other child forms and
                // non-controllers are skipped.
                if (controller == null || (controller.ControllerState >= controllerState.PinedWindow) != isPined)
                    continue;
                // previousZOrderForm_ is static and survives between calls, so each chosen form is
                // ordered against the one handled before it, even one from an earlier call.
                if (previousZOrderForm_ != null)
                    ZOrder.SetZOrder(containerForm.MdiChildren[i], previousZOrderForm_);
                previousZOrderForm_ = containerForm.MdiChildren[i];
            }
        }

        /// <summary>After a run, the shown controllers of the other operations follow the engine too.</summary>
        public void UpdateChangedVariable(bool isMouseLeftButtonDown)
        {
            // The current operation's controllers are left out; only shown controls of other
            // operations are refreshed.
            foreach (IController controller in controllers_)
                if (!currentCommandPanel_.localControllers_.Contains(controller) && controller.Control != null && controller.Control.Visible)
                    controller.UpdateControl(false, isMouseLeftButtonDown);
        }

        /// <summary>True when no later operation reads an output of this one.</summary>
        public unsafe bool CheckOperationDeletion(int operationID)
        {
            // Only a later operation k can read this one's outputs. An argument i of k that is the
            // same variable as a non-input argument j of this operation blocks deletion; for
            // example, operation 3 reading operation 1's output stops deleting 1.
            int count = Viz.Engine.ArgumentCount(engine_, operationID);
            for (int k = operationID + 1; k < *(int*)engine_; k++)
                for (int i = 0; i < Viz.Engine.ArgumentCount(engine_, k); i++)
                    for (int j = 0; j < count; j++)
                        if (!Catalogue.Get(Catalogue.GetChildren(Viz.Operation.GetNode(Viz.Engine.GetOperation(engine_, operationID)))[j]).IsInput
                            && Viz.Engine.GetArgument(engine_, k, i) == Viz.Engine.GetArgument(engine_, operationID, j))
                            return false;
            // Also true for the last operation, where the outer loop has nothing to check.
            return true;
        }

        /// <summary>Binds the argument to the variable chosen in a selector, then re-runs.</summary>
        public unsafe void ReplaceController(Viz.AnyVariable* variable, int argumentIndex, int operationID)
        {
            // A false return leaves controllers and list unchanged, and nothing runs.
            if (!Viz.Engine.SetArgument(engine_, operationID, argumentIndex, variable))
                return;
            Viz.Operation* operation = Viz.Engine.GetOperation(engine_, operationID);
            CommandPanel panel = commandPanels_[(IntPtr)operation];
            // Every controller in the panel whose node is that argument takes the new variable and
            // its name.
            foreach (IController controller in panel.localControllers_)
                if ((ArgumentIndexOf(controller)) == argumentIndex)
                {
                    controller.CurrentVariable = variable;
                    controller.VariableIdentifier = Viz.AnyVariable.GetName(variable);
                }
            // The list node is rebuilt before the run, so it already shows the new binding.
            operationListAddDelegate_(operationID, ItemInfo(operation), false);
            DoRun(operation, variable, false, false, false, false);
        }

        #endregion
    }
}
