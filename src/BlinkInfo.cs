/*
 * Serializable record pairing a string key with a five-slot color array.
 */
using UnityEngine;

[System.Serializable]
public class BlinkInfo 
{
    public UnityEngine.Color[] colors = new Color[5];
    public string key = string.Empty;
}
