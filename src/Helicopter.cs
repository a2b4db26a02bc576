/*
 * Runs one helicopter strike, from a single tap until the helicopter removes itself. Start parents
 * the blinking description to the canvas, then waits in WaitForKeyDown for a left-click or tap
 * whose ray hits a collider. The hit picks either a tracked target transform or a fixed ground
 * point, and that choice decides which crosshair and missile coroutines run. Once the crosshair
 * has shrunk, the first rocket homes in, explodes and damages tagged objects within 15 units,
 * while the second rocket only flies. At the same moment Move, RotateProp and Fire carry the
 * helicopter 175 units ahead with gun tracers until it is destroyed. The coroutines share
 * targetTransform, targetPos and the two guard flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Helicopter : MonoBehaviour
{
    public Transform propTransform;
    public Transform  miniPropTransform;
    public Transform miniGun;
    public Transform crosshair;
    public Transform description;
    public AudioClip motorSound;

    [Space(20)]
    public Transform rocket;
    public ParticleSystem smoke;
    /// <summary>
    /// Cached in Start from smoke; setting its rate to zero when the rocket arrives stops new smoke
    /// particles.
    /// </summary>
    ParticleSystem.EmissionModule emissionModule;
    public Transform rocket2;
    public ParticleSystem smoke2;
    /// <summary>
    /// Cached in Start from smoke2 and zeroed the same way when the second rocket arrives.
    /// </summary>
    ParticleSystem.EmissionModule emissionModule2;

    public Transform explosion;
    public Light explosionLight;

    /// <summary>
    /// Set only when the tap hits an object tagged Vehicle or Car. It compares equal to null once
    /// that object is destroyed, so every reader checks it before copying its position.
    /// </summary>
    Transform targetTransform;
    /// <summary>
    /// Aim point shared by the crosshair, the gun and both rockets. It holds either a ground point
    /// with y set to 0 or the tracked target's latest position.
    /// </summary>
    Vector3 targetPos;
    Quaternion targetRot;
    /// <summary>
    /// Point 175 units ahead along the heading chosen at the tap; Move flies there and then
    /// destroys the helicopter.
    /// </summary>
    Vector3 finish;
    /// <summary>
    /// Cleared by the first rocket's hit on a tracked target, which ends CrosshairFollowVehicle and
    /// removes the crosshair.
    /// </summary>
    bool crossTargetGuard = true;
    /// <summary>
    /// Cleared once a target is chosen. Description then finishes its current blink cycle before
    /// destroying the description.
    /// </summary>
    bool descriptionGuard = true;
    /// <summary>
    /// Turns both propellers by 100 degrees every 0.15 seconds, a stepped spin that runs until the
    /// object is destroyed.
    /// </summary>
    IEnumerator RotateProp()
    {
        while(true)
        {
            propTransform.Rotate(Vector3.up * 100);
            miniPropTransform.Rotate(Vector3.back * 100);
            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// Starts 2 seconds after launch and fires three bursts. Each burst plays the gun sound once,
    /// flashes the tracer ten times at 0.05 seconds per flash and pauses one second, so the gun is
    /// done about 6.5 seconds in.
    /// </summary>
    IEnumerator Fire()
    {
        yield return new WaitForSeconds(2);

        for(int i = 0; i < 3; i++)
        {
            miniGun.GetComponent<AudioSource>().Play();
            for(int j = 0; j < 10; j++)
            {
                // The gun re-aims before each flash, so a moving tracked target stays in its line;
                // without a tracked target it aims at the fixed point.
                if (targetTransform != null)
                    miniGun.LookAt(targetTransform);
                else
                    miniGun.LookAt(targetPos);

                // Stretching the line's second point 300 along z shows the tracer, and collapsing
                // it to zero hides it again.
                miniGun.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 300));
                yield return new WaitForSeconds(0.025f);
                miniGun.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
                yield return new WaitForSeconds(0.025f);
            }
            yield return new WaitForSeconds(1);
        }
    }
    IEnumerator Move()
    {
        GetComponent<AudioSource>().clip = motorSound;
        GetComponent<AudioSource>().volume = 1;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
        // Steps 0.75 units every 0.05 seconds, about 15 units a second, so the 175-unit run takes
        // roughly 11.7 seconds. The squared-distance check ends the loop once MoveTowards lands on
        // finish.
        while(Vector3.SqrMagnitude(transform.position - finish) > 0.001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, finish, 0.75f);
            yield return new WaitForSeconds(0.05f);
        }

        // Removing the helicopter also stops any of its coroutines still running, such as
        // RotateProp.
        Destroy(gameObject);
    }

    IEnumerator Start()
    {
        emissionModule = smoke.emission;
        emissionModule2 = smoke2.emission;
        // Setting the parent keeps the world scale, so the local scale is reset to 1 to size the
        // description in canvas units.
        description.parent = GameObject.Find("Canvas").transform;
        description.localScale = new Vector3(1, 1, 1);
        StartCoroutine(Description());
        // Waiting here holds Move, RotateProp and Fire back until a target is picked and its
        // crosshair has finished shrinking.
        yield return StartCoroutine(WaitForKeyDown());
        StartCoroutine(Move());
        StartCoroutine(RotateProp());
        StartCoroutine(Fire());
    }

    IEnumerator WaitForKeyDown()
    {
        // GetKeyDown is true only in the frame the button goes down, so the loop yields one frame
        // at a time to catch it.
        while (!Input.GetKeyDown(KeyCode.Mouse0))
        {
            Debug.Log("IEnumerator içindeyim");
            yield return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only a tap whose ray hits a collider ends the wait; Start then starts Move with finish
        // set toward the chosen target.
        if (Physics.Raycast(ray, out hit))
        {

            // Vehicle and Car hits are tracked by transform, so the crosshair and rockets follow
            // them as they move.
            if (hit.transform.tag == "Vehicle" || hit.transform.tag == "Car")
            {
                Debug.Log("TARGET (vehicle)");

                targetTransform = hit.transform;
                descriptionGuard = false;
                yield return StartCoroutine(CrosshairForTransform());
                StartCoroutine(MissileTriggerForTransform());
                StartCoroutine(MissileTriggerTwoForTransform());
                // The target may already be destroyed after the crosshair wait; the last position
                // stored by CrosshairFollowVehicle is then used.
                if (targetTransform != null)
                    targetPos = targetTransform.position;
                // The look point keeps the helicopter's own height, so it turns only about the
                // vertical axis and the 175-unit run stays level and passes over the target.
                transform.rotation = Quaternion.LookRotation(new Vector3(targetPos.x, transform.position.y, targetPos.z) - transform.position);
                finish = transform.position + transform.forward * 175;
            }

            else
            {
                // A ground hit is flattened to y of 0, so the rockets and explosion aim at ground
                // level below the hit point.
                targetPos = new Vector3(hit.point.x, 0, hit.point.z);
                descriptionGuard = false;
                yield return StartCoroutine(CrosshairForVector3());
                StartCoroutine(MissileTriggerForVector3());
                StartCoroutine(MissileTriggerTwoForVector3());
                transform.rotation = Quaternion.LookRotation(new Vector3(targetPos.x, transform.position.y, targetPos.z) - transform.position);
                finish = transform.position + transform.forward * 175;
            }
        }
        else
        {
            // A tap whose ray hits no collider is ignored, and the next tap is waited for.
            yield return null;
            yield return StartCoroutine(WaitForKeyDown());
        }
    }
    /// <summary>
    /// Shows the description for one second, then moves it 700 units aside for half a second,
    /// repeating until a target is chosen.
    /// </summary>
    IEnumerator Description()
    {
        while(descriptionGuard)
        {
            description.localPosition = new Vector3(0, -30, 0);
            yield return new WaitForSeconds(1);
            description.localPosition = new Vector3(700, -30, 0);
            yield return new WaitForSeconds(0.5f);
        }
        Destroy(description.gameObject);
    }

    /// <summary>
    /// Pins the crosshair to the tracked target and shrinks it 5 units every 0.05 seconds until its
    /// width is 50 or less. A 150-wide crosshair takes 20 steps, one second, before the fixed
    /// two-second pause.
    /// </summary>
    IEnumerator CrosshairForTransform()
    {
        crosshair.parent = GameObject.Find("Canvas").transform;

        crosshair.localScale = new Vector3(1, 1, 1);
        RectTransform rt = crosshair.GetComponent<RectTransform>();

        StartCoroutine(CrosshairFollowVehicle());
        // Plays whatever clip the helicopter's source holds before Move swaps in motorSound;
        // clearing loop afterwards lets that clip end on its own.
        GetComponent<AudioSource>().Play();
        while (rt.sizeDelta.x > 50)
        {
            rt.sizeDelta = new Vector2(rt.sizeDelta.x - 5, rt.sizeDelta.y - 5);
            yield return new WaitForSeconds(0.05f);
        }

        GetComponent<AudioSource>().loop = false;

        yield return new WaitForSeconds(2);
    }

    IEnumerator CrosshairFollowVehicle()
    {
        while(crossTargetGuard)
        {
            // targetPos keeps the target's last known spot: when other damage destroys the target
            // during the strike, the crosshair and the rockets go on to where it was.
            if (targetTransform != null)
                targetPos = targetTransform.position;
            // The crosshair is a canvas element, so the world point is converted to screen
            // coordinates every 0.05 seconds.
            crosshair.position = Camera.main.WorldToScreenPoint(targetPos);
            yield return new WaitForSeconds(0.05f);
        }
        Destroy(crosshair.gameObject);
    }

    /// <summary>
    /// Same shrink as for a tracked target, but the crosshair is placed only once because the
    /// ground point does not move; MissileTriggerForVector3 destroys it.
    /// </summary>
    IEnumerator CrosshairForVector3()
    {
        crosshair.parent = GameObject.Find("Canvas").transform;

        crosshair.localScale = new Vector3(1, 1, 1);
        RectTransform rt = crosshair.GetComponent<RectTransform>();

        crosshair.position = Camera.main.WorldToScreenPoint(targetPos);

        while (rt.sizeDelta.x > 50)
        {
            rt.sizeDelta = new Vector2(rt.sizeDelta.x - 5, rt.sizeDelta.y - 5);
            yield return new WaitForSeconds(0.05f);
        }
        
        yield return new WaitForSeconds(2);
    }

    /// <summary>
    /// Shows the first rocket after one second and launches it half a second later by unparenting
    /// it, so it no longer moves with the helicopter.
    /// </summary>
    IEnumerator MissileTriggerForTransform()
    {
        yield return new WaitForSeconds(1);

        rocket.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        rocket.transform.parent = null;
        transform.GetChild(0).GetComponent<AudioSource>().Play();

        if (targetTransform != null)
            targetPos = targetTransform.position;
        // Each 0.05-second step turns the rocket at most 15 degrees toward the target and moves it
        // 2 units forward. It counts as a hit within the square root of 20, about 4.5 units, and a
        // tracked target's position is refreshed after each step.
        while (Vector3.SqrMagnitude(rocket.position - targetPos) > 20)
        {
            Debug.Log("hp niye girmiyorum ulan1");
            Quaternion rotation = Quaternion.LookRotation(targetPos - rocket.position);
            rocket.rotation = Quaternion.RotateTowards(rocket.rotation, rotation, 15);
            rocket.Translate(Vector3.forward * 2);
            yield return new WaitForSeconds(0.05f);
            if (targetTransform != null)
                targetPos = targetTransform.position;
        }

        emissionModule.rate = new ParticleSystem.MinMaxCurve(0);
        // Ends CrosshairFollowVehicle, which destroys the crosshair on its next pass.
        crossTargetGuard = false;
        Destroy(rocket.gameObject);
        explosion.parent = null;
        // The blast is placed on the ground below the target, matching the y of 0 used for ground
        // points.
        explosion.position = new Vector3(targetPos.x, 0, targetPos.z);
        explosion.gameObject.SetActive(true);
        StartCoroutine(Explosion());


        // Each collider within 15 units of the aim point is handled by its tag; colliders with
        // other tags are skipped.
        Collider[] colliders = Physics.OverlapSphere(targetPos, 15);
        foreach (Collider x in colliders)
        {
            if(x.tag == "Enemy")
            {
                x.GetComponent<EnemyMilis>().StopCoroutineFunction();
                // Removing the Animator and making the body non-kinematic lets physics throw the
                // soldier with the explosion force.
                Destroy(x.GetComponent<Animator>());
                x.GetComponent<Rigidbody>().isKinematic = false;
                x.GetComponent<Rigidbody>().AddExplosionForce(15000, explosion.position, 15, 2.5f);
                x.GetComponent<EnemyMilis>().ReduceHealth();
            }

            else if(x.tag == "Vehicle")
            {
                Debug.Log("vehicle patladi");
                // Damage falls with distance. A vehicle whose pivot is 3.6 units from the aim
                // point gets 16 - 3.6 = 12.4, truncated to 12 by the sbyte cast.
                float disForce = 16 - Vector3.Distance(targetPos, x.transform.position);
                x.GetComponent<MilitaryVehicle>().ReduceHealth((sbyte)disForce);
            }

            else if(x.tag == "Car")
            {
                Debug.Log("BombCar patladi");
                float disForce = 16 - Vector3.Distance(targetPos, x.transform.position);
                x.GetComponent<BombCar>().ReduceHealth((sbyte)disForce);
            }
        }

    }

    /// <summary>
    /// Follows the first rocket half a second later along the same homing loop, but only stops its
    /// smoke and removes itself; the blast and damage come from the first rocket alone.
    /// </summary>
    IEnumerator MissileTriggerTwoForTransform()
    {
        yield return new WaitForSeconds(1.5f);
        rocket2.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        rocket2.transform.parent = null;
        transform.GetChild(0).GetComponent<AudioSource>().Play();

        if (targetTransform != null)
            targetPos = targetTransform.position;
        while (Vector3.SqrMagnitude(rocket2.position - targetPos) > 20)
        {
            Quaternion rotation = Quaternion.LookRotation(targetPos - rocket2.position);
            rocket2.rotation = Quaternion.RotateTowards(rocket2.rotation, rotation, 15);
            rocket2.Translate(Vector3.forward * 2);
            yield return new WaitForSeconds(0.05f);
            if (targetTransform != null)
                targetPos = targetTransform.position;
        }

        emissionModule2.rate = new ParticleSystem.MinMaxCurve(0);
        Destroy(rocket2.gameObject);
    }

    /// <summary>
    /// Same launch and homing as the tracked case, but targetPos stays fixed, so the rocket only
    /// steers toward the ground point.
    /// </summary>
    IEnumerator MissileTriggerForVector3()
    {
        yield return new WaitForSeconds(1);
        rocket.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        rocket.transform.parent = null;
        transform.GetChild(0).GetComponent<AudioSource>().Play();

        while (Vector3.SqrMagnitude(rocket.position - targetPos) > 20)
        {
            Debug.Log("hp niye girmiyorum ulan1");
            Quaternion rotation = Quaternion.LookRotation(targetPos - rocket.position);
            rocket.rotation = Quaternion.RotateTowards(rocket.rotation, rotation, 15);
            rocket.Translate(Vector3.forward * 2);
            yield return new WaitForSeconds(0.05f);
        }

        emissionModule.rate = new ParticleSystem.MinMaxCurve(0);
        // This path has no follow loop, so the crosshair is removed here when the rocket arrives.
        Destroy(crosshair.gameObject);
        Destroy(rocket.gameObject);
        explosion.parent = null;
        explosion.position = targetPos;
        explosion.gameObject.SetActive(true);
        StartCoroutine(Explosion());


        Collider[] colliders = Physics.OverlapSphere(targetPos, 15);
        foreach (Collider x in colliders)
        {
            if (x.tag == "Enemy")
            {
                x.GetComponent<EnemyMilis>().StopCoroutineFunction();
                Destroy(x.GetComponent<Animator>());
                x.GetComponent<Rigidbody>().isKinematic = false;
                x.GetComponent<Rigidbody>().AddExplosionForce(15000, targetPos, 15, 2.5f);
                x.GetComponent<EnemyMilis>().ReduceHealth();
            }

            else if (x.tag == "Vehicle")
            {
                Debug.Log("Tank patladi");
                float disForce = 16 - Vector3.Distance(targetPos, x.transform.position);
                x.GetComponent<MilitaryVehicle>().ReduceHealth((sbyte)disForce);
            }

            else if (x.tag == "Car")
            {
                Debug.Log("BombCar patladi");
                float disForce = 16 - Vector3.Distance(targetPos, x.transform.position);
                x.GetComponent<BombCar>().ReduceHealth((sbyte)disForce);
            }
        }
    }

    /// <summary>
    /// Mirrors MissileTriggerTwoForTransform with a fixed aim point; this rocket deals no damage
    /// either.
    /// </summary>
    IEnumerator MissileTriggerTwoForVector3()
    {
        yield return new WaitForSeconds(1.5f);
        rocket2.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        rocket2.transform.parent = null;
        transform.GetChild(0).GetComponent<AudioSource>().Play();

        while (Vector3.SqrMagnitude(rocket2.position - targetPos) > 20)
        {
            Quaternion rotation = Quaternion.LookRotation(targetPos - rocket2.position);
            rocket2.rotation = Quaternion.RotateTowards(rocket2.rotation, rotation, 15);
            rocket2.Translate(Vector3.forward * 2);
            yield return new WaitForSeconds(0.05f);
        }

        emissionModule2.rate = new ParticleSystem.MinMaxCurve(0);
        Destroy(rocket2.gameObject);
    }

    /// <summary>
    /// After 0.3 seconds the light dims by 0.025 every 0.05 seconds. An intensity of 2 takes 80
    /// steps, four seconds, before the explosion object is destroyed.
    /// </summary>
    IEnumerator Explosion()
    {
        yield return new WaitForSeconds(0.3f);
        while (explosionLight.intensity > 0)
        {
            explosionLight.intensity -= 0.025f;
            yield return new WaitForSeconds(0.05f);
        }

        Destroy(explosion.gameObject);
    }



}
