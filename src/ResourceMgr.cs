/*
 * Loads assets by folder prefix from Resources: sprites and road textures come back as the loaded
 * asset itself, while the other loaders return a new scene instance of the prefab.
 */
using UnityEngine;

public class ResourceMgr
{
    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public static GameObject LoadCar(string model)
    {
        return Instantiate("Cars/" + model);
    }

    public static RoadItem LoadRoad(string name)
    {
        return Instantiate("Road/" + name).AddMissingComponent<RoadItem>();
    }

    public static GameObject LoadEffect(string name)
    {
        return Instantiate("Effect/" + name);
    }

    public static Texture LoadRoadTexture(string name)
    {
        return Resources.Load<Texture>("RoadTexture/" + name);
    }

    public static GameObject LoadWayPoint(string name)
    {
        return Instantiate("WayPoint/" + name);
    }

    private static GameObject Instantiate(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        // A path with no prefab yields null instead of an instance.
        return prefab == null ? null : Object.Instantiate(prefab);
    }
}
