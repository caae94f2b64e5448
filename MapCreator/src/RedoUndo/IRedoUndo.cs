/*
 * Contract for an action history that records actions, optionally running them first, and raises
 * an event carrying itself and the action.
 */
namespace Map_Creator.RedoUndo
{
	public delegate void RedoUndoDelegate(IRedoUndo sender, IAction action);

	public interface IRedoUndo
	{
		event RedoUndoDelegate OnRedoUndo;
		void AddActionAndExecute(IAction action);
		void AddAction(IAction action);
	}
}
