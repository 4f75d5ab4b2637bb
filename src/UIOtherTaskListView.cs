/// <summary>
/// Task list for Achievement tasks: OnInit changes curType before Start loads the data, and OnStart
/// deactivates the object once the list is built.
/// </summary>
public class UIOtherTaskListView : TaskListView
{
    protected override void  OnInit()
    {
        curType = (int)TaskTypeEnum.Achievement;
    }

    protected override void OnStart()
    {
        gameObject.SetActive(false);
    }
}
