/*
 * Maps a task to its State; Hunt and any other value give Attack.
 */
namespace Util {
	public static class TaskUtil {
		public static State TaskToState(TaskType taskType) {
			switch (taskType) {
				case TaskType.Craft: return State.Craft;
				case TaskType.Gather: return State.Gather;
				default: return State.Attack;
			}
		}
	}
}
