/*
 * Holds an enemy's kind, health and speed. Start saves the speed so _GetSpeed can restore it after
 * a slow, and damage that brings health to zero or below destroys the enemy.
 */
using System;
using UnityEngine;

public class ENEMY : MonoBehaviour
{
    public enum Type
    {
        GROUND,
        AIR,
    }

    [Serializable]
    public struct prefabs
    {
        public Type _type;
    }

    [Header ("Đi mặt đất hay bay")]
    public prefabs prefabsType;
    [Header ("Máu và tốc độ")]
    public float heart;
    public float speed;
    public float FirtSpeed;

    void Start()
    {
        FirtSpeed = speed;
    }

    public void _GetSpeed()
    {
        speed = FirtSpeed;
    }

    public void _HeartEnemy(float dame)
    {
        heart -= dame;
        if (heart <= 0)
        {
            Destroy(gameObject);
        }
    }
}
