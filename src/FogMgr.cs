/*
 * A lazily created singleton that turns Unity's global scene fog on, with a fixed linear range and
 * a given colour, or turns it off.
 */
using UnityEngine;

public class FogMgr
{
    public FogMgr()
    {
    }
    private static FogMgr g_Instance = null;
    public static FogMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new FogMgr();
        }
        return g_Instance;
    }
    
    public void OpenFog(Color color)
    {
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        // Linear fog begins at 45 units from the camera and reaches full density at 100.
        RenderSettings.fogStartDistance = 45f;
        RenderSettings.fogEndDistance = 100f;
        RenderSettings.fogColor = color;

    }
    public void CloseFog()
    {
        RenderSettings.fog = false;
    }
}
