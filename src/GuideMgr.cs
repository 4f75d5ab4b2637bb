/*
 * Runs a staged tutorial through static action slots. InitGuide binds the handlers for the given
 * stage and the later ones. When a handler is invoked, it records its stage in player data,
 * unbinds the slots of earlier stages, and shows or refreshes the UIGuide page with one shared
 * GuideData. The objects passed in are stored as otherUIMoveUp. The last handler marks the guide
 * complete and reports a finish_guide event.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideMgr : MonoBehaviour
{
    private static GuideMgr _inst;
    public static System.Action<UnityEngine.GameObject> First;
    public static System.Action<bool> Second;
    public static System.Action<UnityEngine.GameObject> Thrid;
    public static System.Action<List<UnityEngine.GameObject>> Fourth;
    public static System.Action EndThridGuide;

    /// <summary>
    /// Created on first use by adding the component to LoadingMgr's root object; Awake also claims
    /// the slot when the component already exists.
    /// </summary>
    public static GuideMgr Inst
    {
        get{
            if(_inst == null){
                _inst = LoadingMgr.Inst.RootObject.AddComponent<GuideMgr>();
            }
            return _inst;
        }
    }
    private GuideData _curData;

    private void Awake() {
        if(_inst == null){
            _inst = this;
        }
        _curData = new GuideData();
    }

    /// <summary>
    /// Guide01 binds all five slots and Guide02 all but First. Guide03 and Guide04 bind only Thrid,
    /// Fourth and EndThridGuide, so resuming at a later stage leaves the earlier slots untouched.
    /// </summary>
    public void InitGuide(GuideEnum GuideId)
    {
        switch (GuideId)
        {
            case GuideEnum.Guide01:
                First = Guide01;
                Second = Guide02;
                Thrid = Guide03;
                Fourth=Guide04;
                EndThridGuide=EndThirdGuide;
                break;
            case GuideEnum.Guide02:
                Second=Guide02;
                Thrid=Guide03;
                Fourth=Guide04;
                EndThridGuide=EndThirdGuide;
                break;
            case GuideEnum.Guide03:
                Thrid=Guide03;
                Fourth=Guide04;
                EndThridGuide=EndThirdGuide;
                break;
            case GuideEnum.Guide04:
                Thrid=Guide03;
                Fourth=Guide04;
                EndThridGuide=EndThirdGuide;
                break;
        }
    }

    private void Guide01(GameObject btn){
        _curData.guideId = GuideEnum.Guide01;
        _curData.otherUIMoveUp = new List<GameObject>{
            btn,
        };
        PageMgr.ShowPage<UIGuide>(_curData);
    }

    private void Guide02(bool isDown){
        First = null;
        _curData.guideId = GuideEnum.Guide02;
        Global.gPlayerData.iGuideId = GuideEnum.Guide02;
        _curData.otherUIMoveUp.Clear();
        _curData.isDown = isDown;
        // A page that is already open is refreshed in place instead of being shown again.
        if(UIGuide.instance != null)
        {
            UIGuide.instance.m_data = _curData;
            UIGuide.instance.Refresh();
            UIGuide.instance.SetPosition(true);
        }
        else
        {
           PageMgr.ShowPage<UIGuide>(_curData);
        }
    }
    private void Guide03(GameObject btn){
        PageMgr.ClosePage<UIGuide>();
        Global.gPlayerData.iGuideId = GuideEnum.Guide03;
        Second = null;
        _curData.guideId = GuideEnum.Guide03;
        _curData.otherUIMoveUp = new List<GameObject>{
            btn,
        };
        PageMgr.ShowPage<UIGuide>(_curData);
    }

    private void Guide04(List<GameObject> list)
    {
        PageMgr.ClosePage<UIGuide>();
        Second = null;
        Thrid = null;

        Global.gPlayerData.iGuideId = GuideEnum.Guide04;
        _curData.guideId = GuideEnum.Guide04;
        // The caller's list is extended with every CarItemDrag.AllListGame entry and then kept by
        // reference as otherUIMoveUp.
        list.AddRange(CarItemDrag.AllListGame);
        _curData.otherUIMoveUp = list;
        PageMgr.ShowPage<UIGuide>(_curData);
    }

    private void EndThirdGuide()
    {
        PageMgr.ClosePage<UIGuide>();
        Fourth = null;
        EndThridGuide = null;
        Global.gPlayerData.iGuideId = GuideEnum.Complete;
        ThirdPartEventTool.UnitEvent(ThirdPartEventType.finish_guide);
    }
}
