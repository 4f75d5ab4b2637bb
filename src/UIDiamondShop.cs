/*
 * Popup page listing diamond products. Awake wires the close button, sets the localized title and
 * builds the scroll list with one DiamondShopItem cell per product in the shop list at that
 * moment. Refresh redraws the existing cells.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIDiamondShop : UIPage
{
    private Button m_CloseBtn;
    private VerticalScrollMove _UiList;
    public UIDiamondShop() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIDiamondShop";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnCloseBtn);

        Text m_title = this.RegistCompent<Text>("TitleLabel");
        m_title.SetText("diamondShop");

        _UiList = this.RegistCompent<VerticalScrollMove>("ScrollView");
        var _dataList = UIDiamondShopMgr.GetInstance().GetShopList();
        var cnt = _dataList.Count;
        // The cell count is fixed here. Cells past the end of a shorter list later hide themselves
        // in DiamondShopItem.updateItem.
        _UiList.InitListData<DiamondShopItem>(cnt);

    }
    private void OnCloseBtn(string obj)
    {
        PageMgr.ClosePage<UIDiamondShop>();
    }


    public override void Refresh()
    {
        base.Refresh();

        if (_UiList != null)
        {
            _UiList.Refresh();
        }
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
