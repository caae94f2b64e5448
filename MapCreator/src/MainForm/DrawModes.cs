/*
 * Defines four drawing modes and a callback type that receives the newly chosen mode.
 */
using System;

namespace Map_Creator.MainForm
{
	public enum DrawMode
	{
		Select,
		Paint,
		Data,
		Object
	}

	public delegate void DrawModeChangedDelegate(DrawMode mode);
}
