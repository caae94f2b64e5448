/*
 * An undoable insert. Undo removes whatever is at the stored index.
 */
using System.Collections;
using System.Collections.Generic;

namespace Map_Creator.RedoUndo.Actions
{
    class ListInsertAction : IAction
    {
        IList list;
        int index;
        object item;

        public ListInsertAction(IList list, int index, object item)
        {
            this.list = list;
            this.index = index;
            this.item = item;
        }

        #region IAction Members

        public void Do()
        {
            list.Insert(index, item);
        }

        public void Undo()
        {
            // This is correct only if the list has not changed since Do.
            list.RemoveAt(index);
        }

        public string GetDescription()
        {
            return "Inserting " + item + " Into List";
        }

        public string GetName()
        {
            return "List Insert";
        }

        #endregion
    }
}
