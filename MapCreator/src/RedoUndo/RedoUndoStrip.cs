/*
 * A tool strip whose Undo and Redo split buttons use their drop-down lists as stacks, newest at
 * index 0, with each item's Tag holding its IAction. Undo calls the action's Undo and moves the
 * item to the redo list, and Redo calls Do and moves it back. Adding an action clears the redo
 * list and keeps at most 25 undo entries. Clicking a listed item steps through every action down
 * to and including it, and OnRedoUndo fires after each single step.
 */
#region Using Statements
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
#endregion

namespace Map_Creator.RedoUndo
{
    /// <summary>
    ///     A Class Used To Handle The Redoing And Undoing Of Actions
    /// </summary>
    public class RedoUndoStrip : ToolStrip, IRedoUndo
    {
        #region Map Fields

        private IContainer components;
        private ToolStripSplitButton UndoButton;
        private ToolStripSplitButton RedoButton;

        #endregion

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.UndoButton = new System.Windows.Forms.ToolStripSplitButton();
            this.RedoButton = new System.Windows.Forms.ToolStripSplitButton();
            this.SuspendLayout();
            // 
            // UndoButton
            // 
            this.UndoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.UndoButton.Image = Properties.Resources.Undo;
            this.UndoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.UndoButton.Name = "UndoButton";
            this.UndoButton.Size = new System.Drawing.Size(32, 22);
            this.UndoButton.Text = "Undo";
            this.UndoButton.ButtonClick += new System.EventHandler(this.OnUndoButtonClick);
            // 
            // RedoButton
            // 
            this.RedoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RedoButton.Image = Properties.Resources.Redo;
            this.RedoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RedoButton.Name = "RedoButton";
            this.RedoButton.Size = new System.Drawing.Size(32, 22);
            this.RedoButton.Text = "Redo";
            this.RedoButton.ButtonClick += new System.EventHandler(this.OnRedoButtonClick);
            // 
            // ToolStrip
            // 
            this.Items.AddRange(new ToolStripItem[] { this.UndoButton, this.RedoButton });
            this.ResumeLayout(false);
        }

        #endregion

        #region Events

        public event RedoUndoDelegate OnRedoUndo;

        #endregion

        #region Constructors

        public RedoUndoStrip()
        {
            InitializeComponent();
        }

        public RedoUndoStrip(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }

        #endregion

        #region Methods

        private void Redo()
        {
            if (RedoButton.DropDownItems.Count == 0)
                return;

            IAction action = (IAction)RedoButton.DropDownItems[0].Tag;

            action.Do();

            // A tool strip item has one owner, so inserting it into the undo list also takes it
            // out of the redo list; no RemoveAt is needed.
            UndoButton.DropDownItems.Insert(0, RedoButton.DropDownItems[0]);

            if (OnRedoUndo != null)
                OnRedoUndo(this, action);
        }

        private void Undo()
        {
            if (UndoButton.DropDownItems.Count == 0)
                return;

            IAction action = (IAction)UndoButton.DropDownItems[0].Tag;

            action.Undo();

            RedoButton.DropDownItems.Insert(0, UndoButton.DropDownItems[0]);

            if (OnRedoUndo != null)
                OnRedoUndo(this, action);
        }

        public void AddActionAndExecute(IAction action)
        {
            action.Do();

            AddAction(action);
        }

        public void AddAction(IAction action)
        {
            ToolStripButton buttonItem = new ToolStripButton(action.GetName());
            buttonItem.Tag = action;
            buttonItem.ToolTipText = action.GetDescription();
            // The handler travels with the item between lists, and Action_OnClick uses OwnerItem
            // to tell which list it is in now.
            buttonItem.Click += Action_OnClick;

            UndoButton.DropDownItems.Insert(0, buttonItem);

            // The 26th entry, the oldest, is dropped and can no longer be undone.
            if (UndoButton.DropDownItems.Count > 25)
                UndoButton.DropDownItems.RemoveAt(25);

            // A new action makes the undone actions' history invalid, so every redo entry is
            // discarded.
            if (RedoButton.DropDownItems.Count > 0)
                RedoButton.DropDownItems.Clear();
        }

        private void Action_OnClick(object sender, EventArgs e)
        {
            var item = (ToolStripItem)sender;

            if (item.OwnerItem == UndoButton)
            {
                // Undoes from the top until the clicked item is on top, then once more for the
                // item itself. Clicking the third entry gives three Undo calls.
                while (UndoButton.DropDownItems[0] != item)
                    Undo();

                Undo();
            }
            else if (item.OwnerItem == RedoButton)
            {
                while (RedoButton.DropDownItems[0] != item)
                    Redo();

                Redo();
            }
        }

        #endregion

        #region Event Handlers

        private void OnRedoButtonClick(object sender, EventArgs e)
        {
            Redo();
        }

        private void OnUndoButtonClick(object sender, EventArgs e)
        {
            Undo();
        }

        #endregion
    }
}
