/*
 * Keeps per-task progress records and drives a scrolling task list built from the task table.
 * Awake finds the VerticalScrollMove on the "ScrollView" child and calls the OnInit hook, so a
 * subclass can change curType before Start runs. Start loads the table rows whose task_type equals
 * curType, sorts them, builds one TaskItem per row and then calls OnStart. Sorting reads progress
 * from Global.gPlayerData.TaskInfoDic, keyed by task ID, and puts claimable tasks first, then
 * unfinished, then finished, with ties broken by ascending ID.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TaskProgressInfo
{
    public int taskID;//对应的task数据表的任务ID
    public int taskType;//对应的task数据表的任务类型
    public int taskSubType;//对应的task数据表的任务子类型
    public int condition;//对应的task数据表的condition[0]：描述任务完成目标的数量 
    public int targetNum;//对应的task数据表的condition[1]：任务的目标数量
    public int currentNum;//当前的进度数量
    /// <summary>
    /// getState compares this field with targetNum to tell a claimed task from a claimable one, and
    /// refreshEx sets it to the full target.
    /// </summary>
    public int receiveNum;//已提交的任务数量    
    public bool IsGet;//是否领取的奖励

    /// <summary>
    /// receiveNum is not set here, so it starts at 0 and a new record can only be unfinished or
    /// claimable.
    /// </summary>
    public TaskProgressInfo(int taskID, int taskType, int taskSubType, int condition, int targetNum, int currentNum)
    {
        this.taskID = taskID;
        this.taskType = taskType;
        this.taskSubType = taskSubType;
        this.condition = condition;
        this.targetNum = targetNum;
        this.currentNum = currentNum;
        this.IsGet = false;
    }

    /// <summary>
    /// 判断是否显示小红点
    /// </summary>
    /// <returns></returns>
    public bool JudgeShowRedPoint()
    {
        // This reads IsGet, not receiveNum, so setting receiveNum through refreshEx does not clear
        // the dot by itself.
        return currentNum >= targetNum && !IsGet;
    }
}

public class TaskListView : MonoBehaviour
{
    public List<TaskDesc> datas;
    protected VerticalScrollMove _UiList;
    /// <summary>
    /// Subclasses overwrite this in OnInit, which Awake calls before Start's getData filters on it.
    /// </summary>
    protected int curType = (int)TaskTypeEnum.EveryDay;

    protected virtual void OnInit()
    {
    }

    protected virtual void OnStart()
    {
    }

    private void Awake()
    {
        // Awake needs a child named "ScrollView" that carries a VerticalScrollMove.
        _UiList = transform.Find("ScrollView").GetComponent<VerticalScrollMove>();
        OnInit();
    }

    /// <summary>
    /// 刷新当前界面
    /// </summary>
    public virtual void refresh()
    {
        // A null or empty list skips both the sort and the redraw.
        if (datas != null && datas.Count > 0)
        {
            sort();
            _UiList.Refresh();
        }
    }

    /// <summary>
    /// 修改某条数据 刷新界面
    /// </summary>
    public virtual void refreshEx(TaskDesc taskData)
    {
        int targetNum;
        string[] strArr = null;
        int taskId = taskData.ID;
        // The second '|' field of complete_condition is the target count; a value shaped like
        // "a|5" gives 5.
        strArr = taskData.complete_condition.Split('|');
        targetNum = int.Parse(strArr[1]);
        // Only a task that already has a progress record is marked as fully received, but the sort
        // and redraw run either way.
        if (Global.gPlayerData.TaskInfoDic.ContainsKey(taskId))
        {
            TaskProgressInfo progressInfo = Global.gPlayerData.TaskInfoDic[taskId];
            progressInfo.receiveNum = targetNum;
        }

        sort();
        _UiList.Refresh();
    }

    protected void getData()
    {
        var list = Game.TableMgr.GetInstance().GetTaskDescList();

        // Replaces datas with a new filtered list taken from the whole task table.
        datas = list.FindAll(x => x.task_type == curType);
    }

    /// <summary>
    /// 获取任务状态  未完成 可领取 完成
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    private int getState(TaskProgressInfo x)
    {
        // Example: current 5, target 5, received 0 gives 2 (claimable); received 5 gives 0
        // (finished); current 3 gives 1.
        if (x.currentNum >= x.targetNum)
        {
            if (x.receiveNum >= x.targetNum)
            {
                return 0; //完成
            }

            return 2; //领取
        }

        return 1; //未完成
    }

    /// <summary>
    /// 排序 可领取 未完成 完成
    /// </summary>
    private void sort()
    {
        // Returning 1 when statea < stateb puts the higher state first, giving the order 2, 1, 0.
        // If either task has no progress record, only the IDs are compared.
        datas.Sort((a, b) => {
            if (Global.gPlayerData.TaskInfoDic.ContainsKey(a.ID) &&
                Global.gPlayerData.TaskInfoDic.ContainsKey(b.ID))
            {
                TaskProgressInfo progressInfoa = Global.gPlayerData.TaskInfoDic[a.ID];
                TaskProgressInfo progressInfob = Global.gPlayerData.TaskInfoDic[b.ID];
                var statea = getState(progressInfoa);
                var stateb = getState(progressInfob);

                if (statea < stateb)
                {
                    return 1;
                }

                if (statea == stateb)
                {
                    if (a.ID > b.ID)
                    {
                        return 1;
                    }

                    if (a.ID == b.ID)
                    {
                        return 0;
                    }

                    return -1;
                }

                return -1;
            }
            else
            {
                if (a.ID > b.ID)
                {
                    return 1;
                }

                if (a.ID == b.ID)
                {
                    return 0;
                }

                return -1;
            }

        });
    }

    //将界面激活显示

    private void Start()
    {
        // The list is sized from datas.Count, so the sort must finish before InitListData.
        getData();
        sort();
        _UiList.InitListData<TaskItem>(datas.Count);
        OnStart();
    }
}
