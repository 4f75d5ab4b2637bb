/*
 * Car picker page that clones one selectCarItem per car table entry under a scroll view and treats
 * the centred page as the candidate car. UICenterOnChild's start callback centres on the car in
 * use and runs OnDragEnd once. OnDragEnd, run after each drag and on every Active, updates the
 * name, level, control text, tips and select button for the centred car and enlarges it. Selecting
 * writes iCurUsedCarId, raises SelectCars and closes the page.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Game;
using UnityEngine.UI;

public class UISelectCar : UIPage {

	Text numTxt;
	Text curCarTips;
	Text lockCarTips;
	Text m_LevelText;
	Text m_ControlText;
	Button selectBtn;
	Transform parent;
	GameObject prefabItem;
	GameObject none2;

	UICenterOnChild centerOnChild;
	Transform centerGo;

	List<selectCarItem> items = new List<selectCarItem>();

	int curCarId;
	bool isInit = false;

	public UISelectCar () : base(UIType.Fixed, UIMode.DoTween, UICollider.None) {
		uiPath = "UIPrefab/UISelectCar";
	}
	public override void Awake(GameObject go) {
		base.Awake(go);
		registerCompents();
	}

	void registerCompents(){

		m_LevelText= RegistCompent<Text> ("level");
		m_ControlText = RegistCompent<Text> ("control");

		RegistCompent<Text> ("TitleLabel").SetText (ELanguageType.selectCar);
		RegistCompent<Text> ("desctxt").SetText (ELanguageType.CarGood);
		RegistBtnAndClick ("CloseBtn", OnCloseClick);
		numTxt = RegistCompent<Text> ("num");
		curCarTips = RegistCompent<Text>("txt");
		curCarTips.SetText(ELanguageType.curUse);
		lockCarTips = RegistCompent<Text>("txt1");
		lockCarTips.SetText (ELanguageType.composeLocked);
		RegistCompent<Text>("Button1/txt").SetText(ELanguageType.select);
		selectBtn = RegistBtnAndClick("Button1", OnSelectClick);
		prefabItem = transform.Find ("panel/ScrollView/Viewport/Content/Item").gameObject;
		none2 = transform.Find ("panel/ScrollView/Viewport/Content/none2").gameObject;
		parent = prefabItem.transform.parent;
		centerOnChild = RegistCompent<UICenterOnChild> ("panel/ScrollView");
		// OnDragEnd is hooked to the scroll snap so the details follow the centred page.
		centerOnChild.dragEndCallback = OnDragEnd;

		List<CarDesc> list = TableMgr.GetInstance ().GetCarDescList ();
		var count = list.Count;
		for (int i = 0; i < count; i++) {
			var item = GameObject.Instantiate (prefabItem, prefabItem.transform.parent) ;
			var selectItem = item.AddComponent<selectCarItem>();
			// Init activates each clone and names it after the car ID.
			selectItem.Init (list[i]);
			items.Add (selectItem);
		}
		centerOnChild.startCallback =delegate {
			// Page indices are 0-based and car IDs 1-based; e.g. car 3 is page 2.
			centerOnChild.SetCurrentPageIndex(Global.gPlayerData.iCurUsedCarId-1);
			OnDragEnd();
			// Set only after the first centring, so Active skips refreshing items until then.
			isInit = true;
		};
		// Keeps none2 as the last child of the content, after all the clones.
		none2.transform.SetAsLastSibling ();
	}

	void OnDragEnd(){

		SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01 , false, 1f);

		// Converts the centred page back to a 1-based car ID.
		curCarId = centerOnChild.GetCurrentPageIndex ()+1;
		var desc = TableMgr.GetInstance ().GetCarDesc (curCarId);
		numTxt.SetText (desc.name);
		var isLock =  Global.gPlayerData.iMaxLockedCarId < curCarId;

		m_LevelText.text = "Lv." + curCarId;
		m_ControlText.SetText (ELanguageType.CarOperate, desc.desccontrol);

		curCarTips.gameObject.SetActive (curCarId == Global.gPlayerData.iCurUsedCarId);
		lockCarTips.gameObject.SetActive (isLock);
		// Select is disabled for a locked car and for the car already in use.
		selectBtn.interactable = !isLock && (curCarId != Global.gPlayerData.iCurUsedCarId);
		// The previous centre goes back to scale 1 before the new centre is enlarged to 1.5, so
		// only one item stays enlarged.
		if (centerGo) {
			centerGo.localScale = Vector3.one;
		}
		centerGo = centerOnChild.GetCenterChild();
		if (centerGo) {
			centerGo.localScale = Vector3.one * 1.5f;
		}
	}

	void OnCloseClick(string obj) {
		PageMgr.ClosePage<UISelectCar> ();
	}

	void OnSelectClick(string obj) {

		Global.gPlayerData.iCurUsedCarId = curCarId;
		EventManager.Trigger<int> (EventEnum.SelectCars, curCarId);
		PageMgr.ClosePage<UISelectCar> ();
	}

    public override void Active() {
        base.Active();
        // Lock overlays are re-read on each show, since the highest unlocked car may have changed
        // while the page was hidden.
        if (isInit) {
            foreach (var item in items) {
                item.Refresh();
            }
        }
        OnDragEnd();
    }
		
	public override void Hide() {
		base.Hide();
	}

}
