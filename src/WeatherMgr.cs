/*
 * Switches weather visuals under the scene objects named Camera and Light: for each, it turns on
 * the direct child named in the weather table row and turns off its siblings. The objects, their
 * descendants and the table are looked up once, when GetInstance first creates the instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherMgr
{
    private const string cfg_CameraName = "Camera";
    private const string cfg_LightName = "Light";

    private static WeatherMgr g_Instance = null;
    private GameObject m_CameraObj;
    private GameObject m_LightObj;

    private Transform[] m_CameraChildren;
    private Transform[] m_LightChildren;
    private List<WeatherDesc> m_WeatherList = new List<WeatherDesc>();

    public WeatherMgr() { }

    public static WeatherMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new WeatherMgr();
            // Init runs only here, so Camera and Light must already be in the scene at first
            // access.
            g_Instance.Init();
        }
        return g_Instance;
    }

    public void Init() 
    {
        m_CameraObj = GameObject.Find(cfg_CameraName);
        // The true argument includes inactive descendants, so a weather child that was turned off
        // earlier can be found and turned on again.
        if (m_CameraObj != null) m_CameraChildren = m_CameraObj.GetComponentsInChildren<Transform>(true);
        m_LightObj = GameObject.Find(cfg_LightName);
        if (m_LightObj != null) m_LightChildren = m_LightObj.GetComponentsInChildren<Transform>(true);
        m_WeatherList = Game.TableMgr.GetInstance().GetWeatherDescList();
    }

    public void ChangeWeather(int id) 
    {
        // id must match a weather table ID, because List.Find returns null when no row matches.
        var weatherDesc = m_WeatherList.Find(p => p.ID == id);
        for(int i = 0;i < m_CameraChildren.Length;i++)
        {
            // Only the weather objects right under the camera are switched; the root and the
            // objects inside a weather object keep their own state.
            if(m_CameraChildren[i].parent != m_CameraObj.transform)
                continue;
            // Exactly the child named CameraPrefab stays on. Every other child is turned off.
            if(m_CameraChildren[i].name == weatherDesc.CameraPrefab)
                m_CameraChildren[i].gameObject.SetActive(true);
            else
                m_CameraChildren[i].gameObject.SetActive(false);
        }
        // Light children follow the same rule, keyed by the row's LightPrefab name.
        for(int i = 0;i < m_LightChildren.Length;i++)
        {
            if(m_LightChildren[i].parent != m_LightObj.transform)
                continue;
            if(m_LightChildren[i].name == weatherDesc.LightPrefab)
                m_LightChildren[i].gameObject.SetActive(true);
            else
                m_LightChildren[i].gameObject.SetActive(false);
        }
    }
}
