/*
 * Moves a bullet toward the target given by _seeTarget at speed units per second. Once the target
 * is within this frame's travel, it deals dame plus dameUpdateBullet and destroys itself. With no
 * target, or a destroyed one, it destroys itself without dealing damage.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 20f;
    public float dame = 10f;
    public float dameUpdateBullet;
    private Transform target;

    public void _seeTarget(Transform _target)
    {
        target = _target;
    }

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 dir = target.position - transform.position;
        float distanceThisFrame = speed * Time.deltaTime;
        if (dir.magnitude <= distanceThisFrame)
        {
            _HitTarget();
            return;
        }
        transform.Translate(dir.normalized * distanceThisFrame, Space.World);
    }

    void _HitTarget()
    {
        target.GetComponent<ENEMY>()._HeartEnemy(dame + dameUpdateBullet);
        Destroy(gameObject);
    }
}
