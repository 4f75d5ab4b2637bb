/*
 * Serializable record pairing a car id with its box type and an open flag, set through Init.
 */
using System;

[Serializable]
public class CacheCarData
{
    public int carId;
    public CarBoxType BoxType;
    public bool IsOpen;

    public void Init(int _carId, CarBoxType boxType, bool isOpen = false)
    {
        carId = _carId;
        BoxType = boxType;
        IsOpen = isOpen;
    }
}
