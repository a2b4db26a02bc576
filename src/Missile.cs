/*
 * Runs an automatic missile launcher. Start scans a box every speed seconds, and when it finds the
 * first Vehicle or Car it waits for MissileTrigger to finish before scanning again. MissileTrigger
 * turns the turret toward the target, starts the smoke, and steers the rocket until it is close.
 * It then damages tagged colliders within rocketRadius and puts the rocket back in its launch
 * pose. Explosion fades the light and then hides the effect and resets it for the next shot. If
 * radarGuard is set, a coroutine spins the radar, and the scan box is drawn as a gizmo when the
 * launcher is selected.
 */
using System.Collections;
using UnityEngine;

public class Missile : MonoBehaviour
{
    public int speed;
    public int range;
    public float power;
    public float rocketRadius;

    public float rocketSpeed;
    public float rocketAngle;

    public Transform turret;
    public Transform radar;
    public Transform rocket;
    Quaternion targetRot;

    public ParticleSystem smoke;

    /// <summary>
    /// Taken from smoke in Start; MissileTrigger sets its rate to turn smoke emission on and off.
    /// </summary>
    ParticleSystem.EmissionModule emissionModule;

    [Space(20)] public Transform explosion;
    public Light explosionLight;

    [Space(20)] public bool radarGuard;

    IEnumerator RadarControl()
    {
        while (true)
        {
            // Turns 15 degrees every 0.1 s, which is about 150 degrees per second.
            radar.Rotate(0, 15, 0, Space.Self);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Set in Start and shared by the OverlapBox scan and the gizmo; both are zero until Start
    /// runs.
    /// </summary>
    Vector3 tempCenter, tempHalfExtents;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // OverlapBox takes half extents, so they are doubled here to draw the full box.
        Gizmos.DrawWireCube(tempCenter, new Vector3(tempHalfExtents.x * 2, tempHalfExtents.y * 2, tempHalfExtents.z * 2));

    }

    IEnumerator Start()
    {
        Debug.Log("maine girdi");
        emissionModule = smoke.emission;

        if (radarGuard)
        {
            StartCoroutine(RadarControl());
        }

        // The parent's name picks one of two world-space boxes, so the launcher needs a parent.
        // With range 20 under MissilePos1, the center x is 12.5 and the half width is 30, covering
        // x from -17.5 to 42.5. Otherwise the box covers x from -17.5 to 22.5.
        if (this.transform.parent.name == "MissilePos1")
        {
            tempCenter = new Vector3(-17.5f + range + 10, 1, 12.5f);
            tempHalfExtents = new Vector3(range + 10, 0.5f, 35f);
        }
        else
        {
            tempCenter = new Vector3(-17.5f + range, 1, -43);
            tempHalfExtents = new Vector3(range, 0.5f, 15);
        }

        while (true)
        {
            Debug.Log("Düşmanlar taranıyor");
            yield return new WaitForSeconds(speed);

            Collider[] colliders = Physics.OverlapBox(tempCenter, tempHalfExtents);
            foreach (Collider col in colliders)
            {
                if (col.tag == "Vehicle")
                {
                    Debug.Log("Düşman bulundu");
                    // Yielding the nested coroutine pauses scanning until the shot finishes, and
                    // break fires at most once per scan.
                    yield return StartCoroutine(MissileTrigger(col.transform));
                    break;
                }

                else if (col.tag == "Car")
                {
                    yield return StartCoroutine(MissileTrigger(col.transform));
                    break;
                }
            }
        }
    }

    IEnumerator MissileTrigger(Transform pItemTransform)
    {
        // The target's last known spot is kept, so a target destroyed by other damage during the
        // shot leaves the rocket aimed at where it was.
        Vector3 targetPosition = pItemTransform.position;

        targetRot = Quaternion.LookRotation(new Vector3(targetPosition.x, turret.position.y, targetPosition.z) - turret.position);
        // The aim is flattened to the turret's height, so only yaw changes. It turns at most 2
        // degrees every 0.05 s and follows the target while it still exists.
        while (Quaternion.Angle(turret.rotation, targetRot) > 0.05f)
        {
            if (pItemTransform != null)
                targetPosition = pItemTransform.position;
            targetRot = Quaternion.LookRotation(new Vector3(targetPosition.x, turret.position.y, targetPosition.z) - turret.position);
            turret.rotation = Quaternion.RotateTowards(turret.rotation, targetRot, 2);
            yield return new WaitForSeconds(0.05f);
        }

        // The target rotation is reset to identity; the next aim sets its own before its first
        // angle test.
        targetRot = Quaternion.Euler(0, 0, 0);

        emissionModule.rate = new ParticleSystem.MinMaxCurve(500);
        //Smoke Particles Enabled
        smoke.Play();

        yield return new WaitForSeconds(1);

        rocket.GetComponent<AudioSource>().Play();

        if (pItemTransform != null)
            targetPosition = pItemTransform.position;
        // The rocket's turn limit per step shrinks with distance: a target 65 units away gives
        // (115 - 65) * 0.1 = 5 degrees.
        rocketAngle = (115 - Vector3.Distance(this.transform.position, targetPosition)) * 0.1f;
        Debug.Log("uzaklık simdi :" + Vector3.Distance(this.transform.position, targetPosition));

        // A squared distance of 20 means the rocket stops about 4.47 units from the target.
        while (Vector3.SqrMagnitude(rocket.position - targetPosition) > 20)
        {
            Quaternion rotation = Quaternion.LookRotation(targetPosition - rocket.position);
            rocket.rotation = Quaternion.RotateTowards(rocket.rotation, rotation, rocketAngle);
            // Translate uses local space, so the rocket moves rocketSpeed along its own forward
            // each step.
            rocket.Translate(Vector3.forward * rocketSpeed);

            yield return new WaitForSeconds(0.05f);
            if (pItemTransform != null)
                targetPosition = pItemTransform.position;
        }

        //Smoke Particles disabled
        emissionModule.rate = new ParticleSystem.MinMaxCurve(0);

        // The explosion is placed at ground height 0 under the target's last position.
        explosion.position = new Vector3(targetPosition.x, 0, targetPosition.z);

        explosion.gameObject.SetActive(true);
        StartCoroutine(Explosion());

        Collider[] colliders = Physics.OverlapSphere(targetPosition, rocketRadius);
        foreach (Collider col in colliders)
        {
            if (col.tag == "Enemy")
            {
                col.GetComponent<EnemyMilis>().StopCoroutineFunction();
                Destroy(col.GetComponent<Animator>());
                col.GetComponent<Rigidbody>().isKinematic = false;
                col.GetComponent<Rigidbody>().AddExplosionForce(power, explosion.position, rocketRadius);
                col.GetComponent<EnemyMilis>().ReduceHealth();
            }
            else if (col.tag == "Vehicle")
            {
                Debug.Log("Tank patladi");
                // Damage uses the same falloff as the mine: 16 minus the distance, cast to sbyte.
                float valueHealth = 16 - Vector3.Distance(targetPosition, col.transform.position);
                col.GetComponent<MilitaryVehicle>().ReduceHealth((sbyte)valueHealth);

            }
            else if (col.tag == "Car")
            {
                Debug.Log("BombCar patladi");
                float valueHealth = 16 - Vector3.Distance(targetPosition, col.transform.position);
                col.GetComponent<BombCar>().ReduceHealth((sbyte)valueHealth);
            }
        }

        // Returns the rocket to its fixed local launch pose for the next shot.
        rocket.transform.localPosition = new Vector3(-0.7592697f, 0.5535946f, -1.140438f);
        rocket.transform.localRotation = Quaternion.Euler(0, 55, 0);
    }
    IEnumerator Explosion()
    {
        yield return new WaitForSeconds(0.3f);
        while (explosionLight.intensity > 0)
        {
            explosionLight.intensity -= 0.025f;
            yield return new WaitForSeconds(0.05f);
        }
        // Hiding the effect and restoring intensity 2 lets the same explosion be reused for later
        // shots.
        explosion.gameObject.SetActive(false);
        explosionLight.intensity = 2;
    }
}
