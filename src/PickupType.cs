/*
 * Names two serializable pickup kinds, where Key is stored as 0 and Door as 1.
 */
using System;

[System.Serializable]
public enum PickupType : int
{
    Key,
    Door
}
