/*
 * Plays an effect inside a fixed page, then closes the page on a timer. Awake loads the effect,
 * parents it under the page at an identity local transform and starts it. Each activation shows
 * the effect again and schedules HideEffect after 2 under the key "HideEffectKey". HideEffect
 * hides the effect and closes the page.
 */
using Game;
using UnityEngine;

public class UIPlayEffect : UIPage
{
    private GameObject effectObj;
    public UIPlayEffect() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIPlayEffect";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        effectObj = ResourceMgr.LoadEffect("TX_ZhongDian_1");
        // Parenting under the page means the effect is shown and hidden along with it.
        effectObj.transform.SetParent(transform);
        effectObj.transform.localPosition = Vector3.zero;
        effectObj.transform.localRotation = Quaternion.identity;
        effectObj.transform.localScale = Vector3.one;
        effectObj.SetActive(true);
        TimerMgr.Instance.AddTimer("HideEffectKey", 2, HideEffect);
    }

    private void HideEffect()
    {
        effectObj.SetActive(false);
        PageMgr.ClosePage<UIPlayEffect>();
    }
    
    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();
        effectObj.SetActive(true);
        TimerMgr.Instance.AddTimer("HideEffectKey", 2, HideEffect);
    }
    

    public override void Hide()
    {
        base.Hide();
        // Destroying the timer key stops a pending HideEffect from closing the page after it has
        // already been hidden.
        TimerMgr.Instance.Destroy("HideEffectKey");
    }
}
