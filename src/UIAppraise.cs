/*
 * Shows a player feedback page with two panels. The first asks yes or no. Yes switches to a second
 * panel showing a 200 diamond reward, and No closes the page. The reward is granted in Hide, only
 * when isReceive was set by the second panel's button, or by the close button while the second
 * panel is visible. Refresh always starts again from the first panel.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIAppraise : UIPage
{
    RectTransform mainCanvas;
    RectTransform secondCanvas;
    Button yesBtnForMain;
    Button noBtnForMain;
    Button yesBtnForSecond;
    Button closeBtn;
    Text rewardDiamondText;

    int rewardDiamond = 200;
    /// <summary>
    /// Read in Hide to decide whether to grant the reward; the buttons set it before closing the
    /// page.
    /// </summary>
    bool isReceive = false;

    public UIAppraise() : base( UIType.Fixed, UIMode.DoNothing, UICollider.None )
    {
        uiPath = "UIPrefab/UIApprais";
    }

    public override void Awake( UnityEngine.GameObject go )
    {
        base.Awake( go );

        mainCanvas = RegistCompent<RectTransform>( "main" );
        secondCanvas = RegistCompent<RectTransform>( "yes" );

        rewardDiamondText = RegistCompent<Text>( "yes/icon/num" );

        yesBtnForMain = RegistBtnAndClick( "main/yesBtn", onBtnMainYes );
        noBtnForMain = RegistBtnAndClick( "main/noBtn", onBtnMainNo );
        yesBtnForSecond = RegistBtnAndClick( "yes/yesBtn", onBtnSecondYes );
        closeBtn = RegistBtnAndClick( "CloseBtn", onBtnClose );

        ExtendTool.SetText( RegistCompent<Text>( "TitleLabel" ), "playerFeedBack" );
        ExtendTool.SetText( RegistCompent<Text>( "TitleLabel/txt" ), "playerfeel" );
        ExtendTool.SetText( RegistCompent<Text>( "main/yesBtn/txt1" ), "playerYes" );
        ExtendTool.SetText( RegistCompent<Text>( "main/noBtn/txt1" ), "playerAgain" );
        ExtendTool.SetText( RegistCompent<Text>( "yes/yesBtn/txt1" ), "playerNow" );
    }

    /// <summary>
    /// Each time the page is shown, it resets to the first panel and shows the current reward
    /// amount.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        rewardDiamondText.text = rewardDiamond.ToString();
        mainCanvas.gameObject.SetActive( true );
        secondCanvas.gameObject.SetActive( false );
    }

    void visit()
    {
    }

    public override void Hide()
    {
        base.Hide();
        // Granting in Hide lets both confirming and closing from the second panel pay out. Hide
        // also sets isAppraise at that point.
        if( isReceive )
        {
            Global.gPlayerData.isAppraise = true;
            Global.gPlayerData.ChangeDiamond( rewardDiamond );
        }
    }

    #region btn

    void onBtnMainYes(string obj)
    {
        mainCanvas.gameObject.SetActive( false );
        secondCanvas.gameObject.SetActive( true );
    }

    /// <summary>
    /// Declining closes the page with isReceive still false, so no reward is given.
    /// </summary>
    void onBtnMainNo(string obj)
    {
        PageMgr.ClosePage<UIAppraise>();
    }

    void onBtnSecondYes(string obj)
    {
        // Set before ClosePage so Hide, which runs during the close, sees it.
        isReceive = true;
        PageMgr.ClosePage<UIAppraise>();
        visit();
    }

    void onBtnClose(string obj)
    {
        // Closing pays the reward only if the player already reached the reward panel.
        isReceive = secondCanvas.gameObject.activeSelf;
        PageMgr.ClosePage<UIAppraise>();
    }

    #endregion
}
