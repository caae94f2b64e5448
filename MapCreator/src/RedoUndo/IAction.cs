/*
 * Contract for a reversible step that also supplies a display name and description.
 */
namespace Map_Creator.RedoUndo
{
	public interface IAction
	{
		void Do();
		void Undo();
		string GetDescription();
		string GetName();
	}
}
