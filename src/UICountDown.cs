/*
 * Shows a countdown page before a fight. Refresh starts at 3 and registers a repeating timer every
 * 0.5 seconds. Each tick lowers the number and pulses the text. At zero the page removes its
 * timer, closes itself, opens the progress and fight pages, sets IsPlay and starts CarMgr. Active
 * turns off the UI event system and resets the shot buff when the page becomes active.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICountDown : UIPage
{
    Text m_TimeText;

    int m_CurTime;
    int m_MaxTime = 3;
    public UICountDown() : base( UIType.Fixed, UIMode.DoNothing, UICollider.None )
    {
        uiPath = "UIPrefab/CountDown";
    }

    public override void Awake( UnityEngine.GameObject go )
    {
        base.Awake( go );
        m_TimeText = RegistCompent<Text>( "TimeText" );

    }

    /// <summary>
    /// Tweens a local scale value from 2 down to 1 over 0.5 seconds with InSine easing and copies
    /// it to the text each update, so each number shrinks into place.
    /// </summary>
    void TweenText()
    {
        float scale = 2;
        Tween tween = DOTween.To( () =>
           {
               return scale;
           }, ( x ) =>
            {
                scale = x;
            }, 1f, 0.5f );
        tween.SetEase( Ease.InSine );
        tween.OnUpdate( () =>
         {
             m_TimeText.transform.localScale = new Vector3( scale, scale, scale );
         } );
        SoundMgr.GetInstance().Play2DSound( AudioType.Start01 );
    }

    void UpdateTime()
    {
        // Example with m_MaxTime 3: ticks at 0.5, 1.0 and 1.5 seconds give 2, 1 and 0, so play
        // starts about 1.5 seconds after Refresh.
        m_CurTime--;
        if ( m_CurTime <= 0 )
        {
            // The key must match the one registered in Refresh, or the timer keeps firing.
            TimerMgr.Instance.Destroy( "CountDownKey" );
            m_CurTime = 0;
            PageMgr.ClosePage<UICountDown>();
            PageMgr.ShowPage<UIProgress>();

            PageMgr.ShowPage<UIFight>();

            GameInit.g_Init.IsPlay = true;

            CarMgr.GetInstance().StartPlay();
        }
        else
        {
            TweenText();
            m_TimeText.text = m_CurTime.ToString();
        }

    }

    public override void Refresh()
    {
        base.Refresh();

        m_CurTime = m_MaxTime;
        m_TimeText.text = m_CurTime.ToString();
        TweenText();
        TimerMgr.Instance.AddTimerRepeat( "CountDownKey", 0.5f, UpdateTime );
    }

    public override void Active()
    {
        base.Active();
        // Input is turned off for the length of the countdown.
        UIRoot.Instance.EnableEventSystem( false );
        PowerUpMgr.ResetShotBuff();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
