using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Map;
using Map_Creator.XNA;
using Map_Creator.RedoUndo;
using Map_Creator.RedoUndo.Actions;
using Map_Creator.MapInfo;

namespace Map_Creator.AnimatedTileEditor
{
    /// <summary>
    /// A control that represents an "animation strip" on which the animation frames are shown.
    /// </summary>
    public class AnimationStrip : GraphicsDeviceControl
    {
        #region Fields

        private List<TileStruct> tiles = new List<TileStruct>();
        private IContainer components;
        private TileSet tileSet;
        private TileSetControl tileSetControl;
        private IRedoUndo actionHandler;
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the AnimationStrip class.
        /// </summary>
        public AnimationStrip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the AnimationStrip class with the specified
        /// Container class.
        /// </summary>
        public AnimationStrip(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Called when the control is to be initialized.
        /// </summary>
        /// <param name="animatedTile">The AnimatedTileStruct that should be loaded</param>
        public void Initialize(AnimatedTileStruct animatedTile, TileSet set, TileSetControl control, IRedoUndo redoUndo)
        {
            tileSet = set;
            tileSetControl = control;
            tileSetControl.MouseDoubleClick += tileSetControl_MouseDoubleClick;
            actionHandler = redoUndo;
            // Undo and redo change frames without a click, so the strip repaints itself here.
            actionHandler.OnRedoUndo += (sender, action) => Invalidate();

            // A null tile starts an empty strip; the double-click handler is already attached by
            // this point.
            if (animatedTile == null)
                return;

            // The frames are copied into this control's own list, so editing the strip leaves the
            // contents of the passed array unchanged.
            foreach (TileStruct tile in animatedTile.Frames)
            {
                tiles.Add(tile);
            }
        }

        #endregion

        /// <summary>
        /// Called when the user double clicked on a tile in the tileset control.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        void tileSetControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click on the tileset always appends the selected tile as the last frame,
            // through the undo handler.
            Insert(tiles.Count, tileSetControl.GetSelectedTile());
            Invalidate();
        }

        #region Draw

        protected override void Draw(PaintEventArgs e)
        {
            // Only RGB is used, so the background is cleared opaque whatever the alpha of
            // BackColor.
            GraphicsDevice.Clear(new Color(BackColor.R, BackColor.G, BackColor.B));

            xnaGraphics.Begin();

            int tileSize = tileSet.AssociatedMap.TileSize;
            Point tileSetSize = tileSet.TilesSize;

            Vector2 position = new Vector2(10, 0);

            foreach (TileStruct current in tiles)
            {
                Rectangle destinationRectangle = new Rectangle((int)position.X, (int)position.Y, tileSize, tileSize);

                xnaGraphics.Draw(tileSet.TilesImage, destinationRectangle,
                                 new Rectangle((current.Value % tileSetSize.X) * tileSize, (current.Value / tileSetSize.X) * tileSize, tileSize, tileSize),
                                 Color.White);

                xnaGraphics.DrawRectangle(destinationRectangle, Color.Black);

                // This keeps Draw in step with the click maths: frame i starts at x = 10 + i *
                // (tileSize + 10).
                position.X += tileSize + 10;
            }
            xnaGraphics.End(); 
        }
        #endregion

        #region Mouse events

        protected override void OnMouseClick(MouseEventArgs e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    LeftClicked(e);
                    break;
                case System.Windows.Forms.MouseButtons.Right:
                    RightClicked(e);
                    break;
                default:
                    break;
            }
        }

        private void LeftClicked(MouseEventArgs e)
        {
            System.Drawing.Point mousePosition = e.Location;

            mousePosition.X = MathEx.Clamp(mousePosition.X, 0, Width - 1);
            mousePosition.Y = MathEx.Clamp(mousePosition.Y, 0, Height - 1);

            bool inGap = false;

            int offsetX = mousePosition.X / (tileSet.AssociatedMap.TileSize + 10);

            // Each frame takes a slot of tileSize + 10 pixels, with the 10-pixel gap on its left.
            // A click in the gap inserts before that frame; a click on the frame replaces it. With
            // 32-pixel tiles, X = 50 gives slot 1 with remainder 8, so the tile is inserted at 1.
            // X = 60 gives remainder 18, so frame 1 is replaced.
            if ((mousePosition.X - (offsetX * (tileSet.AssociatedMap.TileSize + 10))) < 10)
                inGap = true;
            
            if (tiles.Count > offsetX)
            {
                if (inGap)
                {
                    Insert(offsetX, tileSetControl.GetSelectedTile());
                }
                else
                {
                    Replace(offsetX, tileSetControl.GetSelectedTile());
                }
            }
            else //No items at this position, simply do an insert
            {
                // A click past the last frame appends, whatever the gap test gave.
                Insert(tiles.Count, tileSetControl.GetSelectedTile());
            }

            Invalidate();
        }

        private void RightClicked(MouseEventArgs e)
        {
            System.Drawing.Point mousePosition = e.Location;

            mousePosition.X = MathEx.Clamp(mousePosition.X, 0, Width - 1);
            mousePosition.Y = MathEx.Clamp(mousePosition.Y, 0, Height - 1);

            bool inGap = false;

            int offsetX = mousePosition.X / (tileSet.AssociatedMap.TileSize + 10);

            // A click past the last frame or in a gap removes nothing.
            if (tiles.Count <= offsetX)
                return;

            if ((mousePosition.X - (offsetX * (tileSet.AssociatedMap.TileSize + 10))) < 10)
                inGap = true;

            if (inGap)
                return; //Do nothing. This means the user clicked on a tile position - but not on a tile

            Remove(offsetX);

            Invalidate();
        }
        #endregion

        #region List Actions

        /// <summary>
        /// Replaces the tile at the specified position with the given tile.
        /// </summary>
        private void Replace(int pos, TileStruct tile)
        {
            // Every list edit goes through the undo handler, which records and performs it.
            // Changing the list directly would leave the edit out of undo.
            actionHandler.AddActionAndExecute(new ListReplaceAction(tiles, pos, tile));
        }

        /// <summary>
        /// Inserts the specified tile at the given position.
        /// </summary>
        private void Insert(int pos, TileStruct tile)
        {
            actionHandler.AddActionAndExecute(new ListInsertAction(tiles, pos, tile));
        }

        /// <summary>
        /// Removes the tile at the specified position.
        /// </summary>
        private void Remove(int pos)
        {
            actionHandler.AddActionAndExecute(new ListRemoveAction(tiles, pos));
        }
        #endregion

        /// <summary>
        /// Retrieves the animated tile specified with the control.
        /// </summary>
        /// <returns>AnimatedTile</returns>
        public AnimatedTile GetAnimatedTile()
        {
            AnimatedTile animatedTile = new AnimatedTile();
            // ToArray takes a snapshot, so later strip edits don't alter the returned frames.
            animatedTile.Frames = tiles.ToArray();
            // The index is stored as a short, so it must stay within the short range.
            animatedTile.TileSetIndex = (short)tileSet.Index;
            return animatedTile;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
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
