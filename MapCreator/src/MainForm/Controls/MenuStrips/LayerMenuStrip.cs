/*
 * Runs the layer context menu. Move Up and Move Down swap the selected layer with its neighbour,
 * both in the map tree and in the layers' Level values. The Opened handler enables only the moves
 * that keep Level within 0 to Levels - 1.
 */
using Map_Creator.MapInfo;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Map_Creator.MainForm.Controls.MenuStrips
{
	public partial class LayerMenuStrip
	{
		public LayerMenuStrip()
		{
			this.InitializeComponent();
		}

		public LayerMenuStrip(IContainer container)
		{
			container.Add(this);
			this.InitializeComponent();
		}

		/// <summary>
		/// Example: a layer at Level 2 is removed and reinserted at index 1. It becomes Level 1,
		/// and the layer read from index 1 becomes Level 2, so the node's index stays in step with
		/// Level.
		/// </summary>
		private void MoveUpOnClick(object sender, System.EventArgs e)
		{
			ExtendedTreeNode node = MapTreeView.Instance.SelectedNode as ExtendedTreeNode;

			if(node == null)
				return;

			Layer layer = node.Obj as Layer;
			TreeView tv = node.TreeView;
			TreeNode tn = node.Parent;
			if(layer.Level > 0)
			{
				tv.BeginUpdate();
				node.Remove();
				// This neighbour is read before either Level changes, so it is the layer being
				// swapped.
				Layer swappedLayer = layer.AssociatedMap[layer.Level - 1];
				tn.Nodes.Insert(layer.Level - 1, node);
				layer.Level--;
				swappedLayer.Level++;
				tv.SelectedNode = node;
				tv.EndUpdate();
				// Clearing CurrentLayer and then setting it again reassigns the same layer after
				// its Level has changed.
				layer.AssociatedMap.CurrentLayer = null;
				layer.AssociatedMap.CurrentLayer = layer;
			}
		}

		private void MoveDownOnClick(object sender, System.EventArgs e)
		{
			ExtendedTreeNode node = MapTreeView.Instance.SelectedNode as ExtendedTreeNode;

			if(node == null)
				return;

			Layer layer = node.Obj as Layer;
			TreeView tv = node.TreeView;
			TreeNode tn = node.Parent;
			if(layer.Level < layer.AssociatedMap.Levels - 1)
			{
				tv.BeginUpdate();
				node.Remove();
				Layer swappedLayer = layer.AssociatedMap[layer.Level + 1];
				tn.Nodes.Insert(layer.Level + 1, node);
				layer.Level++;
				swappedLayer.Level--;
				tv.SelectedNode = node;
				tv.EndUpdate();
				layer.AssociatedMap.CurrentLayer = null;
				layer.AssociatedMap.CurrentLayer = layer;
			}
		}

		private void OnOpened(object sender, System.EventArgs e)
		{
			ExtendedTreeNode node = MapTreeView.Instance.SelectedNode as ExtendedTreeNode;

			if(node == null)
				return;

			Layer layer = node.Obj as Layer;
			// With Levels of 3, Level 2 disables Move Down and Level 0 disables Move Up.
			MoveDownMenuItem.Enabled = layer.Level < layer.AssociatedMap.Levels - 1;
			MoveUpMenuItem.Enabled = layer.Level > 0;
		}
	}
}
