/*
 * Draws one row of a task list and lets the player claim its coin or diamond reward. Init caches
 * the child widgets and finds the owning TaskListView four levels up. updateItem then runs for
 * each index: it takes the data list from one of UITask's two list views, reads progress from the
 * player's TaskInfoDic, and sets canReceive, awardCount and curState. onButtonClick uses those
 * fields to grant the reward, mark the task as got, and fire events so the list and red point
 * redraw.
 */
using DG.Tweening;
using Game;
using System;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : ItemCell
{
    Text desc;
    Text count;
    Slider slider;
    Button button;
    Text priceText;
    Image diamondIconImg;

    ShopLockEnum curState;
    int awardCount;
    bool canReceive;
    TaskDesc taskData;
    TaskListView parent;
    private Text m_TaskName;

    private Image m_Icon;

    private Text m_GetText;
    private Text m_GetText1;

    public override void Init(GameObject go)
    {
        base.Init(go);
        desc = transform.Find("desc").GetComponent<Text>();
        m_TaskName= transform.Find("taskName").GetComponent<Text>();
        m_Icon= transform.Find("icon").GetComponent<Image>();
        count = transform.Find("Slider/count").GetComponent<Text>();
        slider = transform.Find("Slider").GetComponent<Slider>();
        m_GetText = transform.Find("GetTxt").GetComponent<Text>();
        m_GetText.SetText("GetReward2");
        m_GetText.gameObject.SetActive(false);
        button = transform.Find("Button").GetComponent<Button>();
        button.onClick.AddListener(() => { onButtonClick(); });


        priceText = transform.Find("Button/priceText").GetComponent<Text>();
        diamondIconImg = transform.Find("Button/DiamondIcon").GetComponent<Image>();
        // The row must sit exactly four levels below its TaskListView. If the hierarchy changes,
        // parent is null and the GetType call in updateItem throws.
        parent = transform.parent.parent.parent.parent.GetComponent<TaskListView>();
        m_GetText1 = transform.Find("Button/txt").GetComponent<Text>();
        m_GetText1.SetText("GetReward1");
    }

    private void onButtonClick()
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
        // Taps on rows that are locked, unfinished or already collected still play the click sound
        // but grant nothing.
        if (!canReceive)
            return;
        if (curState == ShopLockEnum.Coin)
        {
            Global.gPlayerData.ChangeMoney(awardCount);
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(UITask.Inst.GetCurrency().MoneyTrans.position, MoneyType.Money);
        }
        else if (curState == ShopLockEnum.Diamond)
        {
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(UITask.Inst.GetCurrency().DiamondTrans.position, MoneyType.Diamond);
            Global.gPlayerData.ChangeDiamond(awardCount);
        }
        // IsGet is set only when a progress entry exists. updateItem reads this flag back to hide
        // the button and show the collected label.
        if (Global.gPlayerData.TaskInfoDic.ContainsKey(taskData.ID))
        {
            Global.gPlayerData.TaskInfoDic[taskData.ID].IsGet = true;
        }
        EventManager.Trigger(EventEnum.RefreshTaskList, taskData);
        EventManager.Trigger(EventEnum.RefreshTaskRedPoint);
    }

    public override void updateItem(int index)
    {
        // Cleared first so that a reused cell carries no claimable state over from the task it
        // showed before.
        canReceive = false;
        base.updateItem(index);
        List<TaskDesc> items = null;
        // Compares runtime types. A parent of the same class as UITask.taskListView reads that
        // view's data; any other parent reads taskListView2.
        if (parent.GetType() == UITask.taskListView.GetType())
        {
            items = UITask.taskListView.datas;
        }
        else
        {
            items = UITask.taskListView2.datas;
        }

        // An index past the end of the data hides the row instead of throwing.
        if(index >= items.Count)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);

        taskData = items[index];
        // complete_condition has the form "a|b" with the target count in element 1. For example,
        // "3|10" passes 10 and 3 to the description format, and gives maxNum 10 below.
        int[] conditions = Util.Str2IntArray(taskData.complete_condition, '|');

        desc.SetText(taskData.task_desc,conditions[1],conditions[0]);
        m_TaskName.SetText(taskData.task_name);

        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Task/"+ taskData.mission_icon);


        int curNum;
        bool isGet;

        if (Global.gPlayerData.TaskInfoDic.ContainsKey(taskData.ID))
        {
            TaskProgressInfo taskInfo = Global.gPlayerData.TaskInfoDic[taskData.ID];
            curNum = taskInfo.currentNum;
            isGet = taskInfo.IsGet;
        }
        else
        {
            curNum = 0;
            isGet = false;
        }
        // Progress above the target is clamped, so the label never shows something like (12/10)
        // and the slider value stays at most 1.
        int maxNum = int.Parse(taskData.complete_condition.Split('|')[1]);
        if (curNum >= maxNum)
            curNum = maxNum;
        count.text = $"({curNum}/{maxNum})";
        slider.value = (float)curNum / maxNum;

        // Claimable only when the reward is not collected and curNum has reached maxNum. For
        // example, 10/10 with IsGet false gives true, and 9/10 gives false.
        canReceive = !isGet && !(curNum < maxNum);

        // comm_award has the form "type|count". Type 1 is coin and type 2 is diamond; any other
        // type leaves curState and the icon unchanged.
        string[] awards = taskData.comm_award.Split('|');
        int awardType = int.Parse(awards[0]);
        awardCount = int.Parse(awards[1]);
        priceText.FormatCoin(awardCount);

        if (awardType == 1)
        {
            curState = ShopLockEnum.Coin;
            diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/money");
        }
        else if (awardType == 2)
        {
            curState = ShopLockEnum.Diamond;
            diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/diamond");
        }

        // The task only works once iMaxLockedCarId reaches accept_level. Below that, the button
        // stays visible but disabled and shows the "unLock" text, whatever the progress.
        if (Global.gPlayerData.iMaxLockedCarId >= taskData.accept_level)
        {
            button.interactable = canReceive;
            // After collection the button is hidden and the collected label takes its place.
            m_GetText.gameObject.SetActive(isGet);
            button.gameObject.SetActive(!isGet);
        }
        else
        {

            button.interactable = false;
            m_GetText.gameObject.SetActive(false);
            button.gameObject.SetActive(true);
            priceText.SetText("unLock");
        }
    }
}
