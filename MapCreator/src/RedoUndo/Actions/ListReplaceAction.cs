/*
 * Undoable replacement of one list slot: Do writes the new item at the index and Undo writes back
 * the item that was there when the action was built.
 */
using System.Collections;
using System.Collections.Generic;

namespace Map_Creator.RedoUndo.Actions
{
	class ListReplaceAction : IAction
	{
		IList list;
		int index;
		object prevItem;
		object newItem;

		public ListReplaceAction(IList list, int index, object newItem)
		{
			this.list = list;
			this.index = index;
			this.newItem = newItem;

			// The old item is read here, not in Do, so the index must already be valid when the
			// action is constructed.
			this.prevItem = list[index];
		}

		public void Do()
		{
			this.list[this.index] = this.newItem;
		}

		public void Undo()
		{
			this.list[this.index] = this.prevItem;
		}

		public string GetDescription()
		{
			return "Replace " + this.prevItem + " With " + this.newItem + "At List";
		}

		public string GetName()
		{
			return "List Replace";
		}
	}
}
