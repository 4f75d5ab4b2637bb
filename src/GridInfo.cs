/*
 * Describes one road grid piece: its ids and resource, the standard size read from the grid
 * resource table, the requested size, the scale between the two, and a position set after
 * construction. OriginMapGrid and FinalMapGrid build grids from fixed arguments, and FinalMapGrid
 * takes its direction from a given grid.
 */
using UnityEngine;

public class MapGrid
{
    public int index;
    public readonly int groupId;
    public readonly int innerIndex;

    public int gridIndex;

    public E_MapGridDir dir;
    public E_MapGridAligne aligne;
    public int resId;

    public string name;
    public float width;
    public float height;
    public float length;

    public float standLength;
    public float standWidth;

    public float scaleLength;
    public float scaleWidth;

    public float scaleX;
    public float scaleZ;

    public float liftHeight;

    public Transform roadTrans;

    Vector3 _basePos;
    Vector3 _position = new Vector3();



    public MapGrid(int index, int groupId, int innerIndex, int gridIndex, int resId, E_MapGridDir dir, float width, float length = -1, float height = 0, E_MapGridAligne aligne = E_MapGridAligne.Left, float liftHeight = 0)
    {
        this.index = index; this.groupId = groupId; this.innerIndex = innerIndex;
        this.gridIndex = gridIndex;

        this.dir = dir;
        this.aligne = aligne;
        this.resId = resId;
        GridResDesc desc = Game.TableMgr.GetInstance().GetGridResDesc(this.resId);
        this.name = desc.name;
        this.standLength = desc.length;
        this.standWidth = desc.width;
        // A length or width of -1 falls back to the table's standard size, which gives a scale of
        // 1 on that axis.
        this.length = length != -1 ? length : this.standLength;
        this.width = width != -1 ? width : this.standWidth;

        // Scale is the requested size over the standard size: a length of 20 on a standard length
        // of 10 gives 2, and a width of 5 on a standard width of 10 gives 0.5.
        this.scaleLength = this.length / this.standLength;
        this.scaleWidth = this.width / this.standWidth;
        // For ForwardOrB the length runs along Z and the width along X; any other direction swaps
        // them.
        if (this.dir == E_MapGridDir.ForwardOrB)
        {
            this.scaleZ = scaleLength;
            this.scaleX = scaleWidth;
        }
        else
        {
            this.scaleX = scaleLength;
            this.scaleZ = scaleWidth;
        }

        this.height = height == -1 ? 0 : height;
        this.liftHeight = liftHeight;
    }

    /// <summary>
    /// Stores x and z in the vector that GetPosX, GetPosZ and position() read; y follows the grid's
    /// height field.
    /// </summary>
    public void SetPositon(float x, float z, float height = -1)
    {
        _position.x = x;
        _position.z = z;
        _position.y = this.height == -1 ? height : this.height;
    }

    public float GetPosX()
    {
        return _position.x;
    }

    public float GetPosZ()
    {
        return _position.z;
    }

    public Vector3 position()
    {
        return _position;
    }

}

public class OriginMapGrid : MapGrid
{
    public OriginMapGrid(E_MapGridDir dir) : base(0, 0, 0, 0, 0, dir, 0, 0, 0) { }
}

public class FinalMapGrid : MapGrid
{
    /// <summary>
    /// Uses group id 10000, resource id 0, the direction of last and the given width and length.
    /// </summary>
    public FinalMapGrid(MapGrid last, float width, float length) : base(0, 10000, 0, 0, 0, last.dir, width, length) { }
}
