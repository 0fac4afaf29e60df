/*
 * Holds one static flag, checkShotTurret, which starts false.
 */
using UnityEngine;

public class SoundSetting : MonoBehaviour
{
    public static bool checkShotTurret = false;
}
