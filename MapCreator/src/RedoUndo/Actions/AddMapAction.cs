/*
 * Undoable step that builds a sized Map, wraps it in a new tree node with a map context menu, adds
 * that node to the given TreeView and makes the map the selected one; Undo deletes the map.
 */
using Microsoft.Xna.Framework;
using Map_Creator.MapInfo;
using System.Windows;
using System.Windows.Forms;

namespace Map_Creator.RedoUndo.Actions
{
	class AddMapAction : IAction
	{
		private Point size;
		private int tileSize;
		private string name;
		private Map_Creator.MapInfo.Map map;
		private TreeView tree;
		private int mapID;

		public AddMapAction(Point size, int tileSize, string name, TreeView tree)
		{
			this.size = size;
			this.tileSize = tileSize;
			this.name = name;
			this.tree = tree;
		}

		public void Do()
		{
			// mapID is 0 on the first Do; afterwards it holds the ID the new Map reported, so a
			// redo passes that same ID back to the constructor.
			map = new Map_Creator.MapInfo.Map(size, tileSize, mapID);
			map.Name = name;
			mapID = map.ID;

			ExtendedTreeNode node = new ExtendedTreeNode(name, NodeType.Map, map);
			map.Node = node;

			node.ImageIndex = 0;
			node.ContextMenuStrip = new Map_Creator.MainForm.Controls.MenuStrips.MapMenuStrip();
			tree.Nodes.Add(node);

			Map_Creator.MapInfo.Map.SelectedMap = map;
		}

		public void Undo()
		{
			map.Delete();
		}

		public string GetDescription()
		{
			return "Adds a Map Named " + name + " and Sized:" + size.X + ", " + size.Y;
		}

		public string GetName()
		{
			return "Add Map";
		}
	}
}
