/*
 * An object layer bound to a Map, with indexers over its object data and a tree node. Delete
 * detaches it from the map's list and count and clears the current object layer if it was this
 * one, without choosing another. It then removes the layer's tree node and any parent that becomes
 * empty.
 */
using System.Windows.Forms;
using Map;

namespace Map_Creator.MapInfo
{
    public class ObjectLayer : ObjectLayerStruct
    {
        public ExtendedTreeNode Node;

        public ObjectLayer(int ID = 0) : base(ID) { }
        public Map AssociatedMap { get { return (Map)this.Map; } set { this.Map = value; } }
        public ObjectData this[int X, int Y]
        {
            get
            {
                return Data[X, Y];
            }
            set
            {
                Data[X, Y] = value;
            }
        }
        /// <summary>
        /// Takes a System.Drawing.Point, not the XNA Point used by Layer.
        /// </summary>
        public ObjectData this[System.Drawing.Point pos]
        {
            get
            {
                return Data[pos.X, pos.Y];
            }
            set
            {
                Data[pos.X, pos.Y] = value;
            }
        }
        public override void Delete()
        {
            if (AssociatedMap == null) return;
            AssociatedMap.ObjectLayers.Remove(this);
            AssociatedMap.ObjectLayerCount--;
            if (AssociatedMap.CurrentObjectLayer == this)
                    AssociatedMap.CurrentObjectLayer = null;
	        TreeNode parent = Node.Parent;
	        Node.Remove();
	        if(parent.Nodes.Count == 0) parent.Remove();
            // Cleared so that a repeated Delete stops at its first check.
            AssociatedMap = null;
            base.Delete();
        }
    }
}
