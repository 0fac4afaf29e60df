using UnityEngine;

public class IceTrialControll : MonoBehaviour
{
    // Length of the ice trail, set by Turret.
    public float Dir;
}
