using System.Collections;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading page LoadingMgr.Start shows. It loads the sounds (each clip moves the progress on),
/// starts the tutorial, then loads the game scene, whose GameInit closes this page.
/// </summary>
public class UILoading : UIPage
{
    private const string GameSceneName = "Game";

    private Slider m_ProgressSlider;

    private Text m_ProgressText;

    private int m_LoadedNum;

    private int m_TotalNum;

    public UILoading() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UILoading";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_ProgressSlider = RegistCompent<Slider>("Slider");
        m_ProgressText = RegistCompent<Text>("Slider/Text");
    }

    public override void Refresh()
    {
        base.Refresh();
        m_LoadedNum = 0;
        m_TotalNum = TableMgr.GetInstance().GetSoundDescList().Count;
        RefreshProgress();
        // UIPage cannot start coroutines itself, so the loading runs on LoadingMgr, which is kept
        // across the scene load.
        LoadingMgr.Inst.StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        yield return LoadingMgr.Inst.StartCoroutine(SoundMgr.GetInstance().LoadMusic(OnSoundLoaded));
        GuideMgr.Inst.InitGuide(Global.gPlayerData.iGuideId);
        yield return LoadScene();
    }

    private IEnumerator LoadScene()
    {
        AsyncOperation op = SceneManager.LoadSceneAsync(GameSceneName);
        yield return op;
        LoadingMgr.Inst.IsLoadCompleteScene = true;
    }

    private void OnSoundLoaded()
    {
        m_LoadedNum++;
        RefreshProgress();
    }

    private void RefreshProgress()
    {
        float progress = m_TotalNum > 0 ? (float)m_LoadedNum / m_TotalNum : 1f;
        m_ProgressSlider.value = progress;
        m_ProgressText.text = Mathf.FloorToInt(progress * 100) + "%";
    }
}
