/*
 * Builds a six-slot autotile in a 96 by 64 control by drawing tiles over a background mapping
 * texture. A left click puts the tile selected in the tileset control into the clicked slot, and a
 * right click empties it. Both clicks go through the redo/undo handler as array replace actions,
 * and the handler's redo/undo events repaint the control. Initialize must run before any drawing
 * or clicking, because it sets the tile set, selection control, action handler and texture.
 * GetAutoTile turns the slots into AutoTileData once every slot except index 2 is filled.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Map;
using Map_Creator.RedoUndo;
using Map_Creator.RedoUndo.Actions;
using Map_Creator.MapInfo;
using Map_Creator.XNA;
using Map_Creator.AnimatedTileEditor;

namespace Map_Creator.AutoTileEditor
{
    public class AutoTiles5AutoDesigner : GraphicsDeviceControl
    {
        private Texture2D MappingTexture;

        private TileSet tileSet;
        private TileSetControl tileSetControl;

        private IRedoUndo actionHandler;

        private IContainer components;

        /// <summary>
        /// Six slots on a 3 by 2 grid of 32-pixel cells, where slot i sits at column i % 3 and row
        /// i / 3. A null slot is empty.
        /// </summary>
        private TileStruct[] tiles = new TileStruct[6];

        #region Construction

        public AutoTiles5AutoDesigner()
        {
            InitializeComponent();
        }

        public AutoTiles5AutoDesigner(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        #endregion

        #region Initialization

        public void Initialize(AutoTileData tileData, TileSet set, TileSetControl control, IRedoUndo redoUndo)
        {
            tileSet = set;
            tileSetControl = control;
            actionHandler = redoUndo;
            // Undo and redo change slots without a click, so the control repaints itself when they
            // happen.
            actionHandler.OnRedoUndo += actionHandler_OnRedoUndo;

            ContentManager content = new ContentManager(Services, "Content");
            MappingTexture = content.Load<Texture2D>("AutoTile5AutoMap");

            if (tileData == null)
                return;

            // Null data or data of another autotile type leaves the six empty slots in place.
            if (tileData.Type != AutoTileType.AutoTile5)
                return;

            tiles = tileData.Tiles;
        }

        #endregion

        /// <summary>
        /// Called when a redo or undo operation has been performed.
        /// </summary>
        void actionHandler_OnRedoUndo(IRedoUndo sender, IAction action)
        {
            Invalidate();
        }

        #region Draw

        protected override void Draw(PaintEventArgs e)
        {
            GraphicsDevice.Clear(Color.FromNonPremultiplied(BackColor.R, BackColor.G, BackColor.B, BackColor.A));

            xnaGraphics.Begin();

            xnaGraphics.Draw(MappingTexture, Vector2.Zero, Color.White);

            int tileSize = tileSet.AssociatedMap.TileSize;
            Point tileSetSize = tileSet.TilesSize;

            for (int i = 0; i < tiles.Length; i++)
            {
                if (tiles[i] == null)
                    continue;

                // Cells are always 32 pixels whatever the map's tile size, so each tile is scaled
                // to fit its cell. For the source, tile value 7 in a tileset 5 tiles wide gives
                // column 7 % 5 = 2 and row 7 / 5 = 1.
                Rectangle destRect = new Rectangle((i % 3) * 32, (i / 3) * 32, 32, 32);
                Rectangle sourceRect = new Rectangle((tiles[i].Value % tileSetSize.X) * tileSize, (tiles[i].Value / tileSetSize.X) * tileSize, tileSize, tileSize);

                xnaGraphics.Draw(tileSet.TilesImage, destRect, sourceRect, Color.White);
            }

            xnaGraphics.End();
        }
        #endregion

        #region Mouse Events

        protected override void OnMouseClick(MouseEventArgs e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    LeftClick(e);
                    break;
                case System.Windows.Forms.MouseButtons.Right:
                    RightClick(e);
                    break;
                default:
                    break;
            }
        }

        private void RightClick(MouseEventArgs e)
        {
            int mouseX = MathEx.Clamp(e.X, 0, 98);
            int mouseY = MathEx.Clamp(e.Y, 0, 64);

            // Maps the click to a slot index: a click at (40, 35) gives column 40 / 32 = 1 and row
            // 35 / 32 = 1, which is index 1 + 1 * 3 = 4.
            int index = (mouseX / 32) + ((mouseY / 32) * 3);

            // A null replacement empties the slot and can be undone like any other edit.
            actionHandler.AddActionAndExecute(new ArrayReplaceAction(tiles, new[] { index }, null));

            Invalidate();
        }


        private void LeftClick(MouseEventArgs e)
        {
            int mouseX = MathEx.Clamp(e.X, 0, 98);
            int mouseY = MathEx.Clamp(e.Y, 0, 64);

            int index = (mouseX / 32) + ((mouseY / 32) * 3);

            actionHandler.AddActionAndExecute(new ArrayReplaceAction(tiles, new[] { index }, tileSetControl.GetSelectedTile()));

            Invalidate();
        }
        #endregion

        #region GetAutoTile

        public AutoTileData GetAutoTile()
        {
            // Slot 2 may stay empty. A null in any other slot makes the result null, so callers
            // never get an incomplete autotile.
            if (tiles.Where((t, i) => i != 2).Any(t => t == null))
                return null;

            return new AutoTileData(AutoTileType.AutoTile5, tiles);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The mapping texture comes from the ContentManager created in Initialize and is
            // released here along with the control.
            if (disposing && MappingTexture != null)
                MappingTexture.Dispose();

            base.Dispose(disposing);
        } 
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            //
            // AutoTiles5AutoDesigner
            //
            Size = new System.Drawing.Size(96, 64);
            ResumeLayout(false);
        } 
        #endregion
    }
}
