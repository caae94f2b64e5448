using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Map_Creator.MapInfo
{
    /// <summary>
    /// A grid of values of one type, stored either at map level or at tile set level.
    /// </summary>
    public class CustomDataGrid : global::Map.CustomDataGridStruct
    { 
        #region Accessors
        public ExtendedTreeNode Node;

        public Map AssociatedMap
        {
            get { return (Map)Map; }
            set { Map = value; }
        }

        public TileSet AssociatedTileSet
        {
            get { return (TileSet)TileSet; }
            set { TileSet = value; }
        }

        public object this[int x, int y]
        {
            get { return Data.GetValue(x, y); }
            set { Data.SetValue(value, x, y); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Data gets size.X by size.Y elements of the given type, each holding that type's default
        /// value.
        /// </summary>
        public CustomDataGrid(Type type, Point size, int ID = 0) : base (ID)
        {
            DataType = type;
            GridSize = size;
            Data = Array.CreateInstance(type, GridSize.X, GridSize.Y);
        }
        #endregion

        #region Methods/Deletion



        /// <summary>
        /// Returns the value that follows the given one for this datagrid's type.
        /// </summary>
        /// <param name="value">The value to cycle.</param>
        public object NextValue(object value)
        {
            // Int values cycle from 0 to 9: 9 becomes 0, and a value that is not an int counts as
            // 0, giving 1.
            if (DataType == typeof(int))
            {
                int val = (value is int ? (int)value : 0);
                return (val + 1) % 10;
            }
            else if (DataType == typeof(bool))
            {
                // A value that is not a bool counts as false, so it becomes true.
                bool val = (value is bool) && (bool)value;
                return !val;
            }
            // Other types have no next value and return null.
            return null;
        }

        /// <summary>
        /// Deletes this datagrid object from its level (map or tileset)
        /// </summary>
        public override void Delete()
        {
            // A grid with no map is already deleted or was never attached, so a second call does
            // nothing.
            if (AssociatedMap == null)
                return;

            // delete this from the tileset list of datagrids
            if (AssociatedTileSet != null)
            {
                AssociatedTileSet.DataGrids.Remove(this);
                // DataGridCount is kept in step with the list by hand.
                AssociatedTileSet.DataGridCount--;

                if (AssociatedTileSet.CurrentDataGrid == this)
                    AssociatedTileSet.CurrentDataGrid = null;
            }
            else
            // delete this from the map list of datagrids
            {
                AssociatedMap.DataGrids.Remove(this);
                AssociatedMap.DataGridCount--;

                if (AssociatedMap.CurrentDataGrid == this)
                    AssociatedMap.CurrentDataGrid = null;
            }

            // remove from the node
            var par = Node.Parent;
            // The parent is read before Remove, because afterwards Node.Parent is null.
            Node.Remove();

            // An emptied grouping node is removed as well.
            if (par.Nodes.Count == 0) par.Remove();

            // set the associated map and tile sets to null
            AssociatedMap = null;
            AssociatedTileSet = null;
            base.Delete();
        }
        #endregion
    }
}
