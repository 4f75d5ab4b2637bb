/*
 * A road segment component with left and right end-point transforms used to chain segments.
 * MapRoad attaches each new piece under the previous piece's end point through Insert. SetStart
 * and SetFinish add start and finish marker pieces. SetTexture retextures renderers, and SetScale
 * stretches collider transforms.
 */
using Data;
using UnityEngine;

/// <summary>
/// 路段
/// </summary>
public class RoadItem : MonoBehaviour
{
    private Transform m_EndTransR;
    private Transform m_EndTransL;

    private const string cfg_EndPointNameL = "PointEnd_l";
    private const string cfg_EndPointNameR = "PointEnd_r";

    private const string cfg_FinishPrefabName = "Finish";
    private const string cfg_StartPrefabName = "Start";

    private const string cfg_CornerItemName = "Corner";
    void Awake()
    {
    }

    /// <summary>
    /// 连接路段
    /// </summary>
    public void Connect(RoadItem item)
    {
        // Moves this piece onto the given piece's left end point without changing its parent.
        transform.position = item.m_EndTransL.position;
    }

    public void Insert(RoadItem item)
    {
        item.transform.position = m_EndTransL.position;
    }

    public void Insert(RoadItem item, RoadEndPointEnum type)
    {
        // Lift selects the left end point; any other value only logs, and the piece is still
        // zeroed under its current parent.
        if (type == RoadEndPointEnum.Right)
        {
            item.transform.SetParent(m_EndTransR.transform);
        }
        else if (type == RoadEndPointEnum.Lift)
        {
            item.transform.SetParent(m_EndTransL.transform);
        }
        else
        {
            Debug.Log("类型错误 type=" + type);
        }
        // Zeroing local position and rotation makes the child take the end point's pose, so the
        // chain follows each piece's exit.
        item.transform.localPosition = Vector3.zero;
        item.transform.localEulerAngles = Vector3.zero;
    }

    public void SetStart()
    { 
        RoadItem item = ResourceMgr.LoadRoad(cfg_StartPrefabName);
        if (item != null)
        {
            item.transform.SetParent(this.transform);
            // Offsets the start marker 14 units along world forward from this piece.
            item.transform.position = this.transform.position + Vector3.forward * 14f;//Start往前偏移
        }
    }

    public RoadItem SetFinish()
    {
        RoadItem item = ResourceMgr.LoadRoad(cfg_FinishPrefabName);
        // Parented beside this piece, then Connect moves it onto this piece's left end point.
        item.transform.SetParent(transform.parent);
        item.transform.localPosition = item.transform.localEulerAngles = Vector3.zero;
        if (item != null)
        {
            item.Connect(this);
        }
        return item;
    }

    public void SetTexture(string Name)
    {
        // Sets the texture on each renderer's material; Unity's material property gives each
        // renderer its own instance.
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        Texture texture = ResourceMgr.LoadRoadTexture(Name);
        foreach (MeshRenderer item in meshRenderers)
        {
            if (item != null)
            {
                item.material.SetTexture("_MainTex", texture);
                var keywords = item.material.shaderKeywords;
            }
        }
    }

    public void SetScale(float scale)
    {
        // Sets each collider transform's local Z scale and, for names containing "Corner", X too;
        // for example, scale 2 gives z = 2.
        Collider[] cols = GetComponentsInChildren<Collider>();
        if (cols != null && cols.Length > 0)
        {
            foreach (var item in cols)
            {
                Vector3 v = item.transform.localScale;
                v.z = scale;
                if (item.name.Contains(cfg_CornerItemName))
                {
                    v.x = scale;
                }
                item.transform.localScale = v;
            }
        }
    }

}
