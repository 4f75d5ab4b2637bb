/*
 * Shop page holding a close button, a localised title and two tab toggles, Garage and Other. Awake
 * stores the page in the static Inst and registers components. The first toggle found starts on
 * and the rest off, and any toggle change plays a click sound. The car list view and the
 * other-items list view are also registered here.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game;

public class UIShop : UIPage
{
    /// <summary>
    /// Reassigned on every Awake, so it holds the most recently awoken page.
    /// </summary>
    public static UIShop Inst;

    private Button m_CloseBtn;
    private Text m_TitleText;
    private Text m_GarageText;
    private Text m_OtherText;

    public UIShop () : base(UIType.Fixed, UIMode.DoTween, UICollider.None) 
    {
        uiPath = "UIPrefab/UIShop";
    }

	//初始化
	Toggle[] toggleArr;
    public override void Awake(GameObject go) {
		base.Awake(go);
        Inst = this;
        registerCompents();
	}

	void registerCompents(){
		m_CloseBtn = RegistBtnAndClick ("CloseBtn", OnCloseClick);
		m_TitleText = RegistCompent<Text> ("TitleLabel");
		m_TitleText.SetText (ELanguageType.Shop);
		m_GarageText = RegistCompent<Text> ("Toggles/Toggle/Label");
		m_GarageText.SetText (ELanguageType.Garage);
		m_OtherText = RegistCompent<Text> ("Toggles/Toggle1/Label");
		m_OtherText.SetText (ELanguageType.Other);
		var toggleRoot = RegistCompent<Transform> ("Toggles");
		// GetComponentsInChildren returns toggles in hierarchy order, so index 0 is the first
		// toggle under Toggles.
		toggleArr = toggleRoot.GetComponentsInChildren<Toggle>();
		for (int i = 0; i < toggleArr.Length; i++) {
			if (i == 0) {
				// isOn is set before the listener is added, so this initial state plays no sound.
				toggleArr [i].isOn = true;
			} else {
				toggleArr [i].isOn = false;
			}
			toggleArr [i].onValueChanged.AddListener (ChangeValue); 
		}
		RegistCompent<UIShopCarListView> ("");
		RegistCompent<UIShopOtherListView> ("");
	}

	void ChangeValue(bool isOn){
        // Plays for both the on and off change events.
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01 , false, 1f);
	}

	void OnCloseClick(string obj) {
		PageMgr.ClosePage<UIShop> ();
	}
		
    public override void Refresh() {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();
    }
    public override void Hide() {
        base.Hide();
    }
}
