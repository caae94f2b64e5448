using System.Windows.Forms;
using Map;

namespace Map_Creator
{
    public enum NodeType { Map, Layer, TileSet, DataGrid, ObjectLayer }

    /// <summary>
    /// A tree node that knows what kind of map object it stands for and holds that object.
    /// </summary>
    public class ExtendedTreeNode : TreeNode
    {
        public NodeType Type;
        public BaseObject Obj;

        public ExtendedTreeNode(string text, NodeType type, BaseObject obj)
            : base(text)
        {
            Type = type;
            Obj = obj;
        }
    }
}
