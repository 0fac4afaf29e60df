using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public BuildManager buildManager;
    public TurretToBuildPrint[] turrets;

    // Shop button: the next empty node clicked builds this turret.
    public void _SelectTurret(int index)
    {
        buildManager.turretToBuild = turrets[index];
    }
}
