/*
 * Writes a map to a binary file and reads it back, rebuilding the editor's tree nodes, layers and
 * tile-set textures. The file holds a header (name, grid width and height, tile size, level count,
 * set count), then the layers sorted by Level with their cells, then the tile sets sorted by Index
 * with their raw pixels. Integers use BitConverter's byte order, and each string is a 4-byte byte
 * count followed by UTF-16 bytes. Load reads the fields in exactly the order Save writes them.
 * Before each allocation driven by a count it calls EnsureAvailable, so a damaged length ends in
 * InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Map;
using Map_Creator.MapInfo;
using System.Runtime.CompilerServices;

namespace Map_Creator
{
    static class SaveLoad
    {
        /// <summary>
        /// Creates or overwrites FileName. Layer and tile-set records are written sorted by Level
        /// and Index, so the file order does not depend on the order of the lists.
        /// </summary>
        public static void Save(MapStruct map, string FileName)
        {

            List<LayerStruct> lays = map.Layers;
            List<TileSetStruct> sets = map.TileSets;
            using (FileStream stream = File.Create(FileName))
            {
                // The byte count is written first, not the character count, so the name "Ab" gives
                // 4 followed by four UTF-16 bytes.
                byte[] bytes = BitConverter.GetBytes(Encoding.Unicode.GetByteCount(map.Name));
                stream.Write(bytes, 0, 4);
                bytes = Encoding.Unicode.GetBytes(map.Name);
                stream.Write(bytes, 0, bytes.Length);
                // The header fields follow in a fixed order that Load reads back field for field.
                bytes = BitConverter.GetBytes(map.GridSize.X);
                stream.Write(bytes, 0, bytes.Length);
                bytes = BitConverter.GetBytes(map.GridSize.Y);
                stream.Write(bytes, 0, bytes.Length);
                bytes = BitConverter.GetBytes(map.TileSize);
                stream.Write(bytes, 0, bytes.Length);
                bytes = BitConverter.GetBytes(map.Levels);
                stream.Write(bytes, 0, bytes.Length);
                bytes = BitConverter.GetBytes(map.Sets);
                stream.Write(bytes, 0, bytes.Length);

                foreach (LayerStruct lay in lays.OrderBy((l) => l.Level))
                {
                    bytes = BitConverter.GetBytes(Encoding.Unicode.GetByteCount(lay.Name));
                    stream.Write(bytes, 0, 4);
                    bytes = Encoding.Unicode.GetBytes(lay.Name);
                    stream.Write(bytes, 0, bytes.Length);
                    bytes = BitConverter.GetBytes(lay.Level);
                    stream.Write(bytes, 0, bytes.Length);
                    // Cells are written with x outer and y inner, so a 3 by 2 grid goes out as
                    // (0,0),(0,1),(1,0),(1,1),(2,0),(2,1); Load walks the grid in the same order.
                    for (int x = 0; x < map.GridSize.X; x++)
                    {
                        for (int y = 0; y < map.GridSize.Y; y++)
                        {
                            // An empty cell is stored as the pair -1, -1, which Load recognizes
                            // and leaves null.
                            if (lay.data[x, y] == null)
                            {
                                bytes = BitConverter.GetBytes((short)-1);
                                stream.Write(bytes, 0, bytes.Length);
                                bytes = BitConverter.GetBytes((short)-1);
                                stream.Write(bytes, 0, bytes.Length);
                            }
                            else
                            {
                                bytes = BitConverter.GetBytes(lay.data[x, y].Value);
                                stream.Write(bytes, 0, bytes.Length);
                                bytes = BitConverter.GetBytes(lay.data[x, y].TileSetIndex);
                                stream.Write(bytes, 0, bytes.Length);
                            }
                        }
                    }
                }
                foreach (TileSetStruct set in sets.OrderBy((s) => s.Index))
                {
                    bytes = BitConverter.GetBytes(Encoding.Unicode.GetByteCount(set.Name));
                    stream.Write(bytes, 0, 4);
                    bytes = Encoding.Unicode.GetBytes(set.Name);
                    stream.Write(bytes, 0, bytes.Length);
                    bytes = BitConverter.GetBytes(set.Index);
                    stream.Write(bytes, 0, bytes.Length);
                    bytes = BitConverter.GetBytes(set.TilesImage.Width);
                    stream.Write(bytes, 0, bytes.Length);
                    bytes = BitConverter.GetBytes(set.TilesImage.Height);
                    stream.Write(bytes, 0, bytes.Length);

                    // GetData copies the texture row by row, and each pixel is stored uncompressed
                    // as its 4-byte packed value, so a 256 by 256 set adds 262144 bytes.
                    Color[] pixels = new Color[set.TilesImage.Width * set.TilesImage.Height];
                    set.TilesImage.GetData(pixels);
                    foreach (Color col in pixels)
                    {
                        bytes = BitConverter.GetBytes(col.PackedValue);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new map from the file, creates its tree node, context menu and group nodes, and
        /// may make it the selected map. A bad length or size throws InvalidDataException, and the
        /// using block closes the stream in either case.
        /// </summary>
        public static Map_Creator.MapInfo.Map Load(string FileName)
        {
            using (FileStream stream = File.OpenRead(FileName))
            {
                // One scratch buffer serves every read. It starts at 255 bytes, is replaced by a
                // larger one when a string needs more room, and never shrinks.
                byte[] read = new byte[255];
                Map_Creator.MapInfo.Map map = new Map_Creator.MapInfo.Map(0);
                map.Layers = new List<LayerStruct>();
                stream.Read(read, 0, 4);
                int len = BitConverter.ToInt32(read, 0);
                // Checks that len bytes of name remain before the buffer is sized, so a huge or
                // negative length cannot cause a large allocation.
                EnsureAvailable(stream, len, 1);
                if (read.Length < len)
                {
                    read = new byte[len];
                }
                stream.Read(read, 0, len);
                map.Name = Encoding.Unicode.GetString(read, 0, len);
                map.Node = new ExtendedTreeNode(map.Name, NodeType.Map, map);
                map.Node.ContextMenuStrip = new 
                    Map_Creator.MainForm.Controls.MenuStrips.MapMenuStrip();
                stream.Read(read, 0, 4);
                map.GridSize.X = BitConverter.ToInt32(read, 0);
                stream.Read(read, 0, 4);
                map.GridSize.Y = BitConverter.ToInt32(read, 0);
                stream.Read(read, 0, 4);
                map.TileSize = BitConverter.ToInt32(read, 0);
                stream.Read(read, 0, 4);
                map.Levels = BitConverter.ToInt32(read, 0);
                stream.Read(read, 0, 4);
                map.Sets = BitConverter.ToInt32(read, 0);
                if (map.GridSize.X < 0 || map.GridSize.Y < 0)
                {
                    throw new InvalidDataException("The map file contains an invalid grid size.");
                }
                // Each layer record needs at least 8 bytes (name length and level) and each tile
                // set at least 16 (name length, index, width, height). These checks reject counts
                // the rest of the file could not hold; with 100 bytes left, at most 6 sets pass.
                EnsureAvailable(stream, map.Levels, 8);
                EnsureAvailable(stream, map.Sets, 16);

                // The first map loaded becomes the selected one, and later loads leave the
                // selection alone.
                if (Map_Creator.MapInfo.Map.SelectedMap == null)
                {
                    Map_Creator.MapInfo.Map.SelectedMap = map;
                }
                map.Selection = new Map_Creator.Painters.Selection(map.TileSize, new Point());
                
                for (int l = 0; l < map.Levels; l++)
                {
                    Layer lay = new Layer(0);
                    lay.Map = map;
                    // The product is taken as long so that a grid such as 50000 by 50000 does not
                    // overflow int before the check. Each cell needs 4 bytes, two shorts.
                    EnsureAvailable(stream, (long)map.GridSize.X * map.GridSize.Y, 4);
                    lay.data = new TileStructGrid(map.GridSize.X, map.GridSize.Y);
                    map.Layers.Add(lay);
                    stream.Read(read, 0, 4);
                    len = BitConverter.ToInt32(read, 0);
                    EnsureAvailable(stream, len, 1);
                    if (read.Length < len)
                    {
                        read = new byte[len];
                    }
                    stream.Read(read, 0, len);
                    lay.Name = Encoding.Unicode.GetString(read, 0, len);
                    lay.Node = new ExtendedTreeNode(lay.Name, NodeType.Layer, lay);
                    lay.Node.ContextMenuStrip = new Map_Creator.MainForm.Controls.MenuStrips.LayerMenuStrip();
                    // The Layers group node is created with the first layer only, and every layer
                    // node is added under it.
                    if (!map.Node.Nodes.ContainsKey("Layers"))
                    {
                        map.Node.Nodes.Add("Layers", "Layers");
                    }
                    map.Node.Nodes["Layers"].Nodes.Add(lay.Node);
                    stream.Read(read, 0, 4);
                    lay.Level = BitConverter.ToInt32(read, 0);
                    for (int x = 0; x < map.GridSize.X; x++)
                    {
                        for (int y = 0; y < map.GridSize.Y; y++)
                        {
                            stream.Read(read, 0, 2);
                            short value = BitConverter.ToInt16(read, 0);
                            stream.Read(read, 0, 2);
                            short tileSetIndex = BitConverter.ToInt16(read, 0);
                            // A cell stays null only when both shorts are -1, which is Save's
                            // empty marker; any other pair becomes a Tile.
                            if (value != -1 || tileSetIndex != -1)
                            {
                                lay.data[x, y] = new Tile()
                                {
                                    Value = value,
                                    TileSetIndex = tileSetIndex
                                };
                            }
                        }
                    }
                }
                for (int s = 0; s < map.Sets; s++)
                {
                    stream.Read(read, 0, 4);
                    len = BitConverter.ToInt32(read, 0);
                    EnsureAvailable(stream, len, 1);
                    if (read.Length < len)
                    {
                        read = new byte[len];
                    }
                    stream.Read(read, 0, len);
                    string name = Encoding.Unicode.GetString(read, 0, len);
                    stream.Read(read, 0, 4);
                    int index = BitConverter.ToInt32(read, 0);
                    stream.Read(read, 0, 4);
                    int width = BitConverter.ToInt32(read, 0);
                    stream.Read(read, 0, 4);
                    int height = BitConverter.ToInt32(read, 0);
                    if (width < 0 || height < 0)
                    {
                        throw new InvalidDataException("The map file contains an invalid tile set size.");
                    }
                    // Each pixel takes 4 bytes, so a 64 by 32 set needs 8192 bytes left in the
                    // stream.
                    EnsureAvailable(stream, (long)width * height, 4);
                    Microsoft.Xna.Framework.Color[] pixels = new Microsoft.Xna.Framework.Color[height * width];
                    for (int col = 0; col < height * width; col++)
                    {
                        stream.Read(read, 0, 4);
                        int packed = BitConverter.ToInt32(read, 0);
                        // The packed value is split low byte first into red, green, blue and
                        // alpha, the reverse of the Color.PackedValue that Save writes.
                        pixels[col] = new Microsoft.Xna.Framework.Color((byte)packed, (byte)(packed >> 8), (byte)(packed >> 16), (byte)(packed >> 24));
                    }
                    // A graphics device is taken from the service to create the texture, and
                    // Release is called before the pixels are copied in.
                    XNA.GraphicsDeviceService service = XNA.GraphicsDeviceService.AddRef(System.IntPtr.Zero, 0, 0);
                    Texture2D tex = new Texture2D(service.GraphicsDevice, width, height);
                    service.Release(false);
                    tex.SetData(pixels);
                    // The tile count on each axis comes from integer division. A 100 by 64 image
                    // with TileSize 32 gives 3 by 2 tiles, and partial tiles are dropped.
                    Point tilesSize = new Point(tex.Width / map.TileSize, tex.Height / map.TileSize);
                    TileSet set = new TileSet(tex, tilesSize, index, map, name);
                    ExtendedTreeNode node = new ExtendedTreeNode(name, NodeType.TileSet, set);
                    set.Node = node;
                    if (!map.Node.Nodes.ContainsKey("TileSets"))
                    {
                        map.Node.Nodes.Add("TileSets", "TileSets");
                    }
                    map.Node.Nodes["TileSets"].Nodes.Add(node);
                    set.TileSetMap = map;
                    map.TileSets.Add(set);
                }
                // The first loaded set becomes current only when there is at least one set.
                if (map.Sets > 0)
                {
                    map.CurrentTileSet = (TileSet)map.TileSets[0];
                }
                // The current layer is taken from the map's indexer with Levels - 1.
                map.CurrentLayer = map[map.Levels - 1];
                return map;
            }
        }

        /// <summary>
        /// Throws unless count items of bytesEach bytes each fit in the rest of the stream, and
        /// also throws on a negative count. Dividing the remainder, rather than multiplying the
        /// count, avoids overflow. The division rounds down, so with 7 bytes left and bytesEach 4
        /// only a count of 0 or 1 passes.
        /// </summary>
        private static void EnsureAvailable(Stream stream, long count, long bytesEach)
        {
            if (count < 0 || count > (stream.Length - stream.Position) / bytesEach)
            {
                throw new InvalidDataException("The map file is truncated or corrupt.");
            }
        }


    }
}
