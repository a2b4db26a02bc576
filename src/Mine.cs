/*
 * Places a mine where the player first clicks on a collider, then detonates it when
 * TriggerbyPressing is called or, for objects named "Mine(Clone)", when a collider enters its
 * trigger. Start moves a hint under the Canvas and blinks it through Description while
 * WaitForKeyDown waits for the click. The click clears descriptionGuard, which ends the blinking,
 * and moves the trigger button onto a panel beside the mine. Both detonation paths query colliders
 * within mineRadius and damage the tagged ones, and Explosion fades the light before destroying
 * the mine.
 */
using System.Collections;
using UnityEngine;

public class Mine : MonoBehaviour
{
    public float damage;
    public float mineRadius;

    public Transform description;
    public Transform triggerButton;
    public Transform explosion;
    public Light explosionLight;

    public AudioClip explosionSound;

    /// <summary>
    /// Cleared by WaitForKeyDown after a placing click; Description checks it once per blink cycle,
    /// so the hint can stay up to 1.5 s longer.
    /// </summary>
    bool descriptionGuard = true;
    /// <summary>
    /// Lets TriggerbyPressing start the detonation coroutine only once.
    /// </summary>
    bool triggerGuard = true;

    /// <summary>
    /// Unity runs Start by itself, as a coroutine since it returns IEnumerator. It reparents the
    /// hint under the canvas and resets its scale so UI scaling does not distort it.
    /// </summary>
    IEnumerator Start()
    {
        description.parent = GameObject.Find("Canvas").transform;
        description.localScale = new Vector3(1, 1, 1);

        // Description runs alongside, while Start waits only for the placing click.
        StartCoroutine(Description());

        yield return StartCoroutine(WaitForKeyDown());

        Debug.Log("IEnumeratorden ciktim");
    }
    IEnumerator WaitForKeyDown()
    {
        // GetKeyDown is true only in the frame the button went down, so the loop yields and
        // re-checks every frame.
        while (!Input.GetKeyDown(KeyCode.Mouse0))
        {
            Debug.Log("IEnumerator içindeyim");
            yield return null;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out RaycastHit raycastHit))
        {
            transform.position = raycastHit.point;

            //Tanýtým açýklamasýný sil
            descriptionGuard = false;

            //Tanýtým açýklamasýný sil ve o açýklamanýn yerine triggerButton'u getir
            if (triggerButton != null)
            {
                triggerButton.parent = Camera.main.GetComponent<GameManager>().panels[5].transform;
                triggerButton.localScale = new Vector3(1, 1, 1);

                // Only z differs between the two points, so this equals |z + 60|; z = -40 gives
                // 20, which shifts the button 4 pixels left below.
                float tempDistance = Vector3.Distance(transform.position, new Vector3(transform.position.x, transform.position.y, -60));
                triggerButton.position = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x - 5, transform.position.y, transform.position.z));
                triggerButton.position = new Vector2(triggerButton.position.x - (tempDistance * 0.2f), triggerButton.position.y);
                // Keeps the button inside the panel by limiting its local x to the range -370 to
                // 370.
                triggerButton.localPosition = new Vector2(Mathf.Clamp(triggerButton.localPosition.x, -370, 370), triggerButton.localPosition.y);
            }
        }
        else
        {
            // A tap whose ray hits no collider is ignored, and the next tap is waited for.
            yield return null;
            yield return StartCoroutine(WaitForKeyDown());
        }
    }

    IEnumerator Description()
    {
        // Each cycle shows the hint at x 0 for 1 s, then moves it to x 700 for 0.5 s.
        while (descriptionGuard)
        {
            description.localPosition = new Vector3(0, -30, 0);
            yield return new WaitForSeconds(1);
            description.localPosition = new Vector3(700, -30, 0);
            yield return new WaitForSeconds(0.5f);
        }

        Destroy(description.gameObject);
    }

    public void TriggerbyPressing()
    {
        if (triggerGuard)
        {
            StartCoroutine(WaitForTriggerbyPressing());
        }

        triggerGuard = false;
        Destroy(triggerButton.gameObject);
    }

    IEnumerator WaitForTriggerbyPressing()
    {
        // Plays the clip the AudioSource already holds through the 1.5 s delay, then switches to
        // explosionSound without looping at half volume.
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1.5f);
        explosion.gameObject.SetActive(true);
        ////Patlama sesi
        GetComponent<AudioSource>().loop = false;
        GetComponent<AudioSource>().clip = explosionSound;
        GetComponent<AudioSource>().volume = 0.5f;
        GetComponent<AudioSource>().Play();

        // Hides the first child's mesh while the object stays alive until Explosion destroys it.
        transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;

        StartCoroutine(Explosion());

        Vector3 grenadeOrigin = transform.position;

        Collider[] colliders = Physics.OverlapSphere(grenadeOrigin, mineRadius);
        foreach (Collider col in colliders)
        {
            // Enemy bodies lose their Animator and become non-kinematic, so the explosion force
            // can move them before their health is reduced.
            if (col.tag == "Enemy")
            {
                col.GetComponent<EnemyMilis>().StopCoroutineFunction();
                Destroy(col.GetComponent<Animator>());
                col.GetComponent<Rigidbody>().isKinematic = false;
                col.GetComponent<Rigidbody>().AddExplosionForce(damage, grenadeOrigin, mineRadius);
                col.GetComponent<EnemyMilis>().ReduceHealth();
            }
            else if (col.tag == "Vehicle")
            {
                Debug.Log("Tank patladi");
                // Damage falls off with distance: 16 minus the distance, cast to sbyte, so a
                // vehicle 6 units away loses 10.
                float valueHealth = 16 - Vector3.Distance(grenadeOrigin, col.transform.position);
                col.GetComponent<MilitaryVehicle>().ReduceHealth((sbyte)valueHealth);
            }
            else if (col.tag == "Car")
            {
                Debug.Log("BombCar patladi");
                float valueHealth = 16 - Vector3.Distance(grenadeOrigin, col.transform.position);
                col.GetComponent<BombCar>().ReduceHealth((sbyte)valueHealth);
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // Only objects with this exact name react to contact, and this path damages only Enemy
        // colliders.
        if (this.gameObject.name == "Mine(Clone)")
        {
            explosion.gameObject.SetActive(true);
            GetComponent<AudioSource>().Play();
            StartCoroutine(Explosion());

            Vector3 grenadeOrigin = transform.position;
            Collider[] colliders = Physics.OverlapSphere(grenadeOrigin, mineRadius);
            foreach (Collider c in colliders)
            {
                if (c.tag == "Enemy")
                {
                    c.GetComponent<EnemyMilis>().StopCoroutineFunction();
                    Destroy(c.GetComponent<Animator>());
                    c.GetComponent<Rigidbody>().isKinematic = false;
                    c.GetComponent<Rigidbody>().AddExplosionForce(damage, grenadeOrigin, mineRadius);
                    c.GetComponent<EnemyMilis>().ReduceHealth();
                }
            }
        }
    }

    IEnumerator Explosion()
    {
        yield return new WaitForSeconds(0.3f);
        // The light drops 0.025 every 0.05 s; from intensity 2 that takes 80 steps, about 4 s
        // after the 0.3 s delay.
        while (explosionLight.intensity > 0)
        {
            explosionLight.intensity -= 0.025f;
            yield return new WaitForSeconds(0.05f);
        }

        // Destroying the mine object also ends its running coroutines.
        Destroy(gameObject);
    }
}
