/*
 * Rescans tagged enemies twice a second and keeps the nearest one that matches its ground or air
 * setting and lies within range. While a target exists, each physics step turns the rotating part
 * toward it and fires in one mode: a laser line dealing damage per second, an ice effect that
 * slows and damages, or bullets on a cooldown. Muzzle effects cycle through the fire points, and
 * the shared SoundSetting.checkShotTurret flag follows whether it is shooting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Turret : MonoBehaviour
{
    [Header ("Bắn mặt đất hay không trung")]
    public prefabs _prefabs;
    /// <summary>
    /// GROUND and AIR accept only enemies of the same ENEMY type; BETWEN accepts every enemy.
    /// </summary>
    public enum type
    {
        GROUND,
        BETWEN,
        AIR,

    }

    [Serializable]
    public struct prefabs
    {
        public type _type;
    }

    
    [Header ("Tốc độ xoay nòng, tầm bắn, thời gian giữa mỗi lần bắn")]
    public float rotationSpeed;
    public float rangerShootTurret = 2f;
    public float timeFire = 0.5f;
    
 
    
    
    [Header ("Điểm quay , điểm bắn, tên mục tiêu")]
    public Transform PartRotation;
    public Transform[] firePoint;
    public string enemyTag = "Enemy";


    [Header ("Bắn đạn nào")]
    public Bullet bullet;

    [Header ("Damege Update của turet khi dùng Bullet")]
    public float DameUpdateBullet;
    [Header ("Level Update của turet")]
    public int lvTurret;

    [Header ("Hiệu ứng ở nòng súng")]
    public ParticleSystem[] _particleSystem;

    
    [Header ("Sử dụng Laze")]
    public bool useLaze;
    public LineRenderer line;
    public float dameLazePerSecons;
 
    
    [Header ("Sử dụng Ice")]
    public bool useIceSlower;
    public float speedSlow;
    public float dameIcePerSecons;
    public float TimeIceSlowNotHit;
    public IceTrialControll IceTrial;
    public ParticleSystem IceEnemy;
    /// <summary>
    /// The one ice effect instance, created on demand by _IceSlower and destroyed when the target
    /// is lost.
    /// </summary>
    private ParticleSystem IceTemp;

    [Header ("Sound")]
    public AudioClip ShootSound;
    private AudioSource soure;






    
    
    

    
    


   

    

    public Transform target;
    /// <summary>
    /// Bullet cooldown: a bullet fires when it reaches zero, and it is then reset to timeFire.
    /// </summary>
    private float timeFireCD;
    /// <summary>
    /// Advanced before each shot, so with several fire points the first shot uses index 1.
    /// </summary>
    private int numberFirePoint;
 
   
    
    /// <summary>
    /// Cleared after the sound plays once and set again only when the target is lost, so the sound
    /// plays once per engagement.
    /// </summary>
    private bool checkShoot = true;



    // Start is called before the first frame update
    void Start()
    {
        // The method is called by name, so renaming _seachTarget breaks the call without a compile
        // error.
        InvokeRepeating("_seachTarget", 0f, 0.5f);
        soure = GetComponent<AudioSource>();

        timeFireCD = timeFire;
        if (useIceSlower)
        {
            IceTrial.gameObject.SetActive(false);
        }
        for (int i = 0 ; i < firePoint.Length; i++)
        {
            _particleSystem[i].Stop();
        }




    }





    /// <summary>
    /// Every tagged object must carry an ENEMY component, because its type is read without a null
    /// check.
    /// </summary>
    void _seachTarget()
    {
        GameObject[] listEnemy = GameObject.FindGameObjectsWithTag(enemyTag);
        float shorteDistance = Mathf.Infinity;
        GameObject nearestEnemy = null;
        foreach (GameObject enemy in listEnemy)
        {
            ENEMY whatType = enemy.GetComponent<ENEMY>();
            if ((_prefabs._type == type.GROUND && whatType.prefabsType._type == ENEMY.Type.GROUND) || (_prefabs._type == type.AIR && whatType.prefabsType._type == ENEMY.Type.AIR) || _prefabs._type == type.BETWEN)
            {
                float distanceToEnemy = Vector3.Distance(transform.position, enemy.transform.position);
                if (distanceToEnemy < shorteDistance)
                {
                    shorteDistance = distanceToEnemy;
                    nearestEnemy = enemy;
                    // A restore timer starts for each enemy that becomes the running nearest while
                    // already below FirtSpeed, and this repeats on later scans.
                    if (useIceSlower)
                    {
                        
                        if (whatType.speed < whatType.FirtSpeed)
                        {
                            StartCoroutine(_TimeSlowTarget(whatType));
                        }
                        
                        
                    }
                    


                }
            }

            


        }
        // Range is checked only after the nearest is found: with range 2 and enemies at 1.5 and 3,
        // the one at 1.5 is the target; if the nearest is at 3, the target is cleared.
        if (nearestEnemy != null && shorteDistance <= rangerShootTurret)
        {
            target = nearestEnemy.transform;
        }
        else
        {
            target = null;
        }





    }

    IEnumerator _TimeSlowTarget(ENEMY _e)
    {
        // After TimeIceSlowNotHit seconds the enemy's speed is restored through _GetSpeed, unless
        // it is still being frozen.
        yield return new WaitForSeconds(TimeIceSlowNotHit);
        if (_e != null && target != _e.transform) _e._GetSpeed();

    }


    /// <summary>
    /// Time.deltaTime here is the fixed timestep, so the per-second damage and the cooldown scale
    /// by physics steps.
    /// </summary>
    void FixedUpdate()
    {

        if (target == null)
        {
            SoundSetting.checkShotTurret = false;
            if (checkShoot == false)
            {
                checkShoot = true;
            }
            if (soure.isPlaying)
            {
                soure.Stop();
            }
            
            // Undoes the active mode's visuals: the laser line is hidden, or the ice effect is
            // destroyed and its trail hidden.
            if (useLaze)
            {
                _StopEffectFirePoint();
                line.gameObject.SetActive(false);
            }
            else if(useIceSlower)
            {
                _StopEffectFirePoint();
                if (IceTemp != null)
                {
                    Destroy(IceTemp.gameObject);
                }
                IceTrial.gameObject.SetActive(false);
            }
            else
            {
                _StopEffectFirePoint();
            }

            return;
        }
        _TurretRotation();
        _ShortTarget();





    }


    void _StopEffectFirePoint()
    {
        for (int i = 0; i < firePoint.Length; i++)
        {
            _particleSystem[i].Stop();
        }
    }






    void _TurretRotation()
    {
        Vector3 dir = target.position - transform.position;
        Quaternion lookRoation = Quaternion.LookRotation(dir);

        // Each step turns a fraction rotationSpeed × delta of the remaining angle, e.g. 10 × 0.02
        // = 0.2, clamped at 1; only the yaw is kept, so the part stays level.
        Vector3 rotation = Quaternion.Lerp(PartRotation.rotation, lookRoation, rotationSpeed * Time.deltaTime).eulerAngles;
        PartRotation.rotation = Quaternion.Euler(0f, rotation.y, 0f);
    }


    public void _ShortTarget()
    {
        SoundSetting.checkShotTurret = true;

        // Advances to the next fire point first, then plays its effect and stops the previous one.
        _checkPointFireAndEffect();
        // On a wrap to 0, the previous effect is the last point's; with three points the shot
        // order is 1, 2, 0, 1.
        if (numberFirePoint != 0)
        {
            _particleSystem[numberFirePoint].Play();
            _particleSystem[numberFirePoint - 1].Stop();
        }
        else
        {
            _particleSystem[numberFirePoint].Play();
            if (firePoint.Length > 1) _particleSystem[firePoint.Length - 1].Stop();
        }

        if (checkShoot)
        {
            _PlaySound();
            checkShoot = false;
        }
        
        







        timeFireCD -= Time.deltaTime;
        // Laser and ice deal continuous damage and return before the bullet check, so timeFireCD
        // only gates bullets.
        if (useLaze)
        {
            _Laze();
            return;
        }
        else if (useIceSlower)
        {
            _IceSlower();
            return;
        }
        if (timeFireCD <= 0f)
        {
            _UseBullet();

        }

    

    }

   






    public void _PlaySound()
    {
        soure.PlayOneShot(ShootSound);

    }








   
    
    
    
    


    public void _IceSlower()
    {
        if (IceTemp == null)
        {
            IceTemp = Instantiate(IceEnemy, target.position + Vector3.one * 1.5f, Quaternion.identity);
        }
        IceTemp.transform.position = target.position;
        IceTrial.Dir = Vector3.Distance(transform.position, target.position) - 25f;
        IceTrial.gameObject.SetActive(true);
        ENEMY enemySlow = target.GetComponent<ENEMY>();
        // Speed is lowered by speedSlow every physics step while above it; else it is set to 0.
        if (enemySlow.speed > speedSlow)
        {
            // Example: speed 5 with speedSlow 2 becomes 3, then 1, then 0, since 1 is not above 2.
            enemySlow.speed -= speedSlow;
        }
        else
        {
            enemySlow.speed = 0;
        }

        enemySlow._HeartEnemy(dameIcePerSecons * Time.deltaTime);

    }



















    void _UseBullet()
    {
        Bullet bulletGO = Instantiate(bullet, firePoint[numberFirePoint].position, firePoint[numberFirePoint].rotation);
        // Level 3 with DameUpdateBullet 5 gives a bonus of 15.
        bulletGO.dameUpdateBullet = lvTurret * DameUpdateBullet;
        bulletGO._seeTarget(target);
        
        

        timeFireCD = timeFire;

        
        
    }






    void _Laze()
    {
        line.gameObject.SetActive(true);
        // The beam always starts at the first fire point, whichever point the cycle is on.
        line.SetPosition(0, firePoint[0].position);
        line.SetPosition(1, target.position);

        ENEMY deameEnemy = target.GetComponent<ENEMY>();
        deameEnemy._HeartEnemy(dameLazePerSecons * Time.deltaTime);







    }





    void _checkPointFireAndEffect()
    {
        // With a single fire point the index stays 0.
        if (numberFirePoint >= firePoint.Length - 1)
        {
            numberFirePoint = 0;
        }
        else
        {
            numberFirePoint++;

        }

        
    }




    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, rangerShootTurret);

    }






}
