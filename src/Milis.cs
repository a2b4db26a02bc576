/*
 * Runs one soldier. Start caches the Animator and AudioSource, writes 1 to the GameManager's
 * SoldierNumber and waits for Walk to bring the soldier onto its parent's position. It then scans
 * a box ahead on +x every 5 seconds and fights each collider tagged Enemy or Car in turn, clearing
 * both firing flags after each fight. Die uses the Animator cached by Start, so Start must have
 * run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Milis : MonoBehaviour
{
    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so damageMin 3 and damageMax 6 give
    /// hits of 3, 4 or 5, and equal values always give damageMin.
    /// </summary>
    public sbyte damageMin, damageMax;
    /// <summary>
    /// After each shot comes a pause drawn between speed * 0.25 and speed seconds, so speed 4 gives
    /// 1 to 4 seconds. range is the half-length of the scan box along x.
    /// </summary>
    public int speed, range;
    [Space(20f),SerializeField] private bool walkGuard;
    private bool fireGuard;


    private Animator anim;
    private AudioSource audiosource;
    [SerializeField] public ParticleSystem muzzleFlash;

    /// <summary>
    /// Draws the same box that Start scans: centre range units ahead on x, full width range*2 and
    /// depth 12, to match the half-extents range, 0.5 and 6.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(new Vector3(transform.root.position.x + range, 1, transform.root.position.z), new Vector3(range * 2, 1, 12));
    }

    /// <summary>
    /// Unity runs Start by itself, as a coroutine since it returns IEnumerator.
    /// </summary>
    IEnumerator Start()
    {
        audiosource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();

        Camera.main.GetComponent<GameManager>().SoldierNumber = 1;

        Debug.Log("hello maindeyim");

        yield return StartCoroutine(Walk());
        while (true)
        {
            Debug.Log("Enemy scanning");

            yield return new WaitForSeconds(5f);

            // Colliders are captured once per scan. With range 10 and the root at x 0, the box
            // covers x 0 to 20, y 0.5 to 1.5 and z -6 to 6.
            Collider[] colliders = Physics.OverlapBox(new Vector3(transform.root.position.x + range, 1, transform.root.position.z), new Vector3(range, 0.5f, 6));
            foreach (Collider item in colliders)
            {
                // A fight can last many seconds, so a collider from this array may already be
                // destroyed. Unity's object-to-bool test is false then, and the item is skipped.
                if (item ? item.tag == "Enemy" : false)
                {
                    Debug.Log("Enemy Detected");
                    yield return StartCoroutine(FireMilis(item));
                    anim.SetBool("FirePermission", false);
                    anim.SetBool("FireKneelPermission", false);
                }
                else if (item ? item.tag == "Car" : false)
                {
                    Debug.Log("bomb Detected");
                    yield return StartCoroutine(FireForVehicle(item));
                    anim.SetBool("FirePermission", false);
                    anim.SetBool("FireKneelPermission", false);
                }
            }
        }
    }


    IEnumerator Walk()
    {
        // The soldier moves about 5 units a second and stops within 0.01 units of the parent,
        // whose position is read again on every step.
        while (Vector3.SqrMagnitude(transform.position - transform.parent.position) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, transform.parent.position, 0.25f);
            yield return new WaitForSeconds(0.05f);
        }

        anim.SetBool("IdleKneelPermission", true);

    }   

    IEnumerator FireMilis(Collider pItem)
    {
        // The value is drawn once, so the pose stays the same for the whole fight. Values of 0.15
        // and above, about 85 percent, kneel and lower ones stand.
        float tempRandom = Random.value;
        Debug.Log("bakalım ne olacak sonunda :" + pItem);
        // Firing goes on while the enemy's ReduceHealthForMilis returns true. A false return or a
        // destroyed pItem ends the loop, and one more shot and pause are still played below.
        while (pItem ? pItem.GetComponent<EnemyMilis>().ReduceHealthForMilis((sbyte)Random.Range(damageMin, damageMax)): false)
        {

            muzzleFlash.Play();
            audiosource.Play();

            if (tempRandom >= 0.15f)
            {
                anim.SetBool("FirePermission", false);
                anim.SetBool("FireKneelPermission", true);
            }
            else
            {
                anim.SetBool("FireKneelPermission", false);
                anim.SetBool("FirePermission", true);
            }

            yield return new WaitForSeconds(Random.Range(speed * 0.25f, speed));

        }

        muzzleFlash.Play();
        audiosource.Play();

        if (tempRandom >= 0.15f)
        {
            anim.SetBool("FirePermission", false);
            anim.SetBool("FireKneelPermission", true);
        }
        else
        {
            anim.SetBool("FireKneelPermission", false);
            anim.SetBool("FirePermission", true);
        }

        yield return new WaitForSeconds(Random.Range(speed * 0.25f, speed));
    }

    /// <summary>
    /// Each shot takes one point off a vehicle. As in FireMilis, a pItem destroyed by other damage
    /// ends the fight.
    /// </summary>
    IEnumerator FireForVehicle(Collider pItem)
    {
        float tempRandom = Random.value;
        while (pItem ? pItem.GetComponent<BombCar>().ReduceHealth(1) : false)
        {

            muzzleFlash.Play();
            audiosource.Play();

            if (tempRandom >= 0.15f)
            {
                anim.SetBool("FirePermission", false);
                anim.SetBool("FireKneelPermission", true);
            }
            else
            {
                anim.SetBool("FireKneelPermission", false);
                anim.SetBool("FirePermission", true);
            }

            yield return new WaitForSeconds(Random.Range(speed * 0.25f, speed));

        }

        muzzleFlash.Play();
        audiosource.Play();

        if (tempRandom >= 0.15f)
        {
            anim.SetBool("FirePermission", false);
            anim.SetBool("FireKneelPermission", true);
        }
        else
        {
            anim.SetBool("FireKneelPermission", false);
            anim.SetBool("FirePermission", true);
        }

        yield return new WaitForSeconds(Random.Range(speed * 0.25f, speed));
    }

    public void Die()
    {
        // The tag also acts as a guard: the first call untags the object, so later calls do
        // nothing and -1 is written to SoldierNumber only once.
        if(gameObject.tag != "Untagged")
        {
            gameObject.tag = "Untagged";
            anim.SetBool("DeathPermission", true);

            Camera.main.GetComponent<GameManager>().SoldierNumber = -1;

            Destroy(gameObject, 2.5f);
        }
    }
}
