/*
 * Keeps one shared manager that owns the player's CarControl and a list of CarAIControl instances,
 * all parented under a single "CarRoot" GameObject that also carries the CameraMgr. CreateCar
 * builds the player car from the table row of the current car id, places it at the road origin and
 * points the camera at it. CreateAICar does the same for AI cars at a given position. Input and
 * play calls go to the current car only when one exists. ResetPosCar puts the player car back at
 * the origin and sets every tracked AI car to Die before emptying the list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CarMgr
{
    public CarMgr()
    {

    }
    private GameObject m_CarRoot;
    /// <summary>
    /// Built on first access; Unity's == treats a destroyed object as null, so a destroyed root is
    /// created again.
    /// </summary>
    private GameObject CarRoot
    {
        get
        {
            if (m_CarRoot == null)
            {
                m_CarRoot = new GameObject();
                m_CarRoot.name = "CarRoot";
            }
            return m_CarRoot;
        }
    }
    private static CarMgr g_Instance = null;
    /// <summary>
    /// Creates the shared instance on the first call and returns that same instance afterwards.
    /// </summary>
    public static CarMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new CarMgr();
        }
        return g_Instance;
    }
    private CarControl m_CurCar;
    public CarControl PlayerCar
    {
        get { return m_CurCar; }
    }

    public void OnDown()
    {
        if (m_CurCar != null)
            m_CurCar.OnDown();
    }
    public void OnUp()
    {
        if (m_CurCar != null)
            m_CurCar.OnUp();
    }
    public void StartPlay()
    {
        if (m_CurCar != null)
            m_CurCar.StartPlay();
    }
    public float GetCarRunLength()
    {
        // Distance is counted from the road's start length: curRunLength 130 with a start length
        // of 30 gives 100. With no car the result is 0.
        if (m_CurCar != null)
            return m_CurCar.curRunLength - NewMapRoad.Inst().GetStartLength();

        return 0;
    }
    
    /// <summary>
    /// 创建飞机
    /// </summary>
    public void CreateCar()
    {
        // The old player car is destroyed first, so only one CarControl is ever tracked as
        // m_CurCar.
        if (m_CurCar != null)
        {
            GameObject.Destroy(m_CurCar.gameObject);
            m_CurCar = null;
        }

        int carId = Global.gPlayerData.iCurUsedCarId;
        CarDesc reslutCarDesc = Game.TableMgr.GetInstance().GetCarDesc(carId);
        GameObject go = ResourceMgr.LoadCar(reslutCarDesc.model);

        // Parenting happens here, so the mapScale set next is relative to CarRoot.
        ResetCarTransform(go);

        go.transform.localScale = new Vector3(reslutCarDesc.mapScale, reslutCarDesc.mapScale, reslutCarDesc.mapScale);
        m_CurCar = go.AddMissingComponent<CarControl>();
        m_CurCar.Init(reslutCarDesc);
        // The camera manager is taken from CarRoot, given the run position, then retargeted at the
        // new player car.
        var m_cameraMgr = CarRoot.AddMissingComponent<CameraMgr>();
        m_cameraMgr.UpdateRunPos();
        m_cameraMgr.SetTarget(m_CurCar);
        
        
    }
    private void ResetCarTransform(GameObject carObj)
    {
        carObj.transform.SetParent(CarRoot.transform);
        carObj.transform.position = NewMapRoad.Inst().GetOriginVector();
        
        // The facing follows the road direction: a yaw of 180° when IsLeft is true, otherwise
        // 270°.
        if(NewMapRoad.Inst().IsLeft())
            carObj.transform.localEulerAngles = new Vector3(0, 180, 0);
        else
            carObj.transform.localEulerAngles = new Vector3(0, 270, 0);
    }
    /// <summary>
    /// Same placement as the GameObject overload, used to return an existing car to the origin
    /// without recreating it.
    /// </summary>
    private void ResetCarTransform(CarControl car)
    {
        car.transform.SetParent(CarRoot.transform);
        car.transform.position = NewMapRoad.Inst().GetOriginVector();

        if (NewMapRoad.Inst().IsLeft())
            car.transform.localEulerAngles = new Vector3(0, 180, 0);
        else
            car.transform.localEulerAngles = new Vector3(0, 270, 0);
    }

    /// <summary>
    /// Filled by CreateAICar and emptied by ResetPosCar.
    /// </summary>
    List<CarAIControl> CarAIList = new List<CarAIControl>();
    /// <summary>
    /// Read from the table on the first CreateAICar call and reused afterwards.
    /// </summary>
    private List<CarDesc> CarDescList;
    /// <summary>
    /// 创建AI飞机
    /// </summary>
    public void CreateAICar(Vector3 vPos, bool isDown, bool setCamera, int Id = -1, bool isTest = false,float moveSpeed = 0,float driftSpeed = 0,float speedAfterDriftPercent = -1)
    {
        if (CarDescList == null)
        {
            CarDescList = Game.TableMgr.GetInstance().GetCarDescList();
        }
        int carId = Id;
        // A negative Id picks a random index with the upper bound excluded, so 5 table rows give
        // ids 0 to 4.
        if(carId < 0)
        {
            carId = UnityEngine.Random.Range(0, CarDescList.Count);
        }

        CarDesc reslutCarDesc = Game.TableMgr.GetInstance().GetCarDesc(carId);
        GameObject go = ResourceMgr.LoadCar(reslutCarDesc.model);
        go.transform.SetParent(CarRoot.transform);
        go.transform.position = vPos;

        CarAIControl mCar = go.AddMissingComponent<CarAIControl>();
        CarAIList.Add(mCar);
        mCar.Init(reslutCarDesc);
        var m_cameraMgr = CarRoot.AddMissingComponent<CameraMgr>();
        if(setCamera)
        {
            m_cameraMgr.SetTarget(mCar);
        }

        // Only the yaw changes: 270° when isDown is true, else 180°.
        Vector3 v = mCar.transform.localEulerAngles;
        v.y = isDown ? 270 : 180;
        mCar.transform.localEulerAngles = v;

        // Zero or negative speeds and a negative percent leave the values that Init set.
        if (moveSpeed > 0)
            mCar.MoveSpeed = moveSpeed;
        if(driftSpeed > 0)
            mCar.DriftSpeed = driftSpeed;
        if(speedAfterDriftPercent >= 0)
            mCar.SpeedAfterDriftPercent = speedAfterDriftPercent;
        // In test mode the AI car becomes m_CurCar and waits for StartPlay. Because it is also in
        // CarAIList, ResetPosCar both resets it and sets it to Die.
        if(isTest)
        {
            m_CurCar = mCar;
        }
        else
        {
            mCar.StartPlay();
        }
    }
    /// <summary>
    /// 清除场景开始
    /// </summary>
    public void ResetPosCar()
    {
        // The player car is cleared and reused, not recreated.
        if (m_CurCar != null)
        {
            m_CurCar.Clear();
            ResetCarTransform(m_CurCar);
            m_CurCar.gameObject.SetActive(true);
            
        }

        foreach(var car in CarAIList)
        {
            // This skips AI cars whose objects were already destroyed.
            if(car != null)
            {
                car.SetState(CarState.Die);
            }
        }
        CarAIList.Clear();
    }
    /// <summary>
    /// 初始化飞机速度（安静开始，选中关卡后调用）
    /// </summary>
    public void UpdateCarMoveSpeed()
    {
        if (m_CurCar != null)
        {
            m_CurCar.InitMoveSpeed();
        }
    }
    public void DoRevive()
    {
        if (m_CurCar != null)
        {
            PageMgr.ClosePage<UIEndFight>();
            m_CurCar.DoRevive();
        }
    }
    public void ResetPosCar(Vector3 vpos, Vector3 vDir)
    {
        // A zero direction is ignored because it gives no facing to assign to forward.
        if (vDir == Vector3.zero)
            return;
        if (m_CurCar != null)
        {
            m_CurCar.transform.position = vpos;
            m_CurCar.transform.forward = vDir;
        }
    }
    public void TestCreateAI()
    {
    }

    /// <summary>
    /// Gives a whole percent capped at 100. For example, a run of 150 with a DefaultFinishLength of
    /// 50 and a total of 400 gives floor(200/400*100) = 50.
    /// </summary>
    public double getcurProgress()
    { //计算当前关卡进度，向下取整
        float carRunLength = m_CurCar.curRunLength - NewMapRoad.Inst().GetStartLength();
        float curLength = carRunLength + NewMapRoad.Inst().DefaultFinishLength;
        float totalLength = NewMapRoad.Inst().LevelTotalLength;

        return System.Math.Min(100, System.Math.Floor((curLength / totalLength) * 100));
    }

    /// <summary>
    /// Only stored through setFinishState and read through FinishState.
    /// </summary>
    private bool _isFinish;

    public void setFinishState(bool state)
    {
        _isFinish = state;
    }

    public bool FinishState
    {
        get
        {
            return _isFinish;
        }
    }
}
