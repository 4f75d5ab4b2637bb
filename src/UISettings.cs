/*
 * Settings page with two switches, sound and shake. Each switch is drawn as a knob image at x =
 * −36 when on and 36 when off, with an ON/OFF label and a matching sprite. Refresh calls
 * InitState, which snaps both knobs to the saved player flags. A click flips the flag at once,
 * slides the knob over 0.2 s, and swaps the sprite and label only when the slide completes.
 */
using UnityEngine;
using Game;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

// 设置界面
public class UISettings : UIPage {

	Image m_SoundImage;
	Image m_ShakeImage;
	Text m_SoundTxt;
	Text m_ShakeTxt;

	public UISettings () : base(UIType.Fixed, UIMode.DoTween, UICollider.None) {
		uiPath = "UIPrefab/UISettings";
	}

	public override void Awake(GameObject go) {
		base.Awake(go);
		registerCompents();
	}

	void InitState() {
		//初始化音效
		float pos = 0; string txt = null; string iconName = null;

		// When the flag is on, the knob sits at −36 with the open sprite; when off, at 36 with the
		// closed sprite.
		if (Global.gPlayerData.PlaySound) {
			pos = -36; txt = "ON"; iconName = "settings_open";
		} else {
			pos = 36; txt = "OFF"; iconName = "settings_close";
		}

		// localPosition is a struct, so the copy's x is changed and then assigned back, keeping y
		// and z.
		var mpos = m_SoundImage.transform.localPosition;
		mpos.x = pos;
		m_SoundImage.transform.localPosition = mpos;
		m_SoundTxt.text = txt;
		m_SoundImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + iconName);

		//初始化抖动
		if (Global.gPlayerData.IsShake) {
			pos = -36; txt = "ON"; iconName = "settings_open";
		} else {
			pos = 36; txt = "OFF"; iconName = "settings_close";
		}
		mpos = m_ShakeImage.transform.localPosition;
		mpos.x = pos;
		m_ShakeImage.transform.localPosition = mpos;
		m_ShakeTxt.text = txt;
		m_ShakeImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + iconName);
	}

	void OnChangeSound (GameObject obj) {

		SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01 , false, 1f);

		// The flag is saved before the animation, so it takes effect immediately even though the
		// label changes 0.2 s later.
		Global.gPlayerData.PlaySound = !Global.gPlayerData.PlaySound;
		if (Global.gPlayerData.PlaySound) {
			// The slide starts from the fixed off position, not the knob's current x; e.g. turning
			// on tweens 36 → −36 linearly.
			float knobX = 36f;
			// This copy keeps the knob's y and z; each update replaces only x.
			Vector3 pos = m_SoundImage.transform.localPosition;
			var tween = DOTween.To(()=> knobX, x=> knobX = x, -36, 0.2f);
			tween.SetEase(Ease.Linear);
			tween.OnUpdate(delegate {
				pos.x = knobX;
				m_SoundImage.transform.localPosition = pos;
			});
			tween.OnComplete(delegate {
				m_SoundImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/settings_open");
				m_SoundTxt.text = "ON";
			});
		} else {
			float knobX = -36f;
			Vector3 pos = m_SoundImage.transform.localPosition;
			var tween = DOTween.To(()=> knobX, x=> knobX = x, 36, 0.2f);
			tween.SetEase(Ease.Linear);
			tween.OnUpdate(delegate {
				pos.x = knobX;
				m_SoundImage.transform.localPosition = pos;
			});
			tween.OnComplete(delegate {
				m_SoundImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/settings_close");
				m_SoundTxt.text = "OFF";
			});
		}
	}

	/// <summary>
	/// Mirrors OnChangeSound for the shake flag, with the same positions, timing and sprites.
	/// </summary>
	void OnChangeShake (GameObject obj) {

		SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01 , false, 1f);

		Global.gPlayerData.IsShake = !Global.gPlayerData.IsShake;
		if (Global.gPlayerData.IsShake) {
			float knobX = 36f;
			Vector3 pos = m_ShakeImage.transform.localPosition;
			var tween = DOTween.To(()=> knobX, x=> knobX = x, -36, 0.2f);
			tween.SetEase(Ease.Linear);
			tween.OnUpdate(delegate {
				pos.x = knobX;
				m_ShakeImage.transform.localPosition = pos;
			});
			tween.OnComplete(delegate {
				m_ShakeImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/settings_open");
				m_ShakeTxt.text = "ON";
			});
		} else {
			float knobX = -36f;
			Vector3 pos = m_ShakeImage.transform.localPosition;
			var tween = DOTween.To(()=> knobX, x=> knobX = x, 36, 0.2f);
			tween.SetEase(Ease.Linear);
			tween.OnUpdate(delegate {
				pos.x = knobX;
				m_ShakeImage.transform.localPosition = pos;
			});
			tween.OnComplete(delegate {
				m_ShakeImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/settings_close");
				m_ShakeTxt.text = "OFF";
			});
		}
	}

	void registerCompents() {
		RegistBtnAndClick ("ClosBtn", (name)=> {
			PageMgr.ClosePage<UISettings>();
		});

		RegistCompent<Text>("TitleLabel").SetText(ELanguageType.Settings);
		m_SoundImage = RegistCompent<Image>("PlaySound/Background/Checkmark");
		m_ShakeImage = RegistCompent<Image>("ShakeLabel/Shake/Background/Checkmark");
		RegistCompent<Text>("SoundLabel").SetText(ELanguageType.sound);
		// The click listeners sit on the knob images themselves, so tapping a knob toggles its
		// setting.
		EventTriggerListener.Get(m_SoundImage.gameObject).onClick = OnChangeSound;
		EventTriggerListener.Get(m_ShakeImage.gameObject).onClick = OnChangeShake;
		m_SoundTxt = RegistCompent<Text> ("PlaySound/Background/Checkmark/SoundLabel");
		m_ShakeTxt = RegistCompent<Text> ("ShakeLabel/Shake/Background/Checkmark/ShakeLabel");
	}

	public override void Refresh() {
		base.Refresh();
		// The switches are re-synced from player data on every refresh.
		InitState ();
	}

    public override void Active()
    {
        base.Active();
    }

	public override void Hide() {
		base.Hide ();
	}

}
