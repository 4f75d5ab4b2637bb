/// <summary>
/// Task list for task_type 2, hidden once its items are built.
/// </summary>
public class UIOtherTaskListView : TaskListView
{
    protected override void  OnInit()
    {
        curType = 2;
    }

    protected override void OnStart()
    {
        gameObject.SetActive(false);
    }
}
