/*
 * Confirms the recycling of the car passed as page data. Refresh stores that CarItem and shows its
 * table name, its level and its icon. Confirm destroys the car, credits its sell_gold, raises
 * DestoryCar and closes the page. Cancel and the close button both close without changes.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIRecycle : UIPage
{
    private Image m_Icon;

    private Text m_LevelText;

    private Text m_NameText;

    private Button m_EntryBtn;

    private Button m_CancelBtn;

    private Button m_CloseBtn;

    private CarItem item;

    public UIRecycle() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIRecycle";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        this.RegistCompent<Text>("TitleLabel").SetText("AffirmRecycle");
        this.RegistCompent<Text>("DescLabel").SetText("RecycleHint");
        m_Icon = this.RegistCompent<Image>("Icon");
        m_NameText = this.RegistCompent<Text>("Icon/NameLabel");
        m_LevelText = this.RegistCompent<Text>("Icon/level");

        // Cancel and the close button share one handler, so both simply close the page.
        RegistBtnAndClick("CloseBtn", OnCloseClick);
        RegistBtnAndClick("EntryButton", OnEntryClick);
        RegistBtnAndClick("CancelButton", OnCloseClick);
        this.RegistCompent<Text>("EntryButton/Text").SetText("Confirm");
        this.RegistCompent<Text>("CancelButton/Text").SetText("Cancel");
    }
    
    private void OnEntryClick(string obj)
    {
        // Reads the GunId before removing the car, pays the table's sell_gold for it, then raises
        // DestoryCar so listeners update after removal.
        int gunId = item.GunId;
        item.DestroyGun();
        Global.gPlayerData.ChangeMoney(TableMgr.GetInstance().GetCarDesc(gunId).sell_gold);
        
        EventManager.Trigger(EventEnum.DestoryCar);
        
        // null is passed because the close handler ignores its argument.
        OnCloseClick(null);
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIRecycle>();
    }

    public override void Refresh()
    {
        base.Refresh();
        // m_data must be a CarItem; it is kept for OnEntryClick, so Refresh must run before a
        // confirm.
        item = (CarItem)m_data;
        CarDesc cardesc = Game.TableMgr.GetInstance().GetCarDesc(item.GunId);
        m_NameText.SetText(cardesc.name);
        // The level shown is the GunId itself; GunId 7 shows "Lv.7".
        m_LevelText.text = "Lv." + item.GunId;
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Cars/" + cardesc.icon);
    }
    
    public override void Active()
    {
        base.Active();
    }
    
    public override void Hide()
    {
        base.Hide();
    }
}
