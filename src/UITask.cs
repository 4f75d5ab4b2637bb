/*
 * Task page with two tabs, daily quests and achievements, each backed by a list view kept in
 * static fields, with the page reachable through Inst. Toggle changes set curView. A
 * RefreshTaskList event sends the changed TaskDesc to the current tab only, then updates both tab
 * red dots and saves player data. Active redraws both lists in full.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITask : UIPage
{
    private Button m_CloseBtn;
    private Toggle[] toggleArr;
    public static UITaskListView taskListView;
    public static UIOtherTaskListView taskListView2;
    public static TaskListView curView;
    private Image ToggleRedPoint;
    private Image Toggle1RedPoint;

    public static UITask Inst;
    public UITask() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UITask";
        this.topmode = UITopMode.AddTop;
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Inst = this;
        registerCompents();
        // Registered in Awake; this class has no matching removal.
        EventManager.Add<TaskDesc>(EventEnum.RefreshTaskList, refresh);

    }

    private void registerCompents()
    {
        ExtendTool.SetText(RegistCompent<Text>("TitleLabel"), "Task");

        ToggleRedPoint = RegistCompent<Image>("Toggles/Toggle/toggleRedPoint");
        Toggle1RedPoint = RegistCompent<Image>("Toggles/Toggle1/toggleRedPoint");

        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnCloseClick);

        Text dailyQuest = RegistCompent<Text>("Toggles/Toggle/Label");

        ExtendTool.SetText(dailyQuest, "DailyQuest");
            
        Text achievement = RegistCompent<Text>("Toggles/Toggle1/Label");
        ExtendTool.SetText(achievement, "Achievement");
        Transform togglesTf = RegistCompent<Transform>("Toggles");

        taskListView = RegistCompent<UITaskListView>("task");
        taskListView2 = RegistCompent<UIOtherTaskListView>("Other");

        // Both list objects are switched on; in this class the toggles only change curView.
        taskListView.gameObject.SetActive(true);
        taskListView2.gameObject.SetActive(true);

        curView = taskListView;

        toggleArr = togglesTf.GetComponentsInChildren<Toggle>();

        // The first toggle starts on, which matches curView = taskListView above.
        for (int i = 0; i < toggleArr.Length; i++)
        {
            if (i == 0)
            {
                toggleArr[i].isOn = true;
            }
            else
            {
                toggleArr[i].isOn = false;
            }
            toggleArr[i].onValueChanged.AddListener(this.ChangeValue);
        }

    }

    private void ChangeValue(bool isOn)
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        // onValueChanged fires for the toggle turning off and for the one turning on. The loop
        // reads every isOn, so the result is the tab that is on: index 0 picks daily, any other
        // index picks achievements.
        for (int i = 0; i < toggleArr.Length; i++)
        {
            if (toggleArr[i].isOn)
            {
                if (i == 0)
                {
                    curView = taskListView;
                }
                else
                {
                    curView = taskListView2;
                }
            }
        }
    }


    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UITask>();
    }

    public void refresh(TaskDesc taskData)
    {
        // Only the current tab gets this partial refresh; the other one catches up on the next
        // Active.
        curView.refreshEx(taskData);
        RefreshRedPoint();
        Global.gPlayerData.SaveData();
    }

    public override void Active()
    {
        base.Active();
        taskListView.refresh();
        taskListView2.refresh();
        RefreshRedPoint();
    }

    public override void Hide()
    {
        base.Hide();
    }

    private void RefreshRedPoint()
    {
        // Each tab's dot shows whether TaskMgr reports a red point for that task type.
        bool firstRedPoint = TaskMgr.GetInstance().JudgeShowRedPoint(TaskTypeEnum.EveryDay);
        ToggleRedPoint.gameObject.SetActive(firstRedPoint);
        bool seondRedPoint = TaskMgr.GetInstance().JudgeShowRedPoint(TaskTypeEnum.Achievement);
        Toggle1RedPoint.gameObject.SetActive(seondRedPoint);
    }
}
