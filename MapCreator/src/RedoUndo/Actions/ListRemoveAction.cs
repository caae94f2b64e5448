/*
 * An undoable removal of the item at one index of a list. The item is captured when the action is
 * built. Do removes at that index and Undo inserts the captured item back at the same index, so
 * each assumes the list is as the other left it.
 */
using System;
using System.Collections;
using Map_Creator.MapInfo;
using Map;

namespace Map_Creator.RedoUndo.Actions
{
    class ListRemoveAction : IAction
    {
        private IList list;
        private int index;

        private Object oldItem;

        public ListRemoveAction(IList list, int index)
        {
            this.list = list;
            this.index = index;

            oldItem = list[index];
        }

        public void Do()
        {
            list.RemoveAt(index);
        }

        public void Undo()
        {
            list.Insert(index, oldItem);
        }

        public string GetDescription()
        {
            return "Remove From List At Index " + index;
        }

        public string GetName()
        {
            return "List Remove";
        }
    }
}
