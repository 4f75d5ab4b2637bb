using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Game Center sign-in, score reports and the two rank boards, over UnityEngine.Social.
/// </summary>
public class GameCenterManager
{
    // UIEndFight reports the map level to this board.
    const string LevelBoardId = "drift_hero";
    // No caller names the coin board; this id is this class's own.
    const string CoinBoardId = "drift_coin";

    private static GameCenterManager g_Instance = null;

    public static GameCenterManager GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new GameCenterManager();
        }
        return g_Instance;
    }

    public void Init()
    {
        Social.localUser.Authenticate(success =>
        {
            Debug.Log("GameCenter authenticate:" + success);
        });
    }

    /// <summary>
    /// Reports only while signed in; otherwise the score is dropped.
    /// </summary>
    public void ReportScore(string board, int score)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }
        Social.ReportScore(score, board, success =>
        {
            Debug.Log("GameCenter report " + board + " " + score + ":" + success);
        });
    }

    public void RequestCoinRankData(Action<IScore[]> onScores)
    {
        RequestRankData(CoinBoardId, onScores);
    }

    public void RequestLevelRankData(Action<IScore[]> onScores)
    {
        RequestRankData(LevelBoardId, onScores);
    }

    void RequestRankData(string board, Action<IScore[]> onScores)
    {
        Social.LoadScores(board, scores =>
        {
            if (onScores != null)
            {
                onScores(scores);
            }
        });
    }
}
