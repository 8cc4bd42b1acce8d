/*
 * Plain data for one task list entry: name, status, priority, executor and text.
 */
namespace Manager.Model
{
    public class TaskListItem
    {
        public string TaskName { get; set; }
        public int Status { get; set; }
        public int Priority { get; set; }
        public string Executor { get; set; }
        public string Text { get; set; }
    }
}
