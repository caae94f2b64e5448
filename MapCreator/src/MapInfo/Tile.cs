/*
 * A TileStruct whose constructor sets its Type to TileType.Tile once base initialization has run.
 */
using Map;


namespace Map_Creator.MapInfo
{
    public class Tile : TileStruct
    {
        #region Constructors (1) 

        public Tile()
            : base()
        {
            this.Type = TileType.Tile;
        }

        #endregion Constructors 
    }
}
