/*
 * Provides an editor control for a four-by-four auto-tile, drawing a mapping texture with the
 * chosen tiles over it in 32-pixel cells. Initialize must run before the first paint, since it
 * supplies the tile set, the selection source, the undo handler and the texture that Draw uses. A
 * left click puts the tile selected in the tile set control into the clicked cell, and a right
 * click empties it. Both go through the undo handler as array replacements on the tiles array, so
 * undo and redo change the same array that Draw and GetAutoTile read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Map_Creator.RedoUndo;
using Map_Creator.RedoUndo.Actions;
using Map;
using Map_Creator.MapInfo;
using Map_Creator.AnimatedTileEditor;

namespace Map_Creator.AutoTileEditor
{
    public class AutoTiles4Designer : Map_Creator.XNA.GraphicsDeviceControl
    {
        Texture2D MappingTexture;
        #region Instance Data
        /// <summary>
        /// Sixteen cells in row-major order; a null entry is an empty cell and is skipped when
        /// drawing.
        /// </summary>
        TileStruct[] tiles = new TileStruct[16];//the tile being edited
        TileSet tileSet;
        TileSetControl tileSetControl;
        IRedoUndo actionHandler;
        #endregion

        public AutoTiles4Designer()
        {
            InitializeComponent();
        }

        public void Initialize(AutoTileData tileData, TileSet set, TileSetControl control, IRedoUndo redoUndo)
        {
            tileSet = set;
            tileSetControl = control;
            actionHandler = redoUndo;
            // Undo and redo change the tiles array outside this control's own click handlers, so
            // the control repaints itself when they happen.
            actionHandler.OnRedoUndo += new RedoUndoDelegate(actionHandler_OnRedoUndo);
            ContentManager content = new ContentManager(Services, "Content");
            MappingTexture = content.Load<Texture2D>("AutoTileMapping");

            // Loaded data is used only when it is a four-tile auto-tile; otherwise the sixteen
            // empty cells stay.
            if (tileData != null && tileData.Type == AutoTileType.AutoTile4)
            {
                tiles = tileData.Tiles;
            }
        }

        void actionHandler_OnRedoUndo(IRedoUndo actionHandler, IAction action)
        {
            this.Invalidate();
        }

        protected override void Draw(System.Windows.Forms.PaintEventArgs e)
        {
            GraphicsDevice.Clear(Color.FromNonPremultiplied(BackColor.R, BackColor.G,
                                                 BackColor.B, BackColor.A));
            xnaGraphics.Begin();
            xnaGraphics.Draw(MappingTexture, Vector2.Zero, Color.White);
            int tileSize = tileSet.AssociatedMap.TileSize;
            Point tilesSize = tileSet.TilesSize;
            for (int i = 0; i < tiles.Length; i++)
            {
                if (tiles[i] != null)
                {
                    // Cell i sits at column i % 4 and row i / 4, so i = 6 lands at (64, 32).
                    Rectangle destRect = new Rectangle((i % 4) * 32, (i / 4) * 32, 32, 32);
                    // The source cell comes from the tile's index in the tile set image: Value 10
                    // with 8 tiles per row and 16-pixel tiles reads (32, 16). It is drawn scaled
                    // into the 32-pixel cell.
                    xnaGraphics.Draw(tileSet.TilesImage, destRect,
                        new Rectangle((tiles[i].Value % tilesSize.X) * tileSize, (tiles[i].Value / tilesSize.X) * tileSize,
                        tileSize, tileSize), Color.White);
                }
            }
            xnaGraphics.End();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    LeftClick(e);
                    break;
                case MouseButtons.Right:
                    RightClick(e);
                    break;
            }
        }

        private void RightClick(MouseEventArgs e)
        {
            // Holding the coordinates to 0-127 before dividing by 32 keeps the column and row at
            // 0-3, so the index is always 0-15. For example, a click at (70, 100) gives column 2,
            // row 3 and index 14.
            int column = MathEx.Clamp(e.X, 0, 127) / 32;
            int row = MathEx.Clamp(e.Y, 0, 127) / 32;
            int index = column + row * 4;
            actionHandler.AddActionAndExecute(new ArrayReplaceAction(tiles, new int[] { index }, null));
            this.Invalidate();
        }

        private void LeftClick(MouseEventArgs e)
        {
            int column = MathEx.Clamp(e.X, 0, 127) / 32;
            int row = MathEx.Clamp(e.Y, 0, 127) / 32;
            int index = column + row * 4;
            actionHandler.AddActionAndExecute(new ArrayReplaceAction(tiles, new int[] { index },
                                              tileSetControl.GetSelectedTile()));
            this.Invalidate();
        }

        public AutoTileData GetAutoTile()
        {
            // When every cell is empty, the caller gets null instead of an auto-tile with no
            // tiles.
            if (Array.TrueForAll(tiles, new Predicate<TileStruct>((t) =>
                {
                    return t == null;
                })))
            {
                return null;
            }
            return new AutoTileData(AutoTileType.AutoTile4, tiles);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Frees the texture that Initialize loaded.
            if (disposing && MappingTexture != null)
                MappingTexture.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
