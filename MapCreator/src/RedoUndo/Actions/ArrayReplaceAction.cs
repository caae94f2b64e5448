/*
 * An undoable replacement of one element in an array of any rank, addressed by one index per
 * dimension. The previous element is captured in the constructor, so the action must be built
 * before the array changes. Do writes newItem, and Undo writes the captured value back.
 */
using System;
using Map_Creator.MapInfo;
using Map;

namespace Map_Creator.RedoUndo.Actions
{
    class ArrayReplaceAction : IAction
    {
        private Array array;
        private int[] indexes;
        private Object newItem;

        private Object prevItem;

        public ArrayReplaceAction(Array array, int[] indexes, Object newItem)
        {
            this.array = array;
            this.indexes = indexes;
            this.newItem = newItem;

            prevItem = array.GetValue(indexes);
        }

        public void Do()
        {
            array.SetValue(newItem, indexes);
        }

        public void Undo()
        {
            array.SetValue(prevItem, indexes);
        }

        public string GetDescription()
        {
            return "Replace Array With" + newItem;
        }

        public string GetName()
        {
            return "Array Replace";
        }
    }
}
