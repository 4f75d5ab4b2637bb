/*
 * Drives a step-by-step tutorial overlay. Callers show the page with a GuideData. Refresh
 * reparents the listed UI objects under the overlay so they sit above the dimmed background, then
 * starts a looping finger tween and sets the hint text for that step. Hide or SetPosition(false)
 * calls EndLastGuide, which moves those objects back to their saved parents by index and clears
 * the step data.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One guide step: which step it is, a direction flag read only by Guide02, and the UI objects to
/// lift above the overlay. Guide01 and Guide03 read element 0; Guide04 reads elements 0 and 1.
/// </summary>
public class GuideData
{
    public GuideEnum guideId;
    public bool isDown;
    public List<GameObject> otherUIMoveUp = new List<GameObject>();
}

public class UIGuide : UIPage
{
    private GuideData _guideData;
    private List<Transform> listParent;
    private GameObject guide1Obj;

    private Image finger2Img;
    private Image fingerImg;

    private Text Txt;

    private Transform otherPar;

    private Tween curTween;
    private Image bgImg;
    public static UIGuide instance;
    public bool Actived;

    /// <summary>
    /// Moving something to this local offset hides it without deactivating it.
    /// </summary>
    private Vector3 offScreenPos = new Vector3(5000, 0, 0);

    public UIGuide() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIGuide";
    }


    public override void Awake(GameObject go)
    {
        base.Awake(go);
        instance = this;
        bgImg = RegistCompent<Image>("bg");
        fingerImg = RegistCompent<Image>("bgImg/fingerImg");
        finger2Img = RegistCompent<Image>("fingerImg");
        guide1Obj = transform.Find("bgImg").gameObject;
        guide1Obj.SetActive(true);
        Txt = RegistCompent<Text>("bgImg/Text");
        otherPar = transform.Find("bgImg/otherPar");
        finger2Img.gameObject.SetActive(false);
    }

    public override void Refresh()
    {
        base.Refresh();
        if (m_data != null)
        {
            _guideData = m_data as GuideData;
            // Guide02 skips re-centering the page, so the page keeps whatever position it had.
            if (_guideData.guideId != GuideEnum.Guide02)
            {
                SetPosition(true);
            }

            bgImg.raycastTarget = true;
            bgImg.transform.localPosition = Vector3.zero;
            // Rebuilt on each refresh. Its entries match otherUIMoveUp by index, so EndLastGuide
            // can return each object to its own parent.
            listParent = new List<Transform>();
            // Stops the previous step's finger loop so two tweens don't both drive the finger.
            if (curTween != null)
            {
                curTween.Kill();
            }

            // Only steps up to Guide04 are handled; later enum values reparent nothing and start
            // no tween.
            if (_guideData.guideId <= GuideEnum.Guide04)
            {
                fingerImg.transform.localPosition = Vector3.zero;
                for (int i = 0; i < _guideData.otherUIMoveUp.Count; i++)
                {
                    listParent.Add(_guideData.otherUIMoveUp[i].transform.parent);
                    // The world position is read before SetParent and written back after it, so
                    // the object stays in place on screen while moving under the overlay.
                    Vector3 pos = _guideData.otherUIMoveUp[i].transform.position;
                    _guideData.otherUIMoveUp[i].transform.SetParent(otherPar);
                    _guideData.otherUIMoveUp[i].transform.position = pos;
                }

                Vector2 txtPos = Txt.rectTransform.anchoredPosition;
                if (_guideData.guideId == GuideEnum.Guide01)
                {
                    fingerImg.rectTransform.localEulerAngles = new Vector3(0, 0, 0);
                    fingerImg.transform.position = _guideData.otherUIMoveUp[0].transform.position;
                    Vector2 pos = fingerImg.rectTransform.anchoredPosition;
                    pos.y -= 50;
                    fingerImg.rectTransform.anchoredPosition = pos;
                    // Tweens a local copy of pos and writes it to the finger on every update, with
                    // endless Yoyo loops. Example: a target anchored at y=100 puts the finger at
                    // 50, and it bobs between 50 and 20.
                    curTween = DOTween.To(() => { return pos; }, x => { pos = x; },
                        new Vector2(pos.x, pos.y - 30), 1).SetEase(Ease.InSine).SetLoops(-1, LoopType.Yoyo).OnUpdate(
                        () => { fingerImg.rectTransform.anchoredPosition = pos; });
                    // pos is still the tween's start value here, so the text sits 120 below the
                    // finger's starting point.
                    txtPos.y = pos.y - 120;

                    Txt.SetText("ClickGame");
                }
                else if (_guideData.guideId == GuideEnum.Guide02)
                {
                    // Moves the background and finger off-screen and turns off raycasts, so the
                    // game underneath takes input while only the text shows.
                    bgImg.raycastTarget = false;
                    bgImg.transform.localPosition = offScreenPos;
                    fingerImg.transform.localPosition = offScreenPos;
                    txtPos.y = 287;

                    if (_guideData.isDown)
                    {
                        Txt.SetText("TrunRight");
                    }
                    else
                    {
                        Txt.SetText("TrunLeft");
                    }
                }
                else if (_guideData.guideId == GuideEnum.Guide03)
                {
                    // A 180 degree turn about X makes the finger point down. It starts 200 above
                    // the target and bobs 80 units down and back.
                    fingerImg.rectTransform.localEulerAngles = new Vector3(180, 0, 0);
                    fingerImg.transform.localPosition = _guideData.otherUIMoveUp[0].transform.localPosition;
                    Vector2 pos = fingerImg.rectTransform.anchoredPosition;
                    pos.y += 200;
                    fingerImg.rectTransform.anchoredPosition = pos;
                    curTween = DOTween.To(() => { return pos; }, x => { pos = x; },
                        new Vector2(pos.x, pos.y - 80), 1).SetEase(Ease.InSine).SetLoops(-1, LoopType.Yoyo).OnUpdate(
                        () => { fingerImg.rectTransform.anchoredPosition = pos; });
                    txtPos.y = pos.y + 120;
                    txtPos.x = pos.x;
                    Txt.SetText("ClickBuyCar");
                }
                else if (_guideData.guideId == GuideEnum.Guide04)
                {
                    fingerImg.rectTransform.localEulerAngles = Vector3.zero;
                    // The finger is moved onto each target to read its anchored position: element
                    // 1 gives the start point and element 0 the end point, each shifted 50 down.
                    fingerImg.transform.position = _guideData.otherUIMoveUp[1].transform.position;
                    Vector2 startPos = fingerImg.rectTransform.anchoredPosition;
                    startPos.y -= 50;
                    fingerImg.transform.position = _guideData.otherUIMoveUp[0].transform.position;
                    Vector2 endPos = fingerImg.rectTransform.anchoredPosition;
                    endPos.y -= 50;
                    // Tweens from element 0's point toward element 1's with Restart loops, so the
                    // finger keeps sliding across and jumping back, like a drag.
                    curTween = DOTween.To(() => { return endPos; }, x => { endPos = x; },
                        startPos, 1).SetEase(Ease.InSine).SetLoops(-1, LoopType.Restart).OnUpdate(
                        () => { fingerImg.rectTransform.anchoredPosition = endPos; });
                    Txt.SetText("DragCar");
                    txtPos.y = endPos.y - 120;
                    txtPos.x = 0;
                }

                Txt.rectTransform.anchoredPosition = txtPos;
            }
            else
            {
            }
        }
    }

    public override void Active()
    {
        base.Active();
        Actived = true;
    }

    public override void Hide()
    {
        base.Hide();
        Actived = false;
        if (_guideData != null && _guideData.guideId <= GuideEnum.Guide04)
        {
            EndLastGuide();
        }
    }

    private void EndLastGuide()
    {
        if (_guideData != null)
        {
            if (_guideData.otherUIMoveUp != null && _guideData.otherUIMoveUp.Count > 0)
            {
                for (int i = 0; i < _guideData.otherUIMoveUp.Count; i++)
                {
                    Vector3 pos = _guideData.otherUIMoveUp[i].transform.position;
                    // Uses the same index as listParent, so the list must be unchanged between
                    // Refresh and this call.
                    _guideData.otherUIMoveUp[i].transform.SetParent(listParent[i]);
                    _guideData.otherUIMoveUp[i].transform.position = pos;
                }
            }

            // After the drag step, the merge car list is sorted again.
            if (_guideData.guideId == GuideEnum.Guide04)
            {
                UIGameMain.Instance.m_MergeCarMgr.SortCarItemList();
            }
        }

        // Clearing the data turns any later call into a no-op, since both Hide and
        // SetPosition(false) can reach here.
        _guideData = null;
    }

    /// <summary>
    /// true re-centers the page. false kills the tween, restores the lifted objects and parks the
    /// page off-screen without closing it.
    /// </summary>
    public void SetPosition(bool isShow)
    {
        if (isShow)
        {
            transform.localPosition = Vector3.zero;
        }
        else
        {
            if (curTween != null)
            {
                curTween.Kill();
            }

            EndLastGuide();
            transform.localPosition = offScreenPos;
        }
    }
}
