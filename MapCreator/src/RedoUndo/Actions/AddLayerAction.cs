/*
 * Adds a top layer to a map found by its stored ID, remembers that layer, and removes it again on
 * Undo.
 */
using Map;
using Map_Creator.MapInfo;


namespace Map_Creator.RedoUndo.Actions
{
    class AddLayerAction : IAction
    {
        int mapID;
        Layer layer;
        int layerID;

        public AddLayerAction(MapInfo.Map map)
        {
            mapID = map.ID;
        }

        public void Do()
        {
            MapInfo.Map map = (MapInfo.Map) BaseObject.Objects[mapID];
            // The first Do passes the default ID 0; later Do calls pass the ID recorded by the
            // previous one.
            map.AddTopLayer(layerID);
            layer = map[map.Levels - 1];
            layerID = layer.ID;
        }

        public void Undo()
        {
            layer.Delete();
        }

        public string GetDescription()
        {
            return "Adds a Top Layer";
        }

        public string GetName()
        {
            return "Add Layer";
        }
    }
}
