/*
 * Fills the rank list with level leaderboard scores from GameCenterManager, then hands control
 * back to RankListView.
 */
using System;
using UnityEngine.SocialPlatforms;

public class UILevelRankListView : RankListView
{
    protected override void getData(Action cb)
    {
        GameCenterManager.GetInstance().RequestLevelRankData(x =>
        {
            datas = x;
            cb();
        });
    }
}
