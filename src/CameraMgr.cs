using UnityEngine;

/// <summary>
/// Moves the game scene's main camera: behind and above the car while a race runs, the garage view
/// of the car at the road's start otherwise. CarMgr adds it to CarRoot.
/// </summary>
public class CameraMgr : MonoBehaviour
{
    public static CameraMgr g_Init;

    public Camera MainCamera;

    /// <summary>
    /// Camera offsets from the car. The road runs toward -x and -z, so the race view looks down
    /// that diagonal from behind; the garage view looks at the car from the side.
    /// </summary>
    private readonly Vector3 m_RunOffset = new Vector3(12f, 16f, 12f);
    private readonly Vector3 m_MainOffset = new Vector3(10f, 6f, -4f);

    /// <summary>
    /// How fast the camera closes on its place behind the car during a race.
    /// </summary>
    private const float FollowSpeed = 5f;

    private CarControl m_Target;
    private Vector3 m_Offset;

    void Awake()
    {
        g_Init = this;
        MainCamera = Camera.main;
        m_Offset = m_MainOffset;
        // The first map is built before CarMgr adds this, so its sky colour is set here.
        ChangeSkyColor();
    }

    public void SetTarget(CarControl target)
    {
        m_Target = target;
        UpdatePos();
    }

    /// <summary>
    /// Puts the camera at its place for the car where the car stands now.
    /// </summary>
    public void UpdatePos()
    {
        if (m_Target == null)
        {
            return;
        }
        SetPos(m_Target.transform.position);
    }

    /// <summary>
    /// Puts the camera at its place for the start of the road, where the car is set for a run.
    /// </summary>
    public void UpdateRunPos()
    {
        SetPos(NewMapRoad.Inst().GetOriginVector());
    }

    /// <summary>
    /// Race view, before the countdown.
    /// </summary>
    public void ChangeRunPos()
    {
        m_Offset = m_RunOffset;
        UpdatePos();
    }

    /// <summary>
    /// Garage view, back from the end page.
    /// </summary>
    public void ChangeCameraPosAndRotation()
    {
        m_Offset = m_MainOffset;
        UpdatePos();
    }

    public void ChangeSkyColor()
    {
        Vector4 sky = NewMapRoad.Inst().skyColor();
        MainCamera.backgroundColor = new Color(sky.x, sky.y, sky.z);
    }

    private void SetPos(Vector3 targetPos)
    {
        MainCamera.transform.position = targetPos + m_Offset;
        MainCamera.transform.rotation = Quaternion.LookRotation(-m_Offset);
    }

    void LateUpdate()
    {
        if (m_Target == null || !GameInit.g_Init.IsPlay)
        {
            return;
        }
        MainCamera.transform.position = Vector3.Lerp(MainCamera.transform.position, m_Target.transform.position + m_Offset, Time.deltaTime * FollowSpeed);
    }
}
