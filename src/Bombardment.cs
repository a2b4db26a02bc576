/*
 * Runs a three-bomb air strike: a blinking hint waits for a tap, the tapped point becomes this
 * object's position, and a crosshair shrinks over it on screen. After a 5 s pause the bombs drop
 * one second apart, each falling to y = 0, exploding, and damaging what lies within bombRadius
 * according to its tag. The crosshair is removed one second after the third drop starts, and the
 * whole strike object three seconds after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Bombardment : MonoBehaviour
{
    

    public Transform[]  childTransforms;
    public Transform crosshair, description;

    [Space(20)]
    public float damage;
    public float bombRadius;

    [Space(20)]
    public Transform[] explosions;
    public Light[] explosionLights;
    public AudioClip[] bombSounds;

    bool descriptionGuard = true;
   
    IEnumerator Description()
    {
        while(descriptionGuard)
        {
            // The hint shows for 1 s, then moves to x = 700 for 0.5 s; the guard is read only at
            // the top of the loop, so a cycle already under way finishes before the hint is
            // destroyed.
            description.localPosition = new Vector3(0, -30, 0);
            yield return new WaitForSeconds(1f);
            description.localPosition = new Vector3(700, -30, 0);
            yield return new WaitForSeconds(0.5f);
        }

        Destroy(description.gameObject);
    }

    IEnumerator WaitForKeyDown()
    {
        while (!Input.GetKeyDown(KeyCode.Mouse0))
        {
            Debug.Log("IEnumerator içindeyim");
            yield return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if( Physics.Raycast(ray, out hit))
        {
            transform.position = hit.point;
            // Clearing the guard ends the blink loop, which then destroys the description.
            descriptionGuard = false;
        }
        else
        {
            // A tap whose ray hits no collider is ignored, and the next tap is waited for.
            yield return null;
            yield return StartCoroutine(WaitForKeyDown());
        }

    }


    IEnumerator Start()
    {
        description.parent = GameObject.Find("Canvas").transform;
        description.localScale = new Vector3(1, 1, 1);
        StartCoroutine(Description());

        yield return StartCoroutine(WaitForKeyDown());


        crosshair.parent = GameObject.Find("Canvas").transform;
        crosshair.localScale = new Vector3(1, 1, 1);


        RectTransform rt = crosshair.GetComponent<RectTransform>();
        // The crosshair's screen position is computed once, so it does not follow the point if the
        // camera moves afterwards.
        crosshair.position = Camera.main.WorldToScreenPoint(transform.position);

        // Width and height shrink by 5 every 0.05 s until width is 50 or less; starting from 100
        // that takes 10 steps, 0.5 s.
        while(rt.sizeDelta.x > 50)
        {
            rt.sizeDelta = new Vector2(rt.sizeDelta.x - 5, rt.sizeDelta.y - 5);

            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(5);

        for (sbyte i = 0; i < 3; i ++)
        {
            StartCoroutine(Bomb(i));
            yield return new WaitForSeconds(1f);
        }
        Destroy(crosshair.gameObject);
        yield return new WaitForSeconds(3f);
        // Destroying this object also stops any of its coroutines still running, such as a bomb
        // still falling or a light still fading.
        Destroy(this.gameObject);
    }


    IEnumerator Bomb(sbyte pBombIndex)
    {
        childTransforms[pBombIndex].gameObject.SetActive(true);
        childTransforms[pBombIndex].GetComponent<AudioSource>().Play();
        // The bomb keeps its x and z and descends 0.75 units per 0.05 s step while its first child
        // spins 20 degrees each step.
        while (  (childTransforms[pBombIndex].position - new Vector3(childTransforms[pBombIndex].position.x, 0, childTransforms[pBombIndex].position.z)).sqrMagnitude > 0.0001f)
        {
            childTransforms[pBombIndex].GetChild(0).Rotate(Vector3.forward * 20);
            childTransforms[pBombIndex].position = Vector3.MoveTowards(childTransforms[pBombIndex].position, new Vector3(childTransforms[pBombIndex].position.x, 0, childTransforms[pBombIndex].position.z), 0.75f);

            yield return new WaitForSeconds(0.05f);
        }
        explosions[pBombIndex].gameObject.SetActive(true);
        childTransforms[pBombIndex].GetChild(0).gameObject.SetActive(false);
        childTransforms[pBombIndex].GetComponent<AudioSource>().clip = bombSounds[1];
        childTransforms[pBombIndex].GetComponent<AudioSource>().Play();

        // Each bomb fades its own light and then disables its own child.
        StartCoroutine(Explosion(pBombIndex));


        //Grenade Explosion Effect
        Vector3 bombOrigin = childTransforms[pBombIndex].position;
        // Hits are handled by tag; a collider with none of the three tags is left alone.
        Collider[] colliders = Physics.OverlapSphere(bombOrigin, bombRadius);
        foreach (Collider hit in colliders)
        {
            if (hit.tag == "Enemy")
            { // Look for an EnemyMilis script.
                hit.GetComponent<EnemyMilis>().StopCoroutineFunction();
                Destroy(hit.GetComponent<Animator>());
                // Making the body non-kinematic after removing the Animator lets the explosion
                // force actually move it.
                hit.GetComponent<Rigidbody>().isKinematic = false;
                hit.GetComponent<Rigidbody>().AddExplosionForce(damage, bombOrigin, bombRadius);
                hit.GetComponent<EnemyMilis>().ReduceHealth();
            }
            else if(hit.tag == "Vehicle")
            {
                Debug.Log("Tank patladi");
                // Damage falls off with distance and the cast truncates: a vehicle 4.5 units away
                // takes 16 - 4.5 = 11.5, passed as 11.
                float valueHealth = 16 - Vector3.Distance(bombOrigin, hit.transform.position);
                hit.GetComponent<MilitaryVehicle>().ReduceHealth((sbyte)valueHealth);
            }
            else if (hit.tag == "Car")
            {
                Debug.Log("BombCar patladi");
                float valueHealth = 16 - Vector3.Distance(bombOrigin, hit.transform.position);
                hit.GetComponent<BombCar>().ReduceHealth((sbyte)valueHealth);
            }
        }
    }



    IEnumerator Explosion(int pExplosionIndex)
    {
        yield return new WaitForSeconds(0.3f);
        while (explosionLights[pExplosionIndex].intensity > 0)
        {
            explosionLights[pExplosionIndex].intensity -= 0.025f;

            yield return new WaitForSeconds(0.05f);
        }
        transform.GetChild(pExplosionIndex).gameObject.SetActive(false);
    }
    
}
