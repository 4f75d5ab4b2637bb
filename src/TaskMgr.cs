/*
 * Tracks task progress in Global.gPlayerData.TaskInfoDic, keyed by task table ID. Init adds
 * entries for table tasks that the saved data lacks and resets daily tasks when the saved day
 * differs from today. It then subscribes handlers to car events, and each handler increments the
 * matching counters and triggers RefreshTaskRedPoint. JudgeShowRedPoint asks the entries whether
 * any has something to show.
 */
using System;
using System.Collections.Generic;
using cfg.assets;

public class TaskMgr
{
    private static TaskMgr g_Instance = null;
    public TaskMgr() { }

    public static TaskMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new TaskMgr();
        }
        return g_Instance;
    }

    public void Init() 
    {
        // An empty dictionary means nothing is saved yet, so every task is built. Otherwise only the
        // IDs the saved dictionary lacks are added; no entry is ever removed.
        if (Global.gPlayerData.TaskInfoDic.Count == 0)
        {
            InitTaskInfoDic();
        }
        else
        {
            AddTaskInfoDic();
        }

        // The whole date is compared, so a save from the 5th of an earlier month resets too.
        if (Global.gPlayerData.everyDayTask.Date != DateTime.Now.Date)
        {
            Reset();
            // Storing the current time makes later Init calls on the same day skip the reset.
            Global.gPlayerData.everyDayTask = DateTime.Now;
        }

        EventManager.Add(EventEnum.CombinationCar, UpdateTask);
        EventManager.Add<int>(EventEnum.GetCar, GetCar);
        EventManager.Add<int>(EventEnum.DragCreateCar, DragCreateCar);
    }

    public bool JudgeShowRedPoint(TaskTypeEnum type)
    {
        Dictionary<int, TaskProgressInfo> dic = Global.gPlayerData.TaskInfoDic;
        // Invalid means any type. Either branch returns on the first entry whose JudgeShowRedPoint
        // is true, and an empty dictionary gives false.
        if (type == TaskTypeEnum.Invalid)
        {
            foreach (var item in dic)
            {
                if (item.Value.JudgeShowRedPoint())
                    return true;
            }
        }
        else
        {
            foreach (var item in dic)
            {
                if (item.Value.taskType == (int)type && item.Value.JudgeShowRedPoint())
                    return true;
            }
        }
        return false;
    }

    private void InitTaskInfoDic()
    {
        int condition, num, id;
        string[] strArray = null;
        var tasks = Game.TableMgr.GetInstance().GetTaskDescList();
        for (int i = 0; i < tasks.Count; i++)
        {
            id = tasks[i].ID;
            // complete_condition holds two integers split by '|', so "5|10" gives condition 5 and
            // num 10. A value without '|' throws IndexOutOfRangeException and a non-number throws
            // FormatException.
            strArray = tasks[i].complete_condition.Split('|');
            condition = int.Parse(strArray[0]);
            num = int.Parse(strArray[1]);
            // If the table repeats an ID, the first row wins; the later row is still parsed but
            // then skipped.
            if (!Global.gPlayerData.TaskInfoDic.ContainsKey(id))
            {
                TaskProgressInfo info = new TaskProgressInfo(tasks[i].task_id, tasks[i].task_type, tasks[i].task_subtype, condition, num, 0);
                Global.gPlayerData.TaskInfoDic.Add(id, info);
            }
        }
    }

    private void AddTaskInfoDic()
    {
        int condition, num, id;
        string[] strArray = null;
        var tasks = Game.TableMgr.GetInstance().GetTaskDescList();
        for (int i = 0; i < tasks.Count; i++)
        {
            id = tasks[i].ID;
            // Unlike InitTaskInfoDic, this parses the condition only for IDs that are missing.
            if (!Global.gPlayerData.TaskInfoDic.ContainsKey(id))
            {
                strArray = tasks[i].complete_condition.Split('|');
                condition = int.Parse(strArray[0]);
                num = int.Parse(strArray[1]);
                TaskProgressInfo info = new TaskProgressInfo(tasks[i].task_id, tasks[i].task_type, tasks[i].task_subtype, condition, num, 0);
                Global.gPlayerData.TaskInfoDic.Add(id, info);
            }
        }
    }

    private void Reset() 
    {
        foreach (var item in Global.gPlayerData.TaskInfoDic)
        {
            // Only EveryDay tasks are cleared; achievement progress carries over.
            if (item.Value.taskType == (int)TaskTypeEnum.EveryDay) 
            {
                item.Value.currentNum = 0;
                item.Value.receiveNum = 0;
                item.Value.IsGet = false;
            }
        }
    }

    private void ResetEveryDayTask()
    {
        DateTime after1s = DateTime.Now.AddSeconds(1);
        DateTime now = DateTime.Now;
        // True only within the last second before midnight: at 23:59:59.5, one second later is
        // 00:00:00.5 of the next day.
        if (after1s.Day != now.Day)
        {
            Reset();
        }
    }

    private void UpdateTask()
    {
        foreach (var item in Global.gPlayerData.TaskInfoDic)
        {
            // Each merge event adds one to every Merge-subtype task, whatever its condition.
            if (item.Value.taskSubType == (int)TaskSubTypeEnum.Merge)
            {
                item.Value.currentNum += 1;
            }
        }
        EventManager.Trigger(EventEnum.RefreshTaskRedPoint);
    }

    private void GetCar(int level)
    {
        foreach (var item in Global.gPlayerData.TaskInfoDic)
        {
            // For achievements, condition is a car level: getting a level-3 car adds one to each
            // achievement whose condition is 3.
            if (item.Value.taskType == (int)TaskTypeEnum.Achievement && item.Value.condition == level)
            {
                item.Value.currentNum += 1;
            }
        }
        EventManager.Trigger(EventEnum.RefreshTaskRedPoint);
    }

    private void DragCreateCar(int carid)
    {
        var carDesc = Game.TableMgr.GetInstance().GetCarDesc(carid);
        // A car made by dragging counts the same as getting a car of its table level.
        GetCar(carDesc.level);
    }
}
