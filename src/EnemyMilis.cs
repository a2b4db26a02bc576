/*
 * Drives one enemy soldier in a side-on level: it walks along world X to a random stop, fires,
 * then either retreats off to the right or advances left to hurt the city, and finally ragdolls
 * when killed. Start launches either the alone path or the vehicle path plus a voice loop, and the
 * handles go into coroutineList so StopCoroutineFunction, Escape and the death code can cancel
 * them together. Every sound goes through the one AudioSource, so each Play replaces whatever clip
 * was playing. The gameObject tag doubles as an alive flag: switching it to "Untagged" makes the
 * death handling run only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EnemyMilis : MonoBehaviour
{
    public LevelManager levelManager;
    
    [Space(5)]
    public sbyte wayIndex;
    public bool aloneMode;
    
    [Space(5)]
    public short health;
    public short damage;

    [Space(5)]
    public float stationMin;
    public float stationMax;
    private float station;

    [Space(20)]
    public Collider[] ragCol;
    public Rigidbody[] ragRig;
    
    [Space(20)]
    private Animator anim;
    public AudioClip[] weaponSoundList,
                       voiceSoundList,
                       fireVoiceList,
                       escapeSoundList;
    public ParticleSystem muzzleFlash;


    /// <summary>
    /// Handles of tracked coroutines only; FireVoice, WaitForReduceHealth and the city-damage
    /// coroutine are started untracked, so StopCoroutineFunction does not cancel them.
    /// </summary>
    private List<Coroutine> coroutineList = new List<Coroutine>();

    private void Start() 
    {
        anim = GetComponent<Animator>();

        if (aloneMode)
        {
            coroutineList.Add(StartCoroutine(WalkForAlone()));
        }
        else
        {
            coroutineList.Add(StartCoroutine(WalkForVehicle()));
        }

        coroutineList.Add(StartCoroutine(Voices()));
    }

    /// <summary>
    /// Returns true while health stays above zero and false once it is zero or less, including on
    /// later hits to an already dead enemy; for example 10 health hit with power 4 gives 6 and
    /// true.
    /// </summary>
    public bool ReduceHealthForMilis(sbyte pPower)
    {
        health -= pPower;

        if (health <= 0)
        {
            // The tag check makes the ragdoll switch happen once, even if several hits land after
            // death.
            if (gameObject.tag != "Untagged")
            {
                gameObject.tag = "Untagged";

                StopCoroutineFunction();
                // The Animator is removed so it stops posing the bones and the ragdoll rigidbodies
                // can take over.
                Destroy(GetComponent<Animator>());

                GetComponent<Rigidbody>().isKinematic = false;

                levelManager.MilisNumber = 1;

                for (int x = 0; x < ragRig.Length; x++)
                {
                    ragRig[x].isKinematic = false;
                    ragCol[x].enabled = true;
                }

                Destroy(GetComponent<Rigidbody>());
                GetComponent<BoxCollider>().enabled = false;
            }
            
            return false;
        }

        return true;
    }

    /// <summary>
    /// Kills at once without a power value; unlike ReduceHealthForMilis it keeps the tracked
    /// coroutines and the Animator, and removes the root Rigidbody half a second later.
    /// </summary>
    public void ReduceHealth()
    {
        health = 0;

        if (gameObject.tag != "Untagged")
        {
            gameObject.tag = "Untagged";
            
            levelManager.MilisNumber = 1;

            for (int x = 0; x < ragRig.Length; x++)
            {
                ragRig[x].isKinematic = false;
                ragCol[x].enabled = true;
            }

            StartCoroutine(WaitForReduceHealth());
        }
    }

    IEnumerator WaitForReduceHealth()
    {
        yield return new WaitForSeconds(0.5f);

        Destroy(GetComponent<Rigidbody>());
        GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Cancels the tracked walk, fire and voice coroutines first so nothing else moves the
    /// transform while retreating.
    /// </summary>
    public void Escape()
    {
        StopCoroutineFunction();

        coroutineList.Add(StartCoroutine(WaitForEscape()));
    }

    IEnumerator WaitForEscape()
    {
        coroutineList.Add(StartCoroutine(EscapeSound()));

        anim.SetBool("FirePermission", false);
        anim.SetBool("FireKneelPermission", false);

        // Faces 90 degrees about world Y before walking toward x = 110.
        transform.rotation = Quaternion.AngleAxis(90, Vector3.up);

        // Each step moves at most 0.05 units and waits 0.05 s, about one unit per second;
        // MoveTowards lands exactly on the target, so the squared-distance test ends the loop.
        while(Vector3.SqrMagnitude(transform.position - new Vector3(110, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(110, transform.position.y, transform.position.z), 0.05f);

            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator EscapeSound()
    {
        // The upper bound is redrawn on every check, so the loop plays two or three clips, each
        // followed by a 2 to 4 second wait from the integer Random.Range.
        for (int i = 0; i < Random.Range(2, 4); i++)
        {
            GetComponent<AudioSource>().clip = escapeSoundList[Random.Range(0, escapeSoundList.Length)];
            GetComponent<AudioSource>().volume = 0.5f;
            GetComponent<AudioSource>().Play();

            yield return new WaitForSeconds(Random.Range(2, 5));
        }
    }

    IEnumerator WalkForAlone()
    {
        station = Random.Range(stationMin, stationMax);

        // Example: starting at x = 10 with station 4 takes 120 steps, about 6 seconds.
        while(Vector3.SqrMagnitude(transform.position - new Vector3(station, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(station, transform.position.y, transform.position.z), 0.05f);

            yield return new WaitForSeconds(0.05f);
        }
        
        // A true waysConditions entry for this lane leads to the firing routine; false sends the
        // soldier straight on toward the city.
        if (transform.root.GetComponent<LevelManager>().waysConditions[wayIndex])
        {
            // Stops Voices and removes index 1 before index 0 so the walk handle at index 0 stays
            // in place; this needs the list still in the order Start built it.
            StopCoroutine(coroutineList[1]);
            coroutineList.Remove(coroutineList[1]);
            
            coroutineList.Remove(coroutineList[0]);

            coroutineList.Add(StartCoroutine(FireForAlone()));
            
            Debug.Log("sona geldi ");
        }
        else
        {
            StopCoroutine(coroutineList[1]);
            coroutineList.Remove(coroutineList[1]);

            coroutineList.Remove(coroutineList[0]);

            coroutineList.Add(StartCoroutine(WalkForAloneII()));
        }
    }

    IEnumerator FireForAlone()
    {
        // The integer Random.Range gives 3 to 9 shots.
        sbyte fireNumber = (sbyte)Random.Range(3, 10);

        StartCoroutine(FireVoice());

        // Example with 3 shots: shots fire at 0, 5 and 10 seconds, the loop ends at 15, and the
        // final shot plus FireForMilis come at 20.
        for (int i = fireNumber; i > 0; i--)
        {
            GetComponent<AudioSource>().clip = weaponSoundList[Random.Range(0, weaponSoundList.Length)];
            GetComponent<AudioSource>().volume = 1f;
            GetComponent<AudioSource>().Play();

            muzzleFlash.Play();

            // About three shots in four use the standing fire pose and the rest the kneeling one.
            if (Random.value <= 0.75f)
            {
                anim.SetBool("FirePermission", true);
                anim.SetBool("FireKneelPermission", false);
            }
            else
            {
                anim.SetBool("FireKneelPermission", true);
                anim.SetBool("FirePermission", false);
            }

            yield return new WaitForSeconds(5);
        }

        yield return new WaitForSeconds(5);

        GetComponent<AudioSource>().clip = weaponSoundList[Random.Range(0, weaponSoundList.Length)];
        GetComponent<AudioSource>().volume = 1f;
        GetComponent<AudioSource>().Play();

        muzzleFlash.Play();

        transform.root.GetComponent<LevelManager>().FireForMilis(wayIndex);

        // After the attack the soldier advances on the city and its idle voice loop restarts, both
        // tracked again.
        coroutineList.Add(StartCoroutine(WalkForAloneII()));
        coroutineList.Add(StartCoroutine(Voices()));
    }

    IEnumerator WalkForAloneII()
    {
        anim.SetBool("FireKneelPermission", false);
        anim.SetBool("FirePermission", false);

        // Walks to x = -20, starts the city damage, then keeps walking to x = -25.
        while(Vector3.SqrMagnitude(transform.position - new Vector3(-20, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-20, transform.position.y, transform.position.z), 0.05f);

            yield return new WaitForSeconds(0.05f);
        }   

        Debug.Log("neden girmiyor aq");

        // Started on this component, so the damage coroutine is bound to this soldier's lifetime
        // rather than the GameManager's.
        StartCoroutine(Camera.main.GetComponent<GameManager>().ReducedCityHealth(damage));

        while(Vector3.SqrMagnitude(transform.position - new Vector3(-25, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-25, transform.position.y, transform.position.z), 0.05f);

            yield return new WaitForSeconds(0.05f);
        }   
    }

    /// <summary>
    /// Switches a vehicle-mode soldier from firing to advancing; the firing loop in WalkForVehicle
    /// never ends on its own, so this call ends it.
    /// </summary>
    public void WalkForVehicleIIFunction()
    {
        StopCoroutineFunction();

        coroutineList.Add(StartCoroutine(WalkForVehicleII()));
    }

    IEnumerator WalkForVehicle()
    {
        station = Random.Range(stationMin, stationMax);

        while(Vector3.SqrMagnitude(transform.position - new Vector3(station, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(station, transform.position.y, transform.position.z), 0.05f);

            yield return new WaitForSeconds(0.05f);
        }

        StartCoroutine(FireVoice());

        // Fires every 5 seconds with the same 75/25 pose choice until stopped from outside.
        while(true)
        {
            GetComponent<AudioSource>().clip = weaponSoundList[Random.Range(0, weaponSoundList.Length)];
            GetComponent<AudioSource>().volume = 1f;
            GetComponent<AudioSource>().Play();

            muzzleFlash.Play();

            if (Random.value <= 0.75f)
            {
                anim.SetBool("FirePermission", true);
                anim.SetBool("FireKneelPermission", false);
            }
            else
            {
                anim.SetBool("FireKneelPermission", true);
                anim.SetBool("FirePermission", false);
            }

            yield return new WaitForSeconds(5);
        }
    }

    IEnumerator WalkForVehicleII()
    {
        anim.SetBool("FirePermission", false);
        anim.SetBool("FireKneelPermission", false);

        while(Vector3.SqrMagnitude(transform.position - new Vector3(-20, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-20, transform.position.y, transform.position.z), 0.05f);

            yield return new WaitForSeconds(0.05f);
        }   

        StartCoroutine(Camera.main.GetComponent<GameManager>().ReducedCityHealth(damage));

        while(Vector3.SqrMagnitude(transform.position - new Vector3(-25, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-25, transform.position.y, transform.position.z), 0.05f);

            yield return new WaitForSeconds(0.05f);
        }   
    }

    public void StopCoroutineFunction()
    {
        // Stops each handle, then clears the list so later index-based removals start from an
        // empty list.
        for (int x = 0; x < coroutineList.Count; x++)
        {
            StopCoroutine(coroutineList[x]);
        }

        coroutineList.Clear();
    }

    IEnumerator Voices()
    {
        // The first voice clip waits 5 to 9 seconds, then each clip in voiceSoundList plays in
        // order with the same wait after it.
        yield return new WaitForSeconds(Random.Range(5, 10));

        for (int i = 0; i < voiceSoundList.Length; i++)
        {
            GetComponent<AudioSource>().clip = voiceSoundList[i];
            GetComponent<AudioSource>().volume = 0.5f;
            GetComponent<AudioSource>().Play();

            yield return new WaitForSeconds(Random.Range(5, 10));
        }
    }

    IEnumerator FireVoice()
    {
        for (int i = 0; i < fireVoiceList.Length; i++)
        {
            // The integer Random.Range(2, 3) can only return 2, so each step waits 2 seconds.
            yield return new WaitForSeconds(Random.Range(2, 3));

            // A fire voice clip is skipped rather than queued when a gunshot or other clip is
            // still playing.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().clip = fireVoiceList[i];
                GetComponent<AudioSource>().volume = 0.5f;
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
