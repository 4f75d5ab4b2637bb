/*
 * Mask page that spins a loading image while shown. Active starts a timer that repeats every 0.05
 * and turns the image by -10 degrees on Z each tick, and Hide destroys that timer by its name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMask : UIPage
{
    Image m_LoadImg;

    public static UIMask inst;

    public UIMask() : base(UIType.Mask, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIMask";
    }

    private Vector3 rotateStep = new Vector3(0, 0, -10);

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        // Other code can reach the most recently woken mask through inst.
        inst = this;

        m_LoadImg = RegistCompent<Image>("load");
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();
        TimerMgr.Instance.AddTimerRepeat("MaskLoading", 0.05f, Update);
    }

    void Update()
    {
        m_LoadImg.transform.Rotate(rotateStep);
    }

    public override void Hide()
    {
        base.Hide();
        TimerMgr.Instance.Destroy("MaskLoading");
    }
}
