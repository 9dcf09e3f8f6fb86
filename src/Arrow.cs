using UnityEngine;

/// <summary>
/// An arrow on the bow. Shoot raises OnThrow and sends it to a point on the target's face; there it
/// raises OnHit with the ring (10 at the centre down to 1 at the rim) and its distance from the
/// centre, and sticks in the target, or raises OnFail when the target is not there.
/// </summary>
public class Arrow : MonoBehaviour
{
    public delegate void HitAction(int targetScore, float distance);
    public static event HitAction OnHit;
    public static event System.Action OnFail;
    public static event System.Action OnThrow;

    public float speed = 40f;
    // Seconds that a landed arrow stays; 0 keeps it.
    public float lifeTime;
    public bool isShot;

    private bool isFlying;
    private Vector3 aimPoint;
    private Transform target;

    public void Shoot(Vector3 point, Transform targetFace)
    {
        isShot = isFlying = true;
        aimPoint = point;
        target = targetFace;
        if (OnThrow != null)
            OnThrow();
    }

    void Update()
    {
        if (!isFlying)
            return;
        transform.position = Vector3.MoveTowards(transform.position, aimPoint, speed * Time.deltaTime);
        if (transform.position != aimPoint)
            return;

        // The target may have moved while the arrow flew, so the ring is measured where it is now.
        isFlying = false;
        float distance = Vector3.Distance(aimPoint, target.position);
        float radius = target.parent.GetComponent<Target>().radius;
        if (lifeTime > 0f)
            Destroy(gameObject, lifeTime);
        if (distance < radius)
        {
            transform.parent = target;
            if (OnHit != null)
                OnHit(10 - (int)(distance / radius * 10f), distance);
        }
        else if (OnFail != null)
            OnFail();
    }
}
