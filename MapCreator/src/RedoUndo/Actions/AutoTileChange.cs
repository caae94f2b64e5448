/*
 * Sets or clears the auto tile at one position of a tile set, and can restore the one that was
 * there before. The constructor records the new data, the tile set's ID and the prior auto data as
 * it stands at that moment. Do and Undo look the tile set up again by ID and build a fresh
 * AutoTile4 or AutoTile5 from the stored data, or store null when that data is null.
 */
using Map;
using Map_Creator.MapInfo;
using Microsoft.Xna.Framework;


namespace Map_Creator.RedoUndo.Actions
{
    class AutoTileChange : IAction
    {
        AutoTileData newAutoTile;

        int destTileSetID;
        Point destPosition;
        AutoTileData oldAutoTile;

        public AutoTileChange(AutoTileData newAutoTile, TileSet tileSet, Point destPosition)
        {
            this.newAutoTile = newAutoTile;
            destTileSetID = tileSet.ID;
            this.destPosition = destPosition;

            TileStruct tile = tileSet.DefinedAutoTiles[destPosition];
            // An empty position, or a tile that is not AutoTile4 or AutoTile5, leaves oldAutoTile
            // null, so Undo clears the position.
            if (tile == null)
                return;
            if (tile.Type == TileType.AutoTile4)
                oldAutoTile = ((AutoTile4)tile).AutoData;
            else if (tile.Type == TileType.AutoTile5)
                oldAutoTile = ((AutoTile5)tile).AutoData;
        }

        public void Do()
        {
            // The tile set is resolved by ID on every call instead of being held as a reference.
            TileSet tileSet = (TileSet)BaseObject.Objects[destTileSetID];
            if (newAutoTile == null)
            {
                tileSet.DefinedAutoTiles[destPosition] = null;
                return;
            }
            switch (newAutoTile.Type)
            {
                case AutoTileType.AutoTile4: tileSet.DefinedAutoTiles[destPosition] = new AutoTile4(newAutoTile); break;
                case AutoTileType.AutoTile5: tileSet.DefinedAutoTiles[destPosition] = new AutoTile5(newAutoTile); break;
            }

            // The rebuilt tile takes the tile set's current Index, narrowed to short.
            tileSet.DefinedAutoTiles[destPosition].TileSetIndex = (short)tileSet.Index;
        }

        public void Undo()
        {
            TileSet tileSet = (TileSet)BaseObject.Objects[destTileSetID];
            if (oldAutoTile == null)
            {
                tileSet.DefinedAutoTiles[destPosition] = null;
                return;
            }
            switch (oldAutoTile.Type)
            {
                case AutoTileType.AutoTile4: tileSet.DefinedAutoTiles[destPosition] = new AutoTile4(oldAutoTile); break;
                case AutoTileType.AutoTile5: tileSet.DefinedAutoTiles[destPosition] = new AutoTile5(oldAutoTile); break;
            }

            tileSet.DefinedAutoTiles[destPosition].TileSetIndex = (short)tileSet.Index;
        }

        public string GetDescription()
        {
            return "Change Auto Tile At : " + destPosition.X + ", " + destPosition.Y;
        }

        public string GetName()
        {
            return "Change Auto Tile";
        }
    }
}
