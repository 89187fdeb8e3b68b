using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One pool of PoolManager: copies of a prefab, made up front and added to when all are out.
/// </summary>
[Serializable]
public class ObjectPool
{
    public enum PoolType
    {
        FragmentSmoke,
        PowerUpFill,
        SO_TrafficLight,
        SO_DistanceBoard,
        SO_WreckBall,
        SO_IronBall,
        SO_SlantUpBeam,
        SO_SlantDownWood,
        SO_Bin,
        SO_Reel,
        SO_TrafficCone,
        Rock,
        None
    }
    public PoolType Type;
    public GameObject Prefab;
    public int Size;

    [NonSerialized]
    public List<GameObject> Objects = new List<GameObject>();
}
