/*
 * Exposes one static, publicly writable IRedoUndo reference for program-wide access.
 */
using Map_Creator.RedoUndo;
using Map_Creator.RedoUndo.Actions;


namespace Map_Creator
{
    class ActionHandler
    {
        public static IRedoUndo MainActionHandler;
    }
}
