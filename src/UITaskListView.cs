/*
 * A TaskListView variant that sets curType to 1 in OnInit.
 */
using DG.Tweening;
using Game;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class UITaskListView : TaskListView
{
    protected override void OnInit()
    {
        curType = 1;
    }

}
