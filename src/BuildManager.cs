using UnityEngine;

public class BuildManager : MonoBehaviour
{
    // true: the shop shows and the update panel hides.
    public static bool checkClick = true;
    [Header ("Số $$ của người chơi")]
    public int coin;
    public TurretToBuildPrint turretToBuild;
}
