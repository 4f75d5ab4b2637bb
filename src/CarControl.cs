/*
 * Drives a car through a per-frame state machine. Update calls Simulate, which runs the handler
 * for the current CarState, then moves the car along m_CurMoveDir, steps its yaw, clamps pitch and
 * roll and tests for a fall. Input (OnDown/OnUp) and road collisions pick states through SetState,
 * which runs the matching Enter method. Drifts bend m_CurMoveDir in an arc between the two travel
 * directions Vector3.back and Vector3.left, while a DOTween tween turns the visible body. Speed
 * lives in m_fCurMoveSpeed, whose setter pushes every change to the CarWheel components. Init must
 * run before StartPlay, and GameInit.g_Init.IsPlay gates state changes and collision handling.
 */
using DG.Tweening;
using Game;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarControl : MonoBehaviour
{
    #region 数据
    /// <summary>
    /// Seconds AddMoveSpeed takes to accelerate from 0 to MoveSpeed; the default gives a rate of
    /// 1.5 × MoveSpeed per second.
    /// </summary>
    public float SpeedAddTime = 0.6666667f;
    public float DriftSpeed = 18f;
    public float SpeedAfterDriftPercent = 0.2f;
    /// <summary>
    /// Top speed for the current map level, read from the road table in initMoveSpeed; acceleration
    /// and deceleration steps are both sized from it.
    /// </summary>
    public float MoveSpeed;

    //入弯参数
    public float DriftControl; //滑移控制系数
    public float DriftTime = 1.5f;  //入弯所用时间
    /// <summary>
    /// Copied into m_fCurRotationSpeed by Clear and used by DoTurnFwd as degrees per second.
    /// </summary>
    public float DriftRotationSpeed = 675f;

    //起跳
    public float FlySubSpeedTime = 1.5f;
    /// <summary>
    /// Fraction of MoveSpeed that SubMoveSpeed slows to when no forced scale is passed;
    /// FlySubSpeedTime is the seconds that decline from MoveSpeed takes.
    /// </summary>
    public float FlySubSpeedScale = 1f;

    //转向动作：
    public float TurnFwdDuration;
    /// <summary>
    /// Passed to DOTween SetEase as the overshoot argument of the yaw tween.
    /// </summary>
    public float TurnFwdAngleRate;
    /// <summary>
    /// Roll in degrees that the tilt property adds while drifting; zero or less disables the extra
    /// roll.
    /// </summary>
    public float TurnTiltAngle;

    /// <summary>
    /// Usually assigned through SetState, but Clear, DoRevive, SimulateDriftState and TestEndDrift
    /// write m_eState directly, and then no Enter method runs.
    /// </summary>
    protected CarState m_eState = CarState.Invalid;
    protected CarState m_eLastState = CarState.Invalid;
    #endregion

    #region 其它数据
    protected CarDesc m_Desc;

    protected Rigidbody m_RigidBody;
    protected Vector3 m_CurMoveDir = Vector3.forward;
    protected Transform m_Trans;
    /// <summary>
    /// Transform of the last road collider touched; DoRevive uses it to find where to respawn.
    /// </summary>
    protected Transform m_CurRoadTrans;
    /// <summary>
    /// Records whether the button is held, so a landing picks DriftLeft (held) or DriftRight
    /// (released).
    /// </summary>
    protected bool m_IsMouseDown = false;

    /// <summary>
    /// The single active yaw tween; StartTurnFwd kills the previous one before creating another.
    /// </summary>
    protected Tweener m_turnFwd = null;

    #endregion

    #region get/set
    private float _m_fCurMoveSpeed = 0;
    /// <summary>
    /// Every assignment, including += and -=, runs the setter and pushes the new speed to all
    /// wheels.
    /// </summary>
    float m_fCurMoveSpeed//当前速度
    {
        get { return this._m_fCurMoveSpeed; }
        set { _m_fCurMoveSpeed = value; WhellUpdate(); }
    }

    private float m_fCurRotationSpeed = 0;
    /// <summary>
    /// Target Euler angles and the flag that lets DoTurnFwd step toward them.
    /// </summary>
    private Vector3 m_vTargetAngle = Vector3.zero;
    private bool m_bRotationing = false;
    /// <summary>
    /// Manhattan distance from the world origin on the XZ plane; a car at (-30, y, -40) gives 70.
    /// </summary>
    public float curRunLength => Math.Abs(m_Trans.position.x) + Math.Abs(m_Trans.position.z);
    public Vector3 position => m_Trans.position;
    /// <summary>
    /// Number of road colliders currently touched. Enter adds one and exit removes one, and zero or
    /// below means the car is airborne.
    /// </summary>
    private int RoadCount;
    /// <summary>
    /// Integer parsed from the name of the last road object left, passed to the resurgence page.
    /// </summary>
    private int m_DieGridIndex = 0;
    #endregion

    #region 外部API
    /// <summary>
    /// Re-reads MoveSpeed for the current map level without running the rest of Init.
    /// </summary>
    public void InitMoveSpeed()
    {
        initMoveSpeed();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="desc"></param>
    public void Init(CarDesc desc)
    {
        // InitParams and InitRigidBody read m_Desc, so it is stored before them.
        m_Desc = desc;

        InitParams();

        InitRigidBody();

        InitTrialEffect();

        InitCarWheel();

        CreateDriftEffect();
    }

    public void Clear()
    {
        m_fCurMoveSpeed = 0;
        m_fCurRotationSpeed = DriftRotationSpeed;
        // Gives the fall check its full one-second countdown again.
        m_fCheckDieDeltaTime = 1f;
        // RoadCount starts at 1 because the car begins resting on a road piece. The first exit
        // then makes it fly, and the first contact is not treated as a landing.
        RoadCount = 1;
        m_eLastState = m_eState = CarState.Invalid;
        m_GuideSubIndex = 0;
        m_DieGridIndex = 0;
        m_IsMouseDown = false;
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartPlay()
    {
        // Clear sets the state to Invalid, so the SetState(Move) below is a real transition and
        // runs EnterMoveState.
        Clear();
        EnableDriftEffects(false);
        EnableTrailRenderer(true);
        SoundMgr.GetInstance().Play2DSound(AudioType.Car01, true, 1);      
        m_GuideSubIndex = 0;
        m_CurMoveDir = m_Trans.forward;
        m_bRotationing = false;   
        // SetState returns early when GameInit.g_Init.IsPlay is false, leaving the car Invalid and
        // stationary.
        SetState(CarState.Move);

        if (m_trailRendererList != null)
        {
            for (int i = 0; i < m_trailRendererList.Count; i++)
            {
                m_trailRendererList[i].gameObject.SetActive(true);
            }
        }

        WheelStartTurn();

        // Undoes the Sleep done in EnterInvalidState.
        m_RigidBody.WakeUp();
        CarMgr.GetInstance().setFinishState(false);
    }

    public virtual bool isAI
    {
        get { return false; }
    }

    /// <summary>
    /// 可以移动（包括起跳）
    /// </summary>
    public bool isCanMove
    {
        get
        {
            // Finish is included so the car keeps rolling toward the contact point while it slows;
            // Die and Invalid stop translation.
            switch (m_eState)
            {
                case CarState.Move:
                case CarState.DriftLeft:
                case CarState.DriftRight:
                case CarState.Fly:
                case CarState.Finish:
                    return true;

            }
            return false;
        }
    }

    public bool isDie
    {
        get { return m_eState == CarState.Die; }
    }

    public bool isFly
    {
        get { return m_eState == CarState.Fly; }
    }

    public bool isDrifting
    {
        get
        {
            switch (m_eState)
            {
                case CarState.DriftLeft:
                case CarState.DriftRight:
                    return true;
            }
            return false;
        }
    }

    public bool isDown
    {
        get
        {
            // Only the horizontal part is compared. For a unit direction, anything within about 26
            // degrees of Vector3.left counts as down.
            var dir = m_CurMoveDir;
            dir.y = 0;
            return Vector3.Dot(dir, Vector3.left) >= 0.9f;
        }
    }
    #endregion

    #region ListenBtnClick
    /// <summary>
    /// While airborne, only the body's yaw is turned toward Vector3.left. The path direction is
    /// unchanged, and the held state recorded below decides the drift on landing.
    /// </summary>
    public void OnDown()
    {
        if (isFinish || isDie)
        {
            return;
        }
        if (isFly)
        {
            StartTurnFwd(Vector3.back, Vector3.left);
        }
        else
        {
            SetState(CarState.DriftLeft);
        }
        m_IsMouseDown = true;
    }
    /// <summary>
    /// Mirror of OnDown: releasing turns the body toward Vector3.back in the air, or starts
    /// DriftRight on the ground.
    /// </summary>
    public void OnUp()
    {
        if (isFinish || isDie)
        {
            return;
        }
        if (isFly)
        {
            StartTurnFwd(Vector3.left, Vector3.back);
        }
        else
        {
            SetState(CarState.DriftRight);
        }
        m_IsMouseDown = false;
    }
    #endregion

    #region Doer - SetState/ExecuteState
    /// <summary>
    /// Respawns on the last road touched. A zero forward from FindPosAndFwd means no spot was
    /// found, and nothing changes.
    /// </summary>
    public void DoRevive()
    {
        if (m_CurRoadTrans == null)
        {
            return;
        }
        Vector3 pos, fwd;
        NewMapRoad.Inst().FindPosAndFwd(m_CurRoadTrans, out pos, out fwd);
        if (fwd != Vector3.zero)
        {
            // SetState does nothing while IsPlay is false, so the state is reset by direct
            // assignment before the countdown page is shown.
            m_eState = m_eLastState = CarState.Invalid;
            m_Trans.position = pos;
            m_Trans.forward = fwd;
            gameObject.SetActive(true);
            CameraMgr.g_Init.UpdatePos();
            PageMgr.ShowPage<UICountDown>();
        }
    }

    /// <summary>
    /// Pitch and roll clamping applies only while moving straight or flying.
    /// </summary>
    private bool isCanCorrectRotation
    {
        get
        {
            switch (m_eState)
            {
                case CarState.Fly:
                case CarState.Move:
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// The fall test runs only in Fly.
    /// </summary>
    private bool isCanCheckDie
    {
        get
        {
            switch (m_eState)
            {
                case CarState.Fly:
                    return true;
            }
            return false;
        }
    }

    private bool isCanTurnFwd
    {
        get
        {
            switch (m_eState)
            {
                case CarState.Invalid:
                case CarState.Die:
                    return false;
            }
            return true;
        }
    }

    public bool isFinish
    {
        get { return m_eState == CarState.Finish; }
    }
    /// <summary>
    /// Single entry point for transitions. It is ignored while play is stopped, when the state is
    /// unchanged, or once Finish is reached, so Finish holds until Clear or DoRevive writes the
    /// field directly.
    /// </summary>
    public void SetState(CarState eState)
    {
        if (!GameInit.g_Init.IsPlay)
        {
            return;
        }
        if (m_eState == eState || m_eState == CarState.Finish)
        {
            return;
        }
        if (m_eState == CarState.DriftLeft || m_eState == CarState.DriftRight)
        {
            // Leaving a drift kills its yaw tween so it stops writing the body's rotation once the
            // new state takes over.
            StopTurnFwd();
        }
        m_eLastState = m_eState;
        m_eState = eState;

        ExecuteState();
    }

    private void ExecuteState()
    {
        switch (m_eState)
        {
            case CarState.Die: EnterDieState(); break;
            case CarState.DriftLeft: EnterDriftLeftState(); break;
            case CarState.DriftRight: EnterDriftRightState(); break;
            case CarState.Finish: EnterFinishState(); break;
            case CarState.Fly: EnterFlyState(); break;
            case CarState.Move: EnterMoveState(); break;
            case CarState.Invalid: EnterInvalidState(); break;
        }
    }
    #endregion

    /// <summary>
    /// Per-frame order: the state handler updates speed and direction first, then the car is
    /// translated, yaw stepped, pitch and roll clamped, and finally the fall test may switch to
    /// Die.
    /// </summary>
    protected virtual void Simulate(float fDeltaTime)
    {
        switch (m_eState)
        {
            case CarState.Die: SimulateDieState(fDeltaTime); break;
            case CarState.DriftLeft: SimulateDriftState(Vector3.back, fDeltaTime); break;
            case CarState.DriftRight: SimulateDriftState(Vector3.left, fDeltaTime); break;
            case CarState.Finish: SimulateFinishState(fDeltaTime); break;
            case CarState.Fly: SimulateFlyState(fDeltaTime); break;
            case CarState.Move: SimulateMoveState(fDeltaTime); break;
            case CarState.Invalid: break;
        }
        UpdatePosition(fDeltaTime);
        DoTurnFwd(fDeltaTime);
        CorrectRotation();
        CheckDie(fDeltaTime);
    }

    #region Enter/Simulate methods
    /// <summary>
    /// Snaps yaw to the nearest of the two travel directions so straight driving starts
    /// axis-aligned.
    /// </summary>
    protected virtual void EnterMoveState()
    {
        EnableDriftEffects(false);
        CorrectRotationY();
    }

    protected virtual void SimulateMoveState(float fDeltaTime)
    {
        EnableDriftEffects(false);
        AddMoveSpeed(fDeltaTime);
        // In Move, the path follows the body's facing, which CorrectRotationY has just aligned.
        m_CurMoveDir = m_Trans.forward;
    }

    //漂移（弓背）
    protected virtual void EnterDriftLeftState()
    {
        // A left drift bends the path from Vector3.back toward Vector3.left; a right drift does
        // the reverse.
        SetDriftParams(Vector3.back, Vector3.left);
    }
    protected virtual void EnterDriftRightState()
    {
        SetDriftParams(Vector3.left, Vector3.back);
    }
    /// <summary>
    /// The drift effect and sound play only if TestEndDrift reports the turn is neither finished
    /// nor within Drift_Effect_Enable_Sin of its end. The yaw tween starts in either case.
    /// </summary>
    private void SetDriftParams(Vector3 vFromDir, Vector3 vTargetDir)
    {
        if (!TestEndDrift())
        {
            EnableDriftEffects(true);
            SoundMgr.GetInstance().Play2DSound(AudioType.Drift01, false, 1);
        }

        StartTurnFwd(vFromDir, vTargetDir);
    }
    protected virtual void SimulateDriftState(Vector3 vFromDir, float fDeltaTime)
    {
        // Zero speed would give a zero radius and a 0/0 angle, so the car drops straight to Move.
        if (m_fCurMoveSpeed == 0)
        {
            m_eState = CarState.Move;
            return;
        }
        float fMove = m_fCurMoveSpeed * fDeltaTime;
        float fRadius = m_fCurMoveSpeed * DriftControl;
        // fMove / fRadius reduces to fDeltaTime / DriftControl radians, so the turn rate does not
        // depend on speed: DriftControl 0.5 and a 0.02 s frame turn 0.04 rad. Left is negative,
        // which RotateByY turns from back toward left.
        float angle = ((m_eState == CarState.DriftLeft ? -1 : 1) * fMove / fRadius);
        m_CurMoveDir = RotateByY(m_CurMoveDir, angle);
        TestEndDrift();
    }
    /// <summary> 测试弓背是否漂移结束 </summary>
    private bool TestEndDrift()
    {
        // Ends a left drift once z reaches 0 (facing left) and a right drift once x reaches 0
        // (facing back), writing the state directly. While still drifting, it returns whether the
        // remaining component is below Drift_Effect_Enable_Sin; after ending, it returns true.
        float fEndValue = 0;
        if (m_eState == CarState.DriftLeft)
        {
            if (m_CurMoveDir.z >= fEndValue)
            {
                m_eState = CarState.Move;
            }
            else
            {
                return (fEndValue - m_CurMoveDir.z) < GameDefine.Drift_Effect_Enable_Sin;
            }
        }
        if (m_eState == CarState.DriftRight)
        {
            if (m_CurMoveDir.x >= fEndValue)
            {
                m_eState = CarState.Move;
            }
            else
            {
                return (fEndValue - m_CurMoveDir.x) < GameDefine.Drift_Effect_Enable_Sin;
            }
        }
        return true;
    }

    /// <summary>
    /// Rotates about the Y axis by a radian angle, leaving y unchanged. p = (0,0,-1) with -0.1
    /// gives about (-0.0998, 0, -0.995), already leaning toward left.
    /// </summary>
    private static Vector3 RotateByY(Vector3 p, float radian)
    {
        float cos = (float)Math.Cos(radian);
        float sin = (float)Math.Sin(radian);
        float oldX = p.x;
        p.x = oldX * cos - p.z * sin;
        p.z = oldX * sin + p.z * cos;
        return p;
    }

    protected virtual void EnterFlyState()
    {
        // Dropping the vertical part keeps translation horizontal while airborne.
        m_CurMoveDir.y = 0;
        EnableDriftEffects(false);
    }
    protected virtual void SimulateFlyState(float fDeltaTime)
    {
    }
    //死亡
    protected virtual void EnterDieState()
    {
        // Stopping play blocks further SetState calls and collision handling.
        GameInit.g_Init.IsPlay = false;
        SoundMgr.GetInstance().StopSound(AudioType.Car01);
        SoundMgr.GetInstance().Play2DSound(AudioType.Lose01, false, 1);
        FogMgr.GetInstance().CloseFog();
        if (m_trailRendererList != null)
        {
            for (int i = 0; i < m_trailRendererList.Count; i++)
            {
                m_trailRendererList[i].gameObject.SetActive(false);
            }
        }

        if (!isAI)
        {
            if (Global.gPlayerData.iMapLevel >= GameDefine.Resurgence_Start_Level && CarMgr.GetInstance().getcurProgress() >= 40)
            {//15关后,大于40%才弹出现复活界面 
                PageMgr.ShowPage<UIResurgence>(m_DieGridIndex);
            }
            else
            {
                ContinueDie();
            }
        }
        WheelStopTurn();
        CloseGuidePanel();
        PageMgr.ClosePage<UIProgress>();
    }
    /// <summary> 继续Die </summary>
    public void ContinueDie()
    {
        // Counts the failure and calls ChangeAdvScore with onDieAdColse as its callback.
        Global.gPlayerData.MapFailCount++;
        Global.gPlayerData.ChangeAdvScore(1, onDieAdColse);
    }

    protected virtual void SimulateDieState(float fDeltaTime)
    {
        // Slows to zero at MoveSpeed / FlySubSpeedTime per second; the car does not translate in
        // Die, since isCanMove excludes it.
        SubMoveSpeed(fDeltaTime, 0, -1);
    }
    //通关
    protected virtual void EnterFinishState()
    {
        FogMgr.GetInstance().CloseFog();
        EnableDriftEffects(false);
        Vector3 vCurDir = m_Trans.forward;
        // Heads for the closest point on the finish collider, flattened to the ground plane; the
        // body yaw is tweened toward the opposite of that vector.
        Vector3 vTargetDir = (m_ContactPoint - m_Trans.position);
        vTargetDir.y = 0;
        StartTurnFwd(vCurDir, -vTargetDir);
        // A car arriving at half speed or less is brought back to full speed so it rolls in before
        // SimulateFinishState slows it.
        if (m_fCurMoveSpeed <= MoveSpeed * 0.5f)
        {
            m_fCurMoveSpeed = MoveSpeed;
        }
        // The vector is not normalized, so UpdatePosition's step also scales with its length.
        m_CurMoveDir = vTargetDir;
        SoundMgr.GetInstance().StopSound(AudioType.Car01);
        SoundMgr.GetInstance().Play2DSound(AudioType.Drift01, false, 1);
        // Test mode destroys this car and immediately builds the next level with a new AI car.
        if (GameInit.g_Init.isTest)
        {
            Destroy(this.gameObject);
            NewMapRoad.Inst().CreateMap(0);
            CarMgr.GetInstance().CreateAICar(NewMapRoad.Inst().GetOriginVector(), false, true);
            GameInit.g_Init.IsPlay = true;
            Global.gPlayerData.iMapLevel++;
            EventManager.Trigger(EventEnum.ChangeLevel);
        }
        if (!isAI)
        {
            // Skipped when isAI is true, so only the player's car schedules the victory sequence.
            StartCoroutine(DelayShowPanel());
        }

        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02)
        {
            PageMgr.ClosePage<UIGuide>();
            Global.gPlayerData.iGuideId = GuideEnum.Guide03;
        }
        WheelStopTurn();
        // Reports the failures counted before this clear, then resets the counter.
        if (Global.gPlayerData.MapFailCount > 0)
        {
            ThirdPartEventTool.UnitFinishMap(Global.gPlayerData.MapFailCount, Global.gPlayerData.iMapLevel);
            Global.gPlayerData.MapFailCount = 0;
        }
        else
        {
            ThirdPartEventTool.UnitFinishMap(0, Global.gPlayerData.iMapLevel);
        }
        CarMgr.GetInstance().setFinishState(true);
    }

    protected virtual void SimulateFinishState(float fDeltaTime)
    {
        // A forced time of 1 s means the car goes from MoveSpeed to zero in about a second.
        SubMoveSpeed(fDeltaTime, 0, 1);
    }

    protected virtual void EnterInvalidState()
    {
        // The speed is set through the property, so the wheels get 0 too; the rigidbody sleeps
        // until StartPlay wakes it.
        m_fCurMoveSpeed = 0;
        m_RigidBody.Sleep();
    }
    #endregion

    #region 移动相关
    private void UpdatePosition(float fDeltaTime)
    {
        if (!isCanMove)
        {
            return;
        }

        // World-space step along m_CurMoveDir: speed 18 over 0.02 s moves 0.36 units for a unit
        // direction.
        float fMove = m_fCurMoveSpeed * fDeltaTime;
        m_Trans.Translate(m_CurMoveDir * fMove, Space.World);
    }

    private void AddMoveSpeed(float fDeltaTime)
    {
        if (m_fCurMoveSpeed < MoveSpeed)
        {
            // Linear ramp: MoveSpeed 18 with SpeedAddTime 0.6667 adds 27 per second, 0.54 in a
            // 0.02 s frame. The next check clamps any overshoot.
            m_fCurMoveSpeed += MoveSpeed / SpeedAddTime * fDeltaTime;
        }
        if (m_fCurMoveSpeed > MoveSpeed)
        {
            m_fCurMoveSpeed = MoveSpeed;
        }
    }

    /// <summary>
    /// Linear slowdown toward TargetSpeed. The default target is MoveSpeed × FlySubSpeedScale over
    /// FlySubSpeedTime; ForceScale ≥ 0 replaces the scale and ForceTime ≥ 0 replaces the time. The
    /// step is sized from MoveSpeed, not the current speed: MoveSpeed 18, target 0 and time 1.5
    /// give 12 per second.
    /// </summary>
    private void SubMoveSpeed(float fDeltaTime, float ForceScale = -1f, float ForceTime = -1f)
    {
        float TargetSpeed = MoveSpeed * FlySubSpeedScale;
        if (ForceScale >= 0f)
        {
            TargetSpeed = MoveSpeed * ForceScale;
        }

        float SubSpeedVal = (MoveSpeed - TargetSpeed) / FlySubSpeedTime * fDeltaTime;
        if (ForceTime >= 0f)
        {
            SubSpeedVal = (MoveSpeed - TargetSpeed) / ForceTime * fDeltaTime;
        }

        if (m_fCurMoveSpeed > TargetSpeed)
        {
            m_fCurMoveSpeed -= SubSpeedVal;
        }

        // Clamps the last step, and also lifts a speed already below the target up to it.
        if (m_fCurMoveSpeed < TargetSpeed)
        {
            m_fCurMoveSpeed = TargetSpeed;
        }
    }

    /// <summary>
    /// Roll used by the yaw tween: ±TurnTiltAngle by drift side, added to the body's z angle at the
    /// moment it is read.
    /// </summary>
    float tilt
    {
        get
        {
            float _tilt = 0;
            if (TurnTiltAngle > 0)
            {
                switch (m_eState)
                {
                    case CarState.DriftLeft:
                        _tilt = TurnTiltAngle;
                        break;
                    case CarState.DriftRight:
                        _tilt = -TurnTiltAngle;
                        break;
                    default:
                        _tilt = 0;
                        break;
                }
                _tilt += m_Trans.eulerAngles.z;
            }
            else
            {
                _tilt = m_Trans.eulerAngles.z;
            }

            return _tilt;
        }
    }

    private void StopTurnFwd()
    {
        if (m_turnFwd != null)
        {
            // Kill(false) leaves the yaw where the tween stopped instead of jumping to the end
            // value.
            m_turnFwd.Kill(false);
        }
    }

    /// <summary>
    /// Tweens a local copy of the current yaw to the yaw of vTargetDir over TurnFwdDuration. Each
    /// tween update writes that yaw and the tilt roll into the transform, leaving pitch alone. Only
    /// the visible body turns; the path comes from m_CurMoveDir.
    /// </summary>
    private void StartTurnFwd(Vector3 vFromDir, Vector3 vTargetDir)
    {
        StopTurnFwd();

        //通过数值缓冲，修改每次修改造型
        float startVal = m_Trans.eulerAngles.y;
        m_turnFwd = DOTween.To(() => { return startVal; },
                (v) => { startVal = v; }, ExtendTool.ForwardToAngle(vTargetDir).y, TurnFwdDuration)
                .SetEase(Ease.Linear, TurnFwdAngleRate)

                .OnUpdate(() =>
                {
                    Vector3 angles = m_Trans.eulerAngles;
                    angles.y = startVal;
                    angles.z = this.tilt;
                    m_Trans.eulerAngles = angles;
                });
    }

    /// <summary>
    /// Steps yaw by m_fCurRotationSpeed × fDeltaTime toward m_vTargetAngle.y and copies the
    /// target's x and z. m_bRotationing clears once the target is reached.
    /// </summary>
    private void DoTurnFwd(float fDeltaTime)
    {
        if (!isCanTurnFwd)
        {
            return;
        }
        if (!m_bRotationing)
        {
            return;
        }
        bool bEnd = false;
        Vector3 vAngle = m_Trans.eulerAngles;

        float fAngleSub = m_fCurRotationSpeed * fDeltaTime;
        // Rate 675 over 0.02 s gives a 13.5° step, so a gap of 10° snaps in one frame.
        if (Mathf.Abs(m_vTargetAngle.y - vAngle.y) <= Mathf.Abs(fAngleSub))
        {
            vAngle.y = m_vTargetAngle.y;
            bEnd = true;
        }
        else
        {
            vAngle.y += vAngle.y > m_vTargetAngle.y ? -fAngleSub : fAngleSub;
        }
        vAngle.x = m_vTargetAngle.x;
        vAngle.z = m_vTargetAngle.z;
        m_Trans.eulerAngles = vAngle;

        m_bRotationing = !bEnd;
    }
    #endregion

    #region 碰撞检测，死亡判定

    /// <summary>
    /// Seconds left before the next fall check; reset to 1 after each check and whenever the car is
    /// not flying.
    /// </summary>
    private float m_fCheckDieDeltaTime = 1;

    private void ResetCheckDieTime()
    {
        m_fCheckDieDeltaTime = 1;
    }

    private void CheckDie(float fDeltaTime)
    {
        if (JudgeDie(fDeltaTime))
        {
            SetState(CarState.Die);
        }
    }
    private bool JudgeDie(float fDeltaTime)
    {
        if (isCanCheckDie)
        {
            // A frame that ends the countdown still returns false; the ray is cast on the next
            // frame.
            if (m_fCheckDieDeltaTime > 0)
            {
                m_fCheckDieDeltaTime -= fDeltaTime;
                return false;
            }

            ResetCheckDieTime();

            // The ray starts 0.1 above the pivot and reaches 6 units down on the Road layer. No
            // hit means nothing is below, so the car is judged dead.
            Vector3 position = new Vector3(base.transform.position.x, base.transform.position.y + 0.1f, base.transform.position.z);
            Ray r = new Ray(position, Vector3.down);
            RaycastHit hit;
            bool bHit = Physics.Raycast(r, out hit, 6, LayerMask.GetMask("Road"));
            return !bHit;
        }
        else
        {
            ResetCheckDieTime();
            return false;
        }
    }
    #endregion

    #region Unity Msg
    protected virtual void Awake()
    {
        // Cached here because Init, the properties and the tween callbacks all read m_Trans.
        m_Trans = this.transform;
    }

    protected virtual void Update()
    {
        Simulate(Time.deltaTime);
        JudgeShowGuidePanel();
    }

    /// <summary>
    /// Closest point on the finish collider at contact, read by EnterFinishState.
    /// </summary>
    Vector3 m_ContactPoint = Vector3.zero;
    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (!GameInit.g_Init.IsPlay)
        {
            return;
        }
        // Recorded before the other checks, so DoRevive has the latest road even after finish or
        // stop contacts.
        m_CurRoadTrans = collision.transform;
        // RoadCount at zero or below means this contact is a landing, which starts a drift chosen
        // by the held button. Because of the else-if, landing on the finish piece drifts rather
        // than finishes.
        if (RoadCount <= 0)
        {
            if (m_IsMouseDown)
            {
                SetState(CarState.DriftLeft);
            }
            else
            {
                SetState(CarState.DriftRight);
            }
        }
        else if (collision.gameObject.name.Contains("zhongdian"))
        {
            m_ContactPoint = collision.collider.ClosestPoint(m_Trans.position);
            SetState(CarState.Finish);
        }

        // A Stop object zeroes speed, which also ends any drift on the next frame.
        if (collision.gameObject.name.Contains("Stop"))
        {
            m_fCurMoveSpeed = 0;
        }
        // Counting after the landing check is what lets that check see the airborne value.
        RoadCount++;
        EnableTrailRenderer(RoadCount > 0 ? true : false);
    }
    protected virtual void OnCollisionExit(Collision collision)
    {
        if (!GameInit.g_Init.IsPlay)
        {
            return;
        }
        // Losing the last contact, unless finished, means the car is airborne.
        RoadCount--;
        if (RoadCount <= 0 && !isFinish)
        {
            SetState(CarState.Fly);
        }
        EnableTrailRenderer(RoadCount > 0 ? true : false);
        int gridIndex;
        // Only road pieces named by a plain integer update the death index.
        if (int.TryParse(collision.gameObject.name, out gridIndex))
        {
            m_DieGridIndex = gridIndex;
        }
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
    }

    protected virtual void OnTriggerExit(Collider collider)
    {
        // Objects named scheduleMesh are destroyed once the car has passed through them.
        if (collider.gameObject.name.Contains("scheduleMesh"))
        {
            Destroy(collider.gameObject);
            return;
        }
    }
    #endregion

    #region 刚体
    /// <summary>
    /// Copies tuning from m_Desc into the public fields, overwriting their defaults; speed itself
    /// comes from the level's road table.
    /// </summary>
    void InitParams()
    {
        initMoveSpeed();

        SpeedAfterDriftPercent = m_Desc.driftSpeed_percentage;

        FlySubSpeedTime = m_Desc.flyTime;
        FlySubSpeedScale = m_Desc.flyScale;

        DriftControl = m_Desc.control;

        TurnFwdDuration = m_Desc.turnFwdDuration;
        TurnFwdAngleRate = m_Desc.turnFwdAngleRate;

        TurnTiltAngle = m_Desc.turnTiltAngle;
    }

    void initMoveSpeed()
    {
        int iLevel = Global.gPlayerData.iMapLevel;
        RoadDesc road = Game.TableMgr.GetInstance().GetRoadDesc(iLevel);
        MoveSpeed = road.speedmax;
    }

    void InitRigidBody()
    {
        // Zero drag keeps physics from slowing the car, continuous detection suits fast movement,
        // and frozen Y rotation leaves yaw to the code.
        m_RigidBody = gameObject.AddMissingComponent<Rigidbody>();
        m_RigidBody.drag = 0;
        m_RigidBody.angularDrag = 0;
        m_RigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        m_RigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
        m_RigidBody.mass = m_Desc.mass;
    }
    #endregion
    #region 角度校正
    private Vector3 trailRender = new Vector3(90, 0, 0);
    private Vector3 trailRenderHide = new Vector3(180, 90, 0);
    /// <summary>
    /// Largest pitch and roll, in degrees, that CorrectRotation lets the body keep.
    /// </summary>
    private float fMaxRotationX = 20;
    private float fMaxRotationZ = 10;
    private void CorrectRotation()
    {
        if (!isCanCorrectRotation)
        {
            return;
        }

        // Clamps pitch and roll: a pitch of 27 gives vAdjustX -7, and Rotate applies just that
        // difference.
        Vector3 rotation = m_Trans.eulerAngles.AngleBetween180();

        float vAdjustX = 0;
        float vAdjustZ = 0;
        if (rotation.x > fMaxRotationX)
        {
            vAdjustX = fMaxRotationX - rotation.x;
        }
        else if (rotation.x < -fMaxRotationX)
        {
            vAdjustX = -fMaxRotationX - rotation.x;
        }

        if (rotation.z > fMaxRotationZ)
        {
            vAdjustZ = fMaxRotationZ - rotation.z;
        }
        else if (rotation.z < -fMaxRotationZ)
        {
            vAdjustZ = -fMaxRotationZ - rotation.z;
        }
        if (vAdjustX != 0 || vAdjustZ != 0)
        {
            m_Trans.Rotate(vAdjustX, 0, vAdjustZ);
        }
    }

    private void CorrectRotationY()
    {
        // Picks the travel axis that forward lies closer to: yaw 270 faces -x (left) and yaw 180
        // faces -z (back). Forward (-0.8, 0, -0.6) scores 0.6 back and 0.8 left, giving 270.
        float forward = Vector3.Dot(m_Trans.forward, Vector3.back);
        float left = Vector3.Dot(m_Trans.forward, Vector3.left);
        Vector3 cur = m_Trans.eulerAngles;
        if (forward < left)
        {
            cur.y = 270;
        }
        else
        {
            cur.y = 180;
        }
        m_Trans.eulerAngles = cur;
    }

    #endregion
    #region 其它特效
    private GameObject mPlayEffect;
    /// <summary>
    /// Loads one drift effect, hidden and parented 1.2 units behind the car's pivot;
    /// EnableDriftEffects toggles it.
    /// </summary>
    private void CreateDriftEffect()
    {
        GameObject go = ResourceMgr.LoadEffect("TX_TuoWei_1");
        go.SetActive(false);
        go.transform.SetParent(this.transform);
        go.transform.localPosition = new Vector3(0, 0, -1.2f);
        go.transform.localRotation = Quaternion.identity;
        mPlayEffect = go;
    }
    private void EnableDriftEffects(bool enable)
    {
        if (mPlayEffect != null)
        {
            mPlayEffect.SetActive(enable);
        }
    }

    private List<TrailRenderer> m_trailRendererList;
    /// <summary>
    /// Attaches one trail effect under each child named Wheel_BL_R or Wheel_BR_L, so there is one
    /// trail per such child.
    /// </summary>
    private void InitTrialEffect()
    {
        m_trailRendererList = new List<TrailRenderer>();
        Transform[] transforms = m_Trans.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i].name == "Wheel_BL_R" || transforms[i].name == "Wheel_BR_L")
            {
                transforms[i].localEulerAngles = new Vector3(0, 0, 0);
                GameObject go = ResourceMgr.LoadEffect("TrialEffect");
                TrailRenderer render = go.GetComponent<TrailRenderer>();
                m_trailRendererList.Add(render);
                go.transform.SetParent(transforms[i].transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = new Vector3(90, 0, 0);
            }
        }

    }
    private bool m_bisShow;
    private void EnableTrailRenderer(bool isShow)
    {
        // A call matching the cached value does nothing. The field starts false, so a first call
        // with false is skipped.
        if (m_bisShow == isShow)
        {
            return;
        }
        m_bisShow = isShow;

        if (m_trailRendererList == null)
        {
            return;
        }

        for (int i = 0; i < m_trailRendererList.Count; i++)
        {
            m_trailRendererList[i].gameObject.SetActive(isShow);
            if (isShow)
            {
                // Trails get a different local rotation when shown than when hidden.
                m_trailRendererList[i].transform.localEulerAngles = this.trailRender;
            }
            else
            {
                m_trailRendererList[i].transform.localEulerAngles = this.trailRenderHide;
            }
        }
    }


    #endregion
    #region AI
    private int CreateAIPassRoadLength = 60;
    private void CheckToAddAI()
    {

    }

    private float CarDisFromPlayer = 18;
    private int CurAIIndex = 0;
    private float CarAISpeedRandomScale = 0.3f;
    #endregion

    private string[] WheelNameList = new string[4] { "Wheel_FR", "Wheel_FL", "Wheel_BR", "Wheel_BL" };
    private List<CarWheel> m_ListWheel = new List<CarWheel>();
    /// <summary>
    /// For each of the four names, the first child with that exact name gets a CarWheel, and names
    /// containing R become right wheels. Children are rescanned for every name.
    /// </summary>
    private void InitCarWheel()
    {
        foreach (var item in WheelNameList)
        {
            Transform[] transforms = m_Trans.GetComponentsInChildren<Transform>();
            foreach (var tran_item in transforms)
            {
                if (tran_item.name == item)
                {
                    if (tran_item != null)
                    {
                        CarWheelType type = CarWheelType.Left;
                        if (tran_item.name.Contains("R"))
                        {
                            type = CarWheelType.Right;
                        }
                        CarWheel scp = tran_item.gameObject.AddMissingComponent<CarWheel>();
                        // Init receives the current speed, which is 0 unless it was set before
                        // Init.
                        scp.Init(m_fCurMoveSpeed, type);
                        m_ListWheel.Add(scp);
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Called from the speed setter, so the wheels follow every speed change.
    /// </summary>
    private void WhellUpdate()
    {
        foreach (var item in m_ListWheel)
        {
            item.UpdateSpeed(m_fCurMoveSpeed);
        }
    }

    private void WheelStartTurn()
    {
        foreach (var item in m_ListWheel)
        {
            item.StartTurn();
        }
    }
    private void WheelStopTurn()
    {
        foreach (var item in m_ListWheel)
        {
            item.StopTurn();
        }
    }

    #region 通关
    /// <summary>
    /// Callback given to ChangeAdvScore after a finish: it swaps the fight page for the end page
    /// with true, stops the engine sound and calls ChangeMapLevelComplete.
    /// </summary>
    private void onAdColse()
    {
        PageMgr.ClosePage<UIFight>();
        PageMgr.ShowPage<UIEndFight>(true);
        if (GameInit.g_Init.isTest)
        {
            Destroy(this.gameObject);
        }
        SoundMgr.GetInstance().StopSound(AudioType.Car01);
        Global.gPlayerData.ChangeMapLevelComplete();
    }

    /// <summary>
    /// Callback after a death: it hides the car and calls ChangeMapLevelComplete. During Guide02,
    /// the car is reset and the guide fight page shown instead of the end page with false.
    /// </summary>
    private void onDieAdColse()
    {
        this.gameObject.SetActive(false);
        PageMgr.ClosePage<UIFight>();
        Global.gPlayerData.ChangeMapLevelComplete();
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02)
        {
            this.Clear();
            CarMgr.GetInstance().ResetPosCar();
            CameraMgr.g_Init.ChangeRunPos();
            GameInit.g_Init.IsPlay = false;
            PageMgr.ShowPage<UIGuideFight>();
        }
        else
        {
            PageMgr.ShowPage<UIEndFight>(false);
        }
        SetState(CarState.Invalid);
    }
    /// <summary>
    /// Victory sequence: after 1 s come the finish effect, the sound and UI input; 2.4 s later
    /// DelayShowEffect runs, 3.4 s after finishing in all.
    /// </summary>
    private IEnumerator DelayShowPanel()
    {
        yield return new WaitForSeconds(1f);
        NewMapRoad.Inst().PlayFinishEffect();
        SoundMgr.GetInstance().Play2DSound(AudioType.Victory01, false, 1);
        UIRoot.Instance.EnableEventSystem(true);
        UIRoot.Instance.EnableUICamera(true);
        yield return new WaitForSeconds(2.4f);
        DelayShowEffect();
    }

    private void DelayShowEffect()
    {
        if (!isAI)
        {
            Global.gPlayerData.ChangeAdvScore(5, onAdColse);
        }
    }
    #endregion
    #region 引导
    private int m_GuideSubIndex = 0;
    /// <summary>
    /// During Guide02, each auto point from NewMapRoad triggers one prompt when the car comes
    /// within 12 units. The index then advances, and even indices pass true to GuideMgr.Second; a
    /// zero point means none is left.
    /// </summary>
    private void JudgeShowGuidePanel()
    {
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02)
        {
            if (isDie)
            {
                return;
            }
            Vector3 point = NewMapRoad.Inst().GetNextAutoPoint(m_GuideSubIndex);
            if (point == Vector3.zero)
            {
                return;
            }
            float dis = Vector3.Distance(m_Trans.position, point);
            if (dis <= 12)
            {
                bool isDown = m_GuideSubIndex % 2 == 0;
                GuideMgr.Second(isDown);
                m_GuideSubIndex++;
            }
        }
    }

    private void CloseGuidePanel()
    {
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02 && UIGuide.instance != null)
        {
            UIGuide.instance.SetPosition(false);
        }
    }
    #endregion
}
