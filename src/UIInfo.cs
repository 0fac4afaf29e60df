/*
 * Serializable holder for two integer arrays, Intac and Star.
 */
using System;
using UnityEngine;

[Serializable]
public class UIInfo
{
    public int[] Intac;
    public int[] Star;
}
