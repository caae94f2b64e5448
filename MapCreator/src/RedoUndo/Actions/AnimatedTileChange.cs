/*
 * Replaces the animated tile at one position of a tileset and can put the previous tile back. The
 * tileset is looked up by its ID on every Do and Undo.
 */
using Map;
using Map_Creator.MapInfo;
using Microsoft.Xna.Framework;

namespace Map_Creator.RedoUndo.Actions
{
    class AnimatedTileChange : IAction
    {
        AnimatedTile newAnimatedTile;
        int destTileSetID;
        Point destPosition;
        AnimatedTile oldAnimatedTile;
        
        public AnimatedTileChange(AnimatedTile newAnimatedTile, TileSet tileSet, Point destPosition)
        {
            this.newAnimatedTile = newAnimatedTile;
            this.destTileSetID = tileSet.ID;
            this.destPosition = destPosition;
            // The old tile is read here, so the action must be built before the tileset is
            // changed, or Undo would restore the new tile.
            this.oldAnimatedTile = (AnimatedTile)tileSet.DefinedAnimatedTiles[destPosition];
        }

        public void Do()
        {
            TileSet tileSet = (TileSet)(BaseObject.Objects[destTileSetID]);
            tileSet.DefinedAnimatedTiles[destPosition] = newAnimatedTile;
        }

        public void Undo()
        {
            TileSet tileSet = (TileSet)(BaseObject.Objects[destTileSetID]);
            tileSet.DefinedAnimatedTiles[destPosition] = oldAnimatedTile;
        }

        public string GetDescription()
        {
            return "Change Animated Tile At : " + destPosition.X + ", " + destPosition.Y;
        }

        public string GetName()
        {
            return "Change Animated Tile";
        }
    }
}
