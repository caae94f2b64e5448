/*
 * Declares a mouse-driven tool: each of the four input handlers returns a Rectangle, and OnDraw
 * renders through XnaGraphics into a given destination rectangle.
 */
using Microsoft.Xna.Framework;
using System.Windows.Forms;
using Map_Creator.XNA;

namespace Map_Creator.Painters
{
	public interface IPainter
	{
		Rectangle OnMouseDown(Point position, MouseButtons buttons);
		Rectangle OnMouseMove(Point position, MouseButtons buttons);
		Rectangle OnMouseLeave();
		Rectangle OnMouseUp();

		void OnDraw(XnaGraphics xnaGraphics, Rectangle destination);
	}
}
