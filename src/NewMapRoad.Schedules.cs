using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NewMapRoad
{
    /// <summary>
    /// 进度标记数: a marker at each tenth of the level's length.
    /// </summary>
    private const int ScheduleNum = 10;

    /// <summary>
    /// 显示进度标记. From Show_Schedules_Level on, a "scheduleMesh" lies across the road at each
    /// tenth of the level's length, and the car destroys each one it passes
    /// (CarControl.OnTriggerExit). Lengths are run lengths (|x| + |z|) as CarMgr.getcurProgress
    /// counts them, so after a revive the part skipped before the start counts as run and the
    /// markers already passed are not placed.
    /// </summary>
    private void ShowSchedules()
    {
        if (Global.gPlayerData.iMapLevel < GameDefine.Show_Schedules_Level)
        {
            return;
        }

        List<MapGrid> roadGrids = this._mapInfo.roadGrids;
        float startLength = GetStartLength();
        for (int n = 1; n < ScheduleNum; n++)
        {
            float scheduleLength = startLength + _levelTotalLength * n / ScheduleNum - _defaultFinishLength;
            if (scheduleLength <= startLength)
            {
                continue;
            }

            // The finish piece, last in the list, carries no marker; skipped or empty pieces have
            // no road to lie on.
            for (int i = 0; i < roadGrids.Count - 1; i++)
            {
                MapGrid grid = roadGrids[i];
                if (grid.roadTrans == null)
                {
                    continue;
                }

                // The run enters a piece at its edge on the middle of its width.
                float nearEndLength = grid.dir == E_MapGridDir.Forward
                    ? Math.Abs(grid.GetPosX() - grid.width / 2) + Math.Abs(grid.GetPosZ())
                    : Math.Abs(grid.GetPosX()) + Math.Abs(grid.GetPosZ() - grid.width / 2);
                float farEndLength = nearEndLength + grid.length;
                if (scheduleLength >= nearEndLength && scheduleLength < farEndLength)
                {
                    RoadItem rateObject = ResourceMgr.LoadRoad("scheduleMesh");
                    rateObject.transform.SetParent(this.MapRoot.transform);
                    SetRateMeshPosition(grid, rateObject, scheduleLength, nearEndLength, farEndLength);
                    break;
                }
            }
        }
    }
}
