/*
 * Builds a rank page with a title, two toggle labels and a close button. Every toggle under
 * "Toggles" is collected. The first toggle is turned on and the others off, and each toggle plays
 * a menu click sound whenever its value changes.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIRank : UIPage
{
    private Button m_CloseBtn;
    
    private Toggle[] toggleArr;

    public UIRank() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIRank";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        ExtendTool.SetText(this.RegistCompent<Text>("TitleLabel"),"Rank");
        ExtendTool.SetText(this.RegistCompent<Text>("Toggles/Toggle/Label"),"ChallengeLevel");
        ExtendTool.SetText(this.RegistCompent<Text>("Toggles/Toggle1/Label"),"TotalCoins");
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnCloseClick);
        var togglesParent = this.RegistCompent<Transform>("Toggles");
        // GetComponentsInChildren skips inactive objects by default and returns toggles in
        // hierarchy order, so index 0 is the first active toggle.
        toggleArr = togglesParent.GetComponentsInChildren<Toggle>();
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

            // The listener is added after isOn is set, so the initial state does not play the
            // sound.
            toggleArr[i].onValueChanged.AddListener(ChangeValue);
        }
    }

    private void ChangeValue(bool isOn)
    {
        // This runs on every value change, both on and off.
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01, false, 1);
        for (int i = 0; i < toggleArr.Length; i++)
        {
            if (toggleArr[i].isOn)
            {
            }
        }
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIRank>();
    }

    //将界面激活显示

    public override void Active()
    {
        base.Active();
    }


    //将界面隐藏，甚至取消显示

    public override void Hide()
    {
        base.Hide();
    }
}
