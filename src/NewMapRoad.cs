/*
 * Turns a level's table data into a list of MapGrid records, places road pieces for them under a
 * lazily created root, and tracks turn points, level length and rewards. CreateMap builds the
 * MapInfo through CreateMapInfo, which turns groups into grids and ends the list with a final
 * grid. ShowRoad then walks the grids in order, and ShowMapGrid advances the shared _posX/_posZ
 * cursor, records a turn point whenever the direction changes, and sets texture tiling. The last
 * grid becomes the finish, and SetEndGrid works out the road length from it. On a revive, grids of
 * groups before _startGroup are skipped and a corner grid is placed first. _levelTotalLength keeps
 * the full-level length so that fail rewards still measure against it.
 */
using Cars;
using Data;
using DG.Tweening;
using Game;
using ProtoTable;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class NewMapRoad
{
    /// <summary>
    /// 进度条分段间隔(静态变量，用于优化)
    /// </summary>
    private const float ScheduleMeshLength = 2f;

    #region Field Privates    
    private MapInfo _mapInfo = null;
    /// <summary>
    /// Turn points filled by ShowMapGrid in road order, one per direction change, and read by index
    /// through GetNextAutoPoint.
    /// </summary>
    private List<Vector3> _autoPoints = null;
    private Vector3 _startPos = new Vector3();
    /// <summary>
    /// Length of the currently built road from the start position to the finish, set in SetEndGrid.
    /// </summary>
    private float _curTotalLength = 0.0f;
    /// <summary>
    /// Longest total since the last fresh CreateMap; a revive rebuild that skips groups keeps the
    /// full-level value.
    /// </summary>
    private float _levelTotalLength = 0.0f;
    /// <summary>
    /// Part of the full level skipped by a revive rebuild: _levelTotalLength minus _curTotalLength.
    /// </summary>
    private float _defaultFinishLength = 0.0f;
    private int _lastGridIndex = 0;
    private GameObject m_MapRoot;
    private readonly float Grid_Texture_Width = 12f;
    public RoadItem finishItem;

    /// <summary>
    /// 从第几组开始跑图
    /// </summary>
    private int _startGroup = 0;
    //第一个砖块
    private MapGrid _firstGrid = null;

    /// <summary>
    /// Layout cursor advanced by ShowMapGrid and reset to zero by DoShowRoad.
    /// </summary>
    private float _posZ = 0;
    private float _posX = 0;
    /// <summary>
    /// Its Auto direction matches neither the Forward nor the Right checks in ShowMapGrid, so the
    /// first grid always takes the straight branch and records no turn point.
    /// </summary>
    private readonly MapGrid _originGrid;

    /// <summary>
    /// 单例变量
    /// </summary>
    private static NewMapRoad _inst;
    #endregion

    #region Methods Override    
    public NewMapRoad()
    {
        _originGrid = new OriginMapGrid(E_MapGridDir.Auto);
    }
    #endregion

    #region Properties    
    public MapInfo mapInfo
    {
        get
        {
            return _mapInfo;
        }
    }

    public float TotalLength
    {
        get
        {
            return this._curTotalLength;
        }
    }

    public float LevelTotalLength
    {
        get
        {
            return _levelTotalLength;
        }
    }

    public float DefaultFinishLength
    {
        get
        {
            return this._defaultFinishLength;
        }
    }
    #endregion

    #region Methods    
    /// <summary>
    /// Lazily creates the single shared instance on first use.
    /// </summary>
    public static NewMapRoad Inst()
    {
        if (_inst == null)
        {
            _inst = new NewMapRoad();
        }
        return _inst;
    }

    /// <summary>
    /// Created at the origin on first access; DestoryMapRoad clears it so the next access starts a
    /// fresh root.
    /// </summary>
    private GameObject MapRoot
    {
        get
        {
            if (m_MapRoot == null)
            {
                m_MapRoot = new GameObject();
                m_MapRoot.name = "MapRoot";
                m_MapRoot.transform.position = Vector3.zero;
            }
            return m_MapRoot;
        }
    }

    ///<summary>
    /// 创建地图 
    ///</summary>
    public void CreateMap(int dieGridIndex = 0)
    {
        // A positive index means a revive. GetGroupId reads the previous _mapInfo, so a map must
        // already be built, and the index is a position in its roadGrids list.
        if (dieGridIndex > 0)
        {
            SetStartGroup(GetGroupId(dieGridIndex));
        }
        else
        {
            // On a fresh start, clearing the level length lets SetEndGrid record this build's full
            // length as the reference.
            _levelTotalLength = 0;
            ResetStartGroup();
        }

        // Recomputed by SetEndGrid while ShowRoad runs.
        _defaultFinishLength = 0.0f;

        //创建地图信息
        this._mapInfo = CreateMapInfo(Global.gPlayerData.iMapLevel);

        //显示地图信息
        this.ShowRoad();

        // Sky, car speed and run position are updated only after the new road has been laid out.
        if (CameraMgr.g_Init != null)
        {
            CameraMgr.g_Init.ChangeSkyColor();
        }

        CarMgr.GetInstance().UpdateCarMoveSpeed();

        if (CameraMgr.g_Init)
            CameraMgr.g_Init.UpdateRunPos();
    }

    public float GetOneGridWidth()
    {
        // Uses the first grid in the list, which stays the level's first grid even when a revive
        // skips groups during display.
        return this._mapInfo.roadGrids[0].width;
    }

    public Vector4 skyColor()
    {
        return this._mapInfo.skyColor;
    }

    public void ShowRoad()
    {
        this.DoShowRoad();
        ShowSchedules();
    }

    /// <summary>
    /// 设置刷位置
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="rateObject"></param>
    /// <param name="scheduleLength"></param>
    /// <param name="nearEndLength"></param>
    /// <param name="farEndLength"></param>
    private void SetRateMeshPosition(MapGrid grid, RoadItem rateObject, float scheduleLength, float nearEndLength, float farEndLength)
    {
        //超出最远路了，用最远路的长度值
        float x = 0;
        float z = 0;
        float scaleLength = 0;

        // Keeps the marker at least ScheduleMeshLength inside both ends. For example, with near
        // 10, far 30 and schedule 29, schedule becomes 28 and scaleLength is 28 − 10 + 1 = 19.
        if (farEndLength - scheduleLength < ScheduleMeshLength)
        {
            scheduleLength = farEndLength - ScheduleMeshLength;
        }
        else if (scheduleLength - nearEndLength < ScheduleMeshLength)
        {
            scheduleLength = nearEndLength + ScheduleMeshLength;
        }

        //说明是没有左右边，地图倾斜的即不是左转弯的弯道，也不是右转弯的弯道，则计算需要与倾斜或倾放后地的图相隔的长度
        scaleLength = scheduleLength - nearEndLength + 1f;
        // On a Forward grid the marker sits at the grid's X minus half its width and scaleLength
        // back along Z; other grids swap the axes and add a 90-degree turn about Z.
        if (grid.dir == E_MapGridDir.Forward)
        {
            x = grid.GetPosX() - grid.width / 2;
            z = grid.GetPosZ() - scaleLength;
            rateObject.transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        else
        {
            x = grid.GetPosX() - scaleLength;
            z = grid.GetPosZ() - grid.width / 2;
            rateObject.transform.localEulerAngles = new Vector3(-90, 0, 90);
        }

        rateObject.transform.position = new Vector3(x, 0, z);
    }

    /// <summary>
    /// 获取下一个点坐标
    /// </summary> 
    public Vector3 GetNextAutoPoint(int index)
    {
        // An index past the end returns Vector3.zero rather than failing once all turn points are
        // used.
        if (index >= _autoPoints.Count)
        {
            return Vector3.zero;
        }
        return _autoPoints[index];
    }

    public Vector3 GetOriginVector()
    {
        return this._startPos;
    }

    /// <summary>
    /// 获取起点长度
    /// </summary>
    /// <returns></returns>
    public float GetStartLength()
    {
        // Uses the same |x| + |z| measure as getRunLength, so SetEndGrid can subtract it to
        // measure from the start rather than the origin.
        return Math.Abs(_startPos.x) + Math.Abs(_startPos.z);
    }

    /// <summary>
    /// 判断砖块是否为左转
    /// </summary>
    /// <returns></returns>
    public bool IsLeft()
    {
        // A revive corner grid is always Forward, so this is true after any revive that skipped
        // groups.
        return this._firstGrid.dir == E_MapGridDir.Forward;
    }

    /// <summary>
    /// 获取当前奔跑长度
    /// </summary>
    /// <param name="curPos"></param>
    /// <returns></returns>
    public float getRunLength(Vector3 curPos)
    {
        // For example, (−3, 0, −40) gives 43.
        return Math.Abs(curPos.x) + Math.Abs(curPos.z);
    }

    public decimal GetCurMapSucceedReward()
    {
        int mapLevel = Global.gPlayerData.iMapLevel;
        RoadDesc descData = Game.TableMgr.GetInstance().GetRoadDesc(mapLevel);
        decimal earnUpData = PowerUpMgr.getEarnings(UIGameMain.Instance.m_MergeCarMgr._curArrItem);
        // For example, earnings of 10 and a table reward of 2 give 60.
        return earnUpData * 3 * descData.reward;
    }

    public decimal GetCurMapFailReward()
    {
        decimal successReward = GetCurMapSucceedReward();
        float carRunLenght = CarMgr.GetInstance().GetCarRunLength();
        // Adding the skipped length credits groups passed before a revive. For example, a full
        // level of 200, a rebuilt road of 150 and a run of 50 give (50 + 50) / 200 × 0.8 = 0.4.
        float curRunLenPer = ((carRunLenght + _defaultFinishLength) / _levelTotalLength) * 0.8f;
        return successReward * (decimal)curRunLenPer;
    }

    public void PlayFinishEffect()
    {
        PageMgr.ShowPage<UIPlayEffect>();
    }

    private int GetGroupId(int gridIndex)
    {
        // gridIndex is a position in the current roadGrids list; groupId is the group's position
        // in the level's block list, assigned in CreateGroupGrid.
        return _mapInfo.roadGrids[gridIndex].groupId;
    }

    public void ResetStartGroup()
    {
        _startGroup = 0;
    }

    public void SetStartGroup(int groupId)
    {
        // Restarts one group before the one where the player died and never moves back. For
        // example, dying in group 4 sets 3, and a later death in group 2 keeps 3.
        _startGroup = Math.Max(_startGroup, groupId - 1);
    }
    #endregion

    #region Methods Privates    
    //卸载地图
    private void DestoryMapRoad()
    {
        // Unity destroys the object at the end of the frame; clearing the field right away makes
        // the next MapRoot access create a fresh root.
        if (m_MapRoot != null)
        {
            GameObject.Destroy(m_MapRoot);
            m_MapRoot = null;
        }
    }

    ///<summary> 
    ///显示地图信息 
    ///</summary> 
    private void DoShowRoad()
    {
        // Resets the layout state so each rebuild starts from the origin grid with no turn points.
        this._autoPoints = new List<Vector3>();
        this._firstGrid = null;
        this._posZ = 0;
        this._posX = 0;
        MapGrid lastGrid = this._originGrid;
        float gridGap = GameDefine.Edit_Grid_Gap;
        bool needCorner = false;

        DestoryMapRoad();
        for (int i = 0, max = this._mapInfo.roadGrids.Count; i < max; i++)
        {
            MapGrid curGrid = this._mapInfo.roadGrids[i];
            // Groups before _startGroup are skipped on a revive; grids are in group order, so the
            // skipped ones all come first.
            if (curGrid.groupId < _startGroup)
            {
                needCorner = true;
                continue;
            }

            // Before the first kept grid, a Forward corner grid sharing its index and group is
            // placed. Grids going the other way get at least the minimum right width and the
            // right-side length.
            if (needCorner)
            {
                needCorner = false;
                MapGrid cornerGrid;
                if (curGrid.dir == E_MapGridDir.Forward)
                    cornerGrid = CreateResurgenceGrid(curGrid, curGrid.width, GameDefine.Resurgence_Left_Length);
                else
                    cornerGrid = CreateResurgenceGrid(curGrid, Math.Max(GameDefine.Resurgence_Right_Width_Min, curGrid.width), GameDefine.Resurgence_Right_Length);

                lastGrid = ShowMapGrid(cornerGrid, lastGrid, gridGap);
            }
            // Only the final entry, the grid added last by CreateMapInfo, takes the finish branch.
            lastGrid = ShowMapGrid(curGrid, lastGrid, gridGap, i == max - 1);
        }
    }

    private MapGrid ShowMapGrid(MapGrid grid, MapGrid lastGrid, float gridGap, bool isEnd = false)
    {
        RoadItem road = null;

        // The finish piece does not move the cursor or record a turn point; SetEndGrid places it
        // from copies of the cursor.
        if (isEnd)
        {
            road = ResourceMgr.LoadRoad(this._mapInfo.finalTexture);
            road.transform.SetParent(this.MapRoot.transform);
            road.gameObject.AddMissingComponent<RoadFinish>();
            road.gameObject.layer = LayerMask.NameToLayer("Road");
            SetEndGrid(road, grid, lastGrid, this._posX, this._posZ, gridGap);
            finishItem = road;
        }
        else
        {
            // Grids named "undefined" get no road object but still advance the layout.
            if (grid.name != "undefined")
            {
                road = ResourceMgr.LoadRoad(grid.name);
                road.name = grid.index.ToString();
                road.gameObject.layer = LayerMask.NameToLayer("Road");
                road.transform.SetParent(this.MapRoot.transform);
            }

            if (grid.dir == E_MapGridDir.Forward)
            {
                // Turning out of a Right grid, Z steps past the previous width plus the gap and X
                // pulls back by the previous length minus the new width. For example, length 20,
                // widths 6 and gap 1 give X −14 and Z −7.
                if (lastGrid.dir == E_MapGridDir.Right)
                {
                    //如果前一个砖块是纯右边砖块
                    _posX -= lastGrid.length - grid.width;
                    _posZ -= lastGrid.width + gridGap;

                    // Records the previous grid's road position as a turn point; the root sits at
                    // the origin, so its local position matches world space.
                    PushAutoTurnPoints(lastGrid.roadTrans.localPosition);
                    CreateRoadComponent(lastGrid.roadTrans);
                }
                else
                {
                    // Straight continuation: for example, a previous length of 12 and a gap of 1
                    // move Z by 13.
                    _posZ -= lastGrid.length + gridGap;

                    // Right-aligned grids shift X by the width difference so their right edges
                    // line up; for example, widths 8 then 6 move X by 2. This is skipped for the
                    // very first grid.
                    if (_firstGrid != null && grid.aligne == E_MapGridAligne.Right)
                    {

                        float offsetX = lastGrid.width - grid.width;

                        _posX -= offsetX;
                    }
                }
            }
            else if (lastGrid.dir == E_MapGridDir.Forward)
            {//如果上一个砖块是纯正的直，下面就为 向右的砖块信息了;
                // Turn out of a Forward grid, mirroring the branch above with X and Z swapped.
                _posX -= lastGrid.width + gridGap;
                _posZ -= lastGrid.length - grid.width;

                PushAutoTurnPoints(lastGrid.roadTrans.localPosition);
                CreateRoadComponent(lastGrid.roadTrans);
            }
            else
            {
                // Straight continuation along X, with the same alignment rule applied to
                // Left-aligned grids.
                _posX -= lastGrid.length + gridGap;

                if (_firstGrid != null && grid.aligne == E_MapGridAligne.Left)
                {

                    float offsetZ = lastGrid.width - grid.width;

                    _posZ -= offsetZ;
                }
            }

            // Height comes from the previous grid's lift height.
            grid.SetPositon(_posX, _posZ, lastGrid.liftHeight);

            if (road != null)
            {
                road.transform.position = grid.position();
                // UV offsets come from the distance laid so far, so the texture continues across
                // grid joins.
                this.SetGridMat(road, grid, lastGrid, -this._posZ, this._posX);
            }
            lastGrid = grid;
        }

        if (road != null)
        {
            grid.roadTrans = road.transform;
        }

        // The first placed grid, which may be a corner grid, defines the start point half its
        // width toward negative X, at GameDefine.OriginLength along Z.
        if (this._firstGrid == null)
        {
            _firstGrid = grid;
            this._startPos = new Vector3(-_firstGrid.width / 2f, 0, GameDefine.OriginLength);
        }

        return grid;
    }

    

    /// <summary>
    /// 创建修饰组件
    /// </summary>
    /// <param name="roadTrans"></param>
    private void CreateRoadComponent(Transform roadTrans)
    {
    }

    ///<summary>
    /// 设置地图笑 
    ///</summary>
    private void SetGridMat(RoadItem road, MapGrid grid, MapGrid lastGrid, float curUvZ, float curUvX)
    { 
        MeshRenderer[] meshRenderers = road.GetComponentsInChildren<MeshRenderer>();
        Texture texture = ResourceMgr.LoadRoadTexture(_mapInfo.roadTexture);

        // Object scale and texture scale both use scaleZ and scaleX, so texture repeats grow with
        // the grid's size.
        road.transform.localScale = new Vector3(grid.scaleZ, 1, grid.scaleX); 
        foreach (MeshRenderer item in meshRenderers)
        {
            if (item != null)
            { 
                item.material.SetTexture("_MainTex", texture);
                
                //设置UV
                float uvZ = curUvZ % Grid_Texture_Width / Grid_Texture_Width;
                // A 12-unit texture period: −_posZ of 30 gives 30 % 12 / 12 = 0.5, and _posX of
                // −18 gives −0.5 before scaleX is subtracted.
                float uvX = curUvX % Grid_Texture_Width / Grid_Texture_Width - grid.scaleX;
                item.material.mainTextureOffset = new Vector2(uvZ, uvX);

                //材质是否重复绘制
                item.material.mainTextureScale = new Vector2(grid.scaleZ , grid.scaleX);
            }
        }
        texture = null;
    }

    private void PushAutoTurnPoints(Vector3 autoPoint)
    {
        this._autoPoints.Add(autoPoint);
    }

    /// <summary>
    /// 设置结束网格
    /// </summary>
    /// <param name="road"></param>
    /// <param name="grid"></param>
    /// <param name="lastGrid"></param>
    /// <param name="posX"></param>
    /// <param name="posZ"></param>
    /// <param name="gridGap"></param>
    private void SetEndGrid(RoadItem road, MapGrid grid, MapGrid lastGrid, float posX, float posZ, float gridGap)
    {
        MeshRenderer[] meshRenderers = road.GetComponentsInChildren<MeshRenderer>();
        Texture texture = ResourceMgr.LoadRoadTexture(_mapInfo.finalTexture);
		// For example, cursor (−20, −100), previous length 12, width 6 and a start length of 13
		// give 20 + 100 + 12 + 3 − 13 = 122.
		_curTotalLength = Math.Abs(posX) + Math.Abs(posZ) + lastGrid.length + lastGrid.width / 2 - GetStartLength();
        // On a fresh build _levelTotalLength was cleared, so it takes this value. A shorter revive
        // build leaves it unchanged, and _defaultFinishLength becomes the skipped length.
        _levelTotalLength = Math.Max(_curTotalLength, _levelTotalLength);
        _defaultFinishLength = _levelTotalLength - _curTotalLength;
        

        foreach (MeshRenderer item in meshRenderers)
        {
            if (item != null)
            {
                item.material.SetTexture("_MainTex", texture);
                road.transform.localScale = new Vector3(grid.scaleX, grid.scaleZ, 1);
                item.material.mainTextureScale = new Vector2(grid.scaleX, grid.scaleZ);
            }
        }

        //修正Offset 和前一个砖块相连
        float lastZOffset = lastGrid.length + gridGap;
        // Centres the finish across the previous grid: a previous width of 8 and a finish length
        // of 6 shift it by 1. The other axis steps past the previous length plus the gap.
        float lastXOffset = (lastGrid.width - grid.length) / 2f;
        posZ -= (lastGrid.dir == E_MapGridDir.Forward) ? lastZOffset : lastXOffset;
        posX -= (lastGrid.dir == E_MapGridDir.Forward) ? lastXOffset : lastZOffset;

        // Works on copies of the cursor, so the layout fields stay unchanged.
        road.transform.position = new Vector3(posX, lastGrid.liftHeight, posZ);
        texture = null;
    }

    ///<summary>
    /// 更具配置文件 创建地图信息
    ///</summary> 
    private static MapInfo CreateMapInfo(int mapLevel)
    {
        List<MapGrid> roadGrids = new List<MapGrid>();
        int gridTotal = 0;

        RoadDesc roadDesc = Game.TableMgr.GetInstance().GetRoadDesc(mapLevel);

        // Switching the weather is a side effect of building the info.
        WeatherMgr.GetInstance().ChangeWeather(roadDesc.weatherID);
        MapGrid lastGrid = null;
        for (int i = 0; i < roadDesc.blocks.Count; i++)
        {
            MapGrid grid = null;
            // i, the group's position in the level list, becomes each grid's groupId, and
            // gridTotal numbers grids across groups starting from 0.
            CreateGroupGrid(roadGrids, ref lastGrid, ref grid, ref gridTotal, i, roadDesc.blocks[i]);
        }

        // A final grid built from the last real grid closes the list, and ShowRoad treats that
        // last entry as the finish.
        roadGrids.Add(new FinalMapGrid(lastGrid, GameDefine.FinalGridMinWidth, GameDefine.FinalGridMinWidth));
        return new MapInfo(roadDesc.sceneColor, "zhongdian", roadGrids);
    }

    ///<summary>
    /// 更具配置文件 创建地图信息
    ///</summary> 
    public static MapInfo CreateEditorGroupGrid(int groupId, int sceneTypeId)
    {
        List<MapGrid> roadGrids = new List<MapGrid>();
        // Editor preview of a single group, with group position 1 and grid numbering from 1.
        int gridTotal = 1;

        MapGrid lastGrid = null;
        MapGrid grid = null;
        int i = 1;
        CreateGroupGrid(roadGrids, ref lastGrid, ref grid, ref gridTotal, i, groupId);
        return new MapInfo(sceneTypeId, "zhongdian", roadGrids);
    }

    ///<summary>
    /// 创建网格组
    ///</summary> 
    private static void CreateGroupGrid(List<MapGrid> mapGrids, ref MapGrid lastGrid, ref MapGrid grid, ref int gridTotal, int i, int groupId)
    {
        GridGroupDesc groupDesc = Game.TableMgr.GetInstance().GetGridGroupDesc(groupId);
        for (int j = 0; j < groupDesc.blocks.Count; j++)
        {
            GridDesc blockDesc = Game.TableMgr.GetInstance().GetGridDesc(groupDesc.blocks[j]);
            grid = CreateMapGrid(gridTotal, i, j, groupDesc.blocks[j], blockDesc);
            mapGrids.Add(grid);
            if (grid != null)
            {
                lastGrid = grid;
            }
            gridTotal++;
        }
    }

    private static MapGrid CreateMapGrid(int index, int groupId, int innerIndex, int gridIndex, GridDesc gridinfo)
    {
        return new MapGrid(index, groupId, innerIndex, gridIndex, gridinfo.resId, (E_MapGridDir)gridinfo.dir, gridinfo.width, gridinfo.length, gridinfo.height,
        (E_MapGridAligne)gridinfo.align, gridinfo.liftHeight);

    }

    /// <summary>
    /// 布置起点拐角 
    /// </summary>
    /// <param name="firstGrid"></param>
    /// <returns></returns>
    private MapGrid CreateResurgenceGrid(MapGrid firstGrid, float width, float length)
    {
        return new MapGrid(firstGrid.index, firstGrid.groupId, firstGrid.innerIndex, firstGrid.gridIndex, GameDefine.Left_Normal_Grid_ResId, E_MapGridDir.Forward, width, length, firstGrid.height,
        firstGrid.aligne, firstGrid.liftHeight);
    }

    /// <summary>
    /// 创建转向点
    /// </summary> 
    private void CreateAICorner(Transform road)
    {
        if (road == null)
        {
            return;
        }

        GameObject cornerObj = ResourceMgr.LoadWayPoint("AICorner");
        cornerObj.transform.SetParent(road.transform.transform);
        cornerObj.transform.localPosition = Vector3.zero;
        cornerObj.transform.localScale = Vector3.one;
        cornerObj.transform.localEulerAngles = Vector3.zero;
    }
    #endregion
    #region Methods  //-------------------------------寻路部分
    public void FindPosAndFwd(Transform PosObj, out Vector3 vpos, out Vector3 vDir)
    {
        Vector3 srcpos;
        vDir = srcpos = Vector3.zero;
        vpos = srcpos;

        // Outputs stay zero when PosObj matches no grid or matches the last one.
        List<MapGrid> roadGrids = _mapInfo.roadGrids;
        for (int i = 0; i < roadGrids.Count; i++)
        {
            if (roadGrids[i].roadTrans == PosObj)
            {
                if (i == roadGrids.Count - 1)
                    return;


                srcpos = roadGrids[i].roadTrans.position;
                // An undefined grid has no road object; its placed position stands in for it.
                Vector3 nextPos = roadGrids[i + 1].roadTrans != null ? roadGrids[i + 1].roadTrans.position : roadGrids[i + 1].position();
                float fdisx = Mathf.Abs(srcpos.x - nextPos.x);
                float fdisz = Mathf.Abs(roadGrids[i].roadTrans.position.z - nextPos.z);
                // The larger separation to the next grid picks the axis: along X the direction is
                // left, otherwise it is back.
                if (fdisx > fdisz)//说明是左右方向的环境达
                {
                    vDir = Vector3.left;
                    // Cross(left, up) is back, so the point moves half the width toward −Z. In the
                    // other branch Cross(back, up) is right and is subtracted, moving −X. For
                    // example, width 6 shifts by 3.
                    vpos = roadGrids[i].roadTrans.position + Vector3.Cross(vDir, Vector3.up) * roadGrids[i].width * 0.5f;
                }
                else
                {
                    vDir = Vector3.back;
                    vpos = roadGrids[i].roadTrans.position - Vector3.Cross(vDir, Vector3.up) * roadGrids[i].width * 0.5f;
                }
                // Then moves two units ahead along the travel direction.
                vpos = vpos + vDir * 2f;
                return;
            }
        }
    }

    /// <summary>
    /// 获取当前地图碎钻奖励
    /// </summary>
    /// <returns></returns>
    public int GetCurMaplRewardDiamonds()
    {
        RoadDesc desc = Game.TableMgr.GetInstance().GetRoadDesc(Global.gPlayerData.iMapLevel);
        return desc.diamonds;
    }
    #endregion
}
