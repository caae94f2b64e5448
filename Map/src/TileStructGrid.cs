using Microsoft.Xna.Framework;

namespace Map
{
    /// <summary>
    /// A grid of tiles; the grids of the editor override the [x, y] indexer to store them their
    /// own way, and the [Point] indexer goes through it.
    /// </summary>
    public class TileStructGrid
    {
        public Point Size;
        protected TileStruct[,] tiles;

        public TileStructGrid()
        {
        }

        public TileStructGrid(int x, int y)
        {
            Size = new Point(x, y);
            tiles = new TileStruct[x, y];
        }

        public virtual TileStruct this[int x, int y]
        {
            get { return tiles[x, y]; }
            set { tiles[x, y] = value; }
        }

        public TileStruct this[Point pos]
        {
            get { return this[pos.X, pos.Y]; }
            set { this[pos.X, pos.Y] = value; }
        }
    }
}
