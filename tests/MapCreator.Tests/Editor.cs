/*
 * Test helpers that open the editor's main window and drive it the way a user would. Menu and
 * toolbar commands are found by their text and clicked. Mouse input is delivered by calling the
 * controls' protected handlers through reflection, with Field and Call. Modal dialogs are answered
 * by WhenShown, which must be registered before the action that opens the dialog, because that
 * action does not return until the dialog closes. WithMap and TileSetImage build a known starting
 * state whose tile colours and numbers the tests check. Map reads a static selection, so the
 * selection is shared across all instances.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Map_Creator;
using Map_Creator.MainForm;
using Map_Creator.MainForm.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MapCreator.Tests
{
    using Map = Map_Creator.MapInfo.Map;

    /// <summary>
    /// Drives the main window as a user does: its commands, and the mouse on its controls.
    /// </summary>
    class Editor
    {
        /// <summary>
        /// Each Editor owns a fresh main window, created when the instance is constructed.
        /// </summary>
        public readonly MapEditor Window = new MapEditor();
        /// <summary>
        /// One colour per tile of the 4x2 set. Index i is the tile numbered i, counted row by row.
        /// </summary>
        public static readonly Color[] TileColors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta, Color.White, Color.Gray };

        static Editor()
        {
            // Mono answers an exception inside a message loop with a modal error dialog, which
            // no one closes here: the exception is thrown on, so the test fails instead of hanging.
            Application.ThreadException += (sender, e) => ExceptionDispatchInfo.Capture(e.Exception).Throw();
        }

        public Editor()
        {
            // Shows the window and processes the queued messages, so its controls are ready before
            // a test touches them.
            Window.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Reads the static selection rather than anything held by this instance, so it reports
        /// whichever map was selected last.
        /// </summary>
        public Map Map { get { return Map.SelectedMap; } }

        /// <summary>A new 10x8 map of 16 pixel tiles with one layer and a 4x2 tile set.</summary>
        public static Editor WithMap()
        {
            // The map is created first, then its layer, then the tile set is added to it.
            var editor = new Editor();
            editor.Window.NewMap("Test Map", 10, 8, 16);
            editor.Command("Add Layer");
            editor.Window.AddTileSet(TileSetImage("tiles"));
            return editor;
        }

        /// <summary>A 64x32 image of 16 pixel tiles, tile i filled with TileColors[i].</summary>
        public static string TileSetImage(string name)
        {
            // A fresh folder per call keeps the file name equal to the given name, which becomes
            // the tile set's name, without clashing with earlier runs.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name + ".png");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var image = new Bitmap(64, 32))
            using (var graphics = Graphics.FromImage(image))
            {
                // Tile i goes to column i % 4 and row i / 4. For example, tile 6 is filled at
                // pixel (32, 16).
                for (int i = 0; i < 8; i++)
                    using (var brush = new SolidBrush(TileColors[i]))
                        graphics.FillRectangle(brush, i % 4 * 16, i / 4 * 16, 16, 16);
                image.Save(path);
            }
            return path;
        }

        public void Command(string text)
        {
            // Only items one level below the top-level menus are searched. First throws if no item
            // has that text.
            ToolStripItem item = Window.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(menu => menu.DropDownItems.Cast<ToolStripItem>()).First(i => i.Text == text);
            item.PerformClick();
        }

        public void Tool(string text)
        {
            // Takes the first tool strip directly on the window that holds an item with this text.
            ToolStrip toolBar = Window.Controls.OfType<ToolStrip>().First(strip => strip.Items.Cast<ToolStripItem>().Any(i => i.Text == text));
            toolBar.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
        }

        /// <summary>
        /// Item 0 of the strip is undo and item 1 is redo. PerformButtonClick presses the button
        /// part, not its drop-down.
        /// </summary>
        public void Undo() { ((ToolStripSplitButton)Window.RedoUndoStrip.Items[0]).PerformButtonClick(); }
        public void Redo() { ((ToolStripSplitButton)Window.RedoUndoStrip.Items[1]).PerformButtonClick(); }
        /// <summary>
        /// The number of entries in the undo button's drop-down list.
        /// </summary>
        public int UndoCount { get { return ((ToolStripSplitButton)Window.RedoUndoStrip.Items[0]).DropDownItems.Count; } }

        public T Panel<T>(string name) { return (T)Field(Window.TilesPanels, name); }

        public void SelectTab(string text)
        {
            var tabs = (TabControl)Field(Window.TilesPanels, "TabControl");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(page => page.Text == text);
        }

        /// <summary>A left drag on a control from one tile to another, in tiles of the given size.</summary>
        public static void Drag(Control control, int size, int x1, int y1, int x2, int y2)
        {
            // Each point is one pixel inside its tile's corner. With size 16, tile (2, 1) becomes
            // pixel (33, 17).
            Mouse(control, "OnMouseDown", MouseButtons.Left, x1 * size + 1, y1 * size + 1);
            Mouse(control, "OnMouseMove", MouseButtons.Left, x2 * size + 1, y2 * size + 1);
            Mouse(control, "OnMouseUp", MouseButtons.Left, x2 * size + 1, y2 * size + 1);
        }

        /// <summary>
        /// Uses the zoomed size, so tile coordinates still hit the right cells after zooming.
        /// </summary>
        public void DragOnMap(int x1, int y1, int x2, int y2) { Drag(Window.MapPanel, Map.ZoomedTileSize, x1, y1, x2, y2); }

        public static void Mouse(Control control, string handler, MouseButtons button, int x, int y, int delta = 0)
        {
            // Calls the handler directly with a single click, so no window message is involved.
            Call(control, handler, new MouseEventArgs(button, 1, x, y, delta));
        }

        public void DoubleClickNode(TreeNode node)
        {
            // Call matches by name and argument count, so this reaches a two-parameter handler,
            // with the tree passed as sender.
            Call(Window.MapTreeView, "OnNodeDoubleClick", Window.MapTreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
        }

        public void ClickNode(TreeNode node)
        {
            Call(Window.MapTreeView, "OnNodeClick", Window.MapTreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
        }

        /// <summary>
        /// Runs the action on the next modal dialog of type T once it is shown, from its own loop.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                // Any visible form of type T except the main window. With T as Form, this means
                // the first such dialog.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !(f is MapEditor));
                if (form == null) return;
                // Unsubscribes before running the action, so the action runs once even if it
                // triggers more idle events.
                Application.Idle -= idle;
                action(form);
            };
            Application.Idle += idle;
        }

        public static object Field(object target, string name)
        {
            // GetField does not return private fields declared on base types, so each type up the
            // chain is asked in turn.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                // The first method with this name and argument count wins. Types are searched from
                // the most derived one up.
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                // Invoke wraps any exception thrown by the handler in a TargetInvocationException.
                if (method != null) return method.Invoke(target, args);
            }
            throw new MissingMethodException(name);
        }
    }
}
