/*
 * Edits and renders the cells of a CustomDataGrid as an IPainter. A left press reads the clicked
 * cell, advances it with NextValue and keeps that value, so a later left drag writes the same
 * value into every cell it crosses. Each edit returns the one-cell rectangle it touched, and any
 * other input returns Rectangle.Empty. OnDraw writes each cell's value as red text centred in its
 * tile.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Map_Creator.MapInfo;
using Map_Creator.XNA;


namespace Map_Creator.Painters
{
    public class DataPainter : IPainter
    {
        #region Fields (3) 

        public CustomDataGrid DataGrid;

        object currentValue;

        /// <summary>
        /// Shared by all instances and loaded only by the first constructor call, so services
        /// passed to later constructors are never used for loading.
        /// </summary>
        static SpriteFont font;

        #endregion Fields 

        #region Constructors (1) 

        public DataPainter(CustomDataGrid dataGrid, System.IServiceProvider services)
        {
            this.DataGrid = dataGrid;
            if(font == null)
            {
                ContentManager content = new ContentManager(services, "Content");
                font = content.Load<SpriteFont>("ProgramFont");
            }
        }

        #endregion Constructors 

        #region Methods (5) 

        // Public Methods (5) 

        public Microsoft.Xna.Framework.Rectangle OnMouseDown(Point position, System.Windows.Forms.MouseButtons buttons)
        {
            if (buttons != System.Windows.Forms.MouseButtons.Left) return Rectangle.Empty;

            this.currentValue = DataGrid[position.X, position.Y];
            // Kept in currentValue so OnMouseMove copies this same value rather than advancing
            // each cell the drag passes over.
            this.currentValue = DataGrid.NextValue(this.currentValue);
            DataGrid[position.X, position.Y] = this.currentValue;
            return new Rectangle(position.X, position.Y, 1, 1);
        }

        public Microsoft.Xna.Framework.Rectangle OnMouseMove(Point position, System.Windows.Forms.MouseButtons buttons)
        {
            if (buttons != System.Windows.Forms.MouseButtons.Left) return Rectangle.Empty;

            this.DataGrid[position.X, position.Y] = this.currentValue;
            return new Rectangle(position.X, position.Y, 1, 1);
        }

        public Microsoft.Xna.Framework.Rectangle OnMouseLeave()
        {
            return Rectangle.Empty;
        }

        public Microsoft.Xna.Framework.Rectangle OnMouseUp()
        {
            return Rectangle.Empty;
        }
        
        public void OnDraw(XnaGraphics xnaGraphics, Rectangle destination)
        {
            int tileSize = DataGrid.AssociatedMap.TileSize;
            // destination is measured in cells, and pixel positions come from multiplying by
            // tileSize below.
            for (int x = destination.Left; x < destination.Right; ++x)
            {
                for (int y = destination.Top; y < destination.Bottom; ++y)
                {
                    // Any DataType other than int or bool draws this empty string.
                    string printString = "";
                    
                    if (this.DataGrid.DataType == typeof(int))
                    {
                        printString = this.DataGrid[x, y].ToString();
                    }
                    else if (this.DataGrid.DataType == typeof(bool))
                    {
                        printString = (bool)this.DataGrid[x, y] ? "O" : "X";
                    }
                    Vector2 stringSize = font.MeasureString(printString);
                    // Centres the text in its tile: with tileSize 32 and text 10 pixels wide, the
                    // x position is x*32 + (32-10)/2 = x*32 + 11.
                    xnaGraphics.DrawString(font, printString, new Vector2(x * tileSize + (tileSize - stringSize.X) / 2f, y * tileSize + (tileSize - stringSize.Y) / 2f), Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                }
            }
        }

        #endregion Methods 
    }
}
