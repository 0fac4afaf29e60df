/*
 * Serializable build data for a turret: level prefabs, name, base range and its increase per
 * upgrade, build and upgrade prices, and a placement offset.
 */
using System;
using UnityEngine;

[Serializable]
public class TurretToBuildPrint
{
    public GameObject[] prefabsUpdate;
    [Header ("Tên Turret")]
    public string nameTuret;
    [Header ("Tầm bắn của turret")]
    public float DrawRangerShootTurret;
    [Header ("Tầm bắn mỗi lần nâng cấp")]
    public float UpdateDrawRangerShootTurret;
    [Header ("Số $$ để Build turret ban đầu")]
    public int coin;
    [Header ("Số $$ cần để update turret")]
    public int coinUpdate;
    [Header ("Điều chỉnh vị trí khi Build ra turret")]
    public Vector3 posTurret;


}
