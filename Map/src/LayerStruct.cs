using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Map
{
    //A Layer is a vertical level in the entire Grid
    public class LayerStruct : BaseObject
    {
        public int Level;
        public MapStruct Map;
        public TileStructGrid data;

        /// <summary>
        /// The ID is passed to the base registry; zero asks for an auto-assigned id.
        /// </summary>
        public LayerStruct(int ID)
            : base(ID)
        {
        }
    }
}
