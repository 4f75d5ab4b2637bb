/*
 * Coin leaderboard view that asks GameCenterManager for coin rank data, stores it in datas and
 * then calls the given callback.
 */
using System;
using UnityEngine.SocialPlatforms;

/// <summary>
/// 金币排行榜
/// </summary>
public class UICoinRankListView: RankListView
{
    protected override void getData( Action cb )
    {
        GameCenterManager.GetInstance().RequestCoinRankData( x =>
          {
              datas = x;
              cb();
          } );
    }

    public UICoinRankListView()
    {

    }
}
