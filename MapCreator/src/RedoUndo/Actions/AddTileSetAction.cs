/*
 * Records adding a tile set image to a map by map ID and file path. Do loads it through
 * Map.AddTileSet and keeps the created set, and Undo deletes that set.
 */
using Map_Creator.MapInfo;

namespace Map_Creator.RedoUndo.Actions
{
    internal class AddTileSetAction : IAction
    {
        private int mapID;
        private string tileSetFilePath;
        private string name;

        private TileSet tileSet;
        private int tileSetID;

        public AddTileSetAction(MapInfo.Map map, string tileSetFilePath)
        {
            mapID = map.ID;
            this.tileSetFilePath = tileSetFilePath;
            name = System.IO.Path.GetFileNameWithoutExtension(tileSetFilePath);
        }

        public void Do()
        {
            // The map is looked up by ID on each Do, so a redo uses whatever object is registered
            // under that ID then.
            MapInfo.Map map = (MapInfo.Map)Map.BaseObject.Objects[mapID];

            map.AddTileSet(tileSetFilePath, tileSetID);

            tileSet = (TileSet)map.TileSets.Find(set => set.Name == name);
            // The ID is 0 on the first Do and becomes the created set's ID, so a later redo
            // recreates the set with the same ID.
            tileSetID = tileSet.ID;
        }

        public void Undo()
        {
            tileSet.Delete();
        }

        public string GetDescription()
        {
            return "Add The " + name + " TileSet";
        }

        public string GetName()
        {
            return "Add TileSet";
        }
    }
}
