/*
 * Builds a level's road as a chain of RoadItem pieces under one lazily created root object, and
 * works out the level's rewards. CreateMap first destroys the old root and reads the road
 * description for the player's map level. It sets the camera background from the scene colour,
 * then loads each positive block. The first block is placed at the origin with a start marker, and
 * each later block is attached to the previous piece's end point. The piece for the last entry
 * gets a finish piece, which is stored for PlayFinishEffect. Map length comes from counting mesh
 * colliders under the root, and the fail reward scales the success reward by the share of the map
 * driven.
 */
using Game;
using UnityEngine;

public class MapRoad
{
    private static MapRoad g_Instance = null;
    private GameObject m_MapRoot;
    private RoadItem finishItem = null;

    /// <summary>
    /// Lazily creates the single shared instance on the first call; later calls return the same
    /// object.
    /// </summary>
    public static MapRoad GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new MapRoad();
        }
        return g_Instance;
    }

    /// <summary>
    /// Created on first access at the world origin; DestoryMapRoad clears the field, so the next
    /// access builds a new root.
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
    public void CreateMap()
    {
        // Only the first piece is a direct child of the root, and later pieces nest under end
        // points, so destroying the root removes the whole previous chain.
        DestoryMapRoad();
        int mapLevel = Global.gPlayerData.iMapLevel;
        RoadDesc roadDesc = Game.TableMgr.GetInstance().GetRoadDesc(mapLevel);
        SceneColorDesc sceneColorDesc = Game.TableMgr.GetInstance().GetSceneColorDesc(roadDesc.sceneColor);
        // Table colour components are 0–255; dividing by 255 maps, for example, 255, 128, 0 to 1,
        // about 0.5, 0.
        Color sceneColor = new Color(sceneColorDesc.R / 255.0f, sceneColorDesc.G / 255.0f, sceneColorDesc.B / 255.0f);
        CameraMgr.g_Init.MainCamera.backgroundColor = sceneColor;
        RoadItem lastRoad = null;
        for (int i = 0; i < roadDesc.blocks.Count; i++)
        {
            // Entries of zero or below are skipped without breaking the chain: the next positive
            // block attaches to the last loaded piece.
            if (roadDesc.blocks[i] > 0)
            {
                RoadModelDesc modelDesc = Game.TableMgr.GetInstance().GetRoadModelDesc(roadDesc.blocks[i]);
                if (lastRoad == null)
                {
                    lastRoad = ResourceMgr.LoadRoad(modelDesc.name);
                    lastRoad.transform.position = Vector3.zero;
                    lastRoad.SetStart();
                    lastRoad.transform.SetParent(this.MapRoot.transform);
                }
                else
                {
                    RoadItem currentRoad = ResourceMgr.LoadRoad(modelDesc.name);
                    // Parents the new piece under the previous piece's end point chosen by the
                    // model type, so each piece is positioned relative to the one before it.
                    lastRoad.Insert(currentRoad, modelDesc.type);
                    lastRoad = currentRoad;
                }
                lastRoad.SetTexture(sceneColorDesc.texture);
                // A finish piece is added only when the final table entry is itself a positive
                // block.
                if (i == roadDesc.blocks.Count - 1)
                {
                    finishItem = lastRoad.SetFinish();
                }
            }
        }
    }

    public void PlayFinishEffect()
    {
        // Does nothing until CreateMap has produced a finish piece.
        if (finishItem != null)
        {
            Game.PlayEffect.PlayGameEffect("TX_ZhongDian_1", new Vector3(0, 0, 10), Vector3.forward, finishItem.gameObject, 2f, null);
        }
    }



    /// <summary>
    /// 获取当前地图长度
    /// </summary>
    /// <returns></returns>
    public int GetCurMapLength()
    {
        // GetComponentsInChildren searches all descendants, so nested pieces are counted too; for
        // example, 5 colliders give 60.
        MeshCollider[] colliders = MapRoot.GetComponentsInChildren<MeshCollider>();
        int mapLength = 0;
        for (int i = 0; i < colliders.Length; i++)
        {
            mapLength += 12;//每个碰撞体腰长12m
        }
        return mapLength;
    }

    public decimal GetCurMapSucceedReward()
    {
        int mapLevel = Global.gPlayerData.iMapLevel;
        RoadDesc descData = Game.TableMgr.GetInstance().GetRoadDesc(mapLevel);
        decimal earnUpData = PowerUpMgr.getEarnings(UIGameMain.Instance.m_MergeCarMgr._curArrItem);
        // For example, earnings of 10 and a table reward of 2 give 10 × 3 × 2 = 60.
        return earnUpData * 3 * descData.reward;
    }

    public decimal GetCurMapFailReward()
    {
        decimal successReward = GetCurMapSucceedReward();
        float carRunLenght = CarMgr.GetInstance().GetCarRunLength();
        float mapLenght = GetCurMapLength();
        // For example, driving 30 of 60 gives 0.5 × 0.8 = 0.4, so the player gets 40% of the
        // success reward.
        float curRunLenPer = (carRunLenght / mapLenght) * 0.8f;
        return successReward * (decimal)curRunLenPer;
    }

    //卸载地图
    public void DestoryMapRoad()
    {
        if (m_MapRoot != null)
        {
            GameObject.Destroy(m_MapRoot);
            m_MapRoot = null;
        }
    }
}
