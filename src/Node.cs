/*
 * Keeps one build spot. A click while it is empty pays for and builds the shop item BuildManager
 * holds; a click while it is built opens the update panel on it. _UpdageTurret swaps in the next
 * level's prefab, and _SellTurret refunds half of all coins spent and empties the spot.
 * CointTotal, CointUpdate and lvUpdate carry the spending and level between these calls.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
    public BuildManager buildManager;
    public UpdateAndSell updateAndSell;
    [Header ("Turret đang đặt ở đây")]
    public TurretToBuildPrint turetUpdage;
    public GameObject turret;
    [Header ("Tổng $$ đã trả, $$ lần update tới")]
    public int CointTotal;
    public int CointUpdate;
    public bool MaxUpdageTurret;
    private int lvUpdate;

    void OnMouseDown()
    {
        if (turret != null)
        {
            BuildManager.checkClick = false;
            updateAndSell._GetSelectNode(this);
            return;
        }
        BuildManager.checkClick = true;
        TurretToBuildPrint turretToBuild = buildManager.turretToBuild;
        // With no selection or too few coins, the node and the coins stay unchanged.
        if (turretToBuild == null || buildManager.coin < turretToBuild.coin)
        {
            return;
        }
        buildManager.coin -= turretToBuild.coin;
        turetUpdage = turretToBuild;
        CointTotal = turretToBuild.coin;
        CointUpdate = 0;
        lvUpdate = 0;
        _BuildTurret();
    }

    public void _UpdageTurret()
    {
        // The same cost that UpdateAndSell shows: coinUpdate until the first upgrade.
        int cost = CointUpdate == 0 ? turetUpdage.coinUpdate : CointUpdate;
        if (MaxUpdageTurret || buildManager.coin < cost)
        {
            return;
        }
        buildManager.coin -= cost;
        CointTotal += cost;
        // For the gun, upgrades cost 50 and then 100, while CointTotal goes 100, 150, 250.
        CointUpdate = cost + turetUpdage.coinUpdate;
        lvUpdate++;
        Destroy(turret);
        _BuildTurret();
    }

    void _BuildTurret()
    {
        turret = Instantiate(turetUpdage.prefabsUpdate[lvUpdate], transform.position + turetUpdage.posTurret, Quaternion.identity);
        // Items with one prefab are at max as soon as they are built.
        MaxUpdageTurret = lvUpdate == turetUpdage.prefabsUpdate.Length - 1;
    }

    public void _SellTurret()
    {
        // Integer half, so a total of 250 returns 125.
        buildManager.coin += CointTotal / 2;
        Destroy(turret);
        turret = null;
        BuildManager.checkClick = true;
    }
}
