/*
 * Drives one armoured vehicle through a scripted attack. Start launches GoAndFire, which picks a
 * random x station and drives there. It then attacks each of two trenches whose
 * levelMenager.waysConditions flag is set and whose referenceTarget has an occupied slot among its
 * first five children: the turret turns to the trench and fires a timed volley that kills or
 * removes the first child of the slots it hits. After both trenches it calls levelMenager.GoOrder.
 * A vehicle named Panzer hits one slot per volley step, while any other name fires a few shots and
 * then hits all five slots together. GoII swaps the running coroutine for a drive to x -20, where
 * city health is reduced, and then on to -25.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MilitaryVehicle : MonoBehaviour
{
    /// <summary>
    /// This must be assigned before Start. GoAndFire reads its waysConditions and referenceTarget
    /// and calls GoOrder, and ReduceHealth writes its counters.
    /// </summary>
    public LevelManager levelMenager;

    /// <summary>
    /// targetTrench1 and targetTrench2 index both waysConditions and referenceTarget. Random.Range
    /// with int arguments excludes the maximum, so minStation 5 and maxStation 9 give a station x
    /// of 5 to 8.
    /// </summary>
    [Space(5f), SerializeField] public sbyte targetTrench1, targetTrench2, minStation, maxStation;
    private sbyte station;

    /// <summary>
    /// health and pPower are both sbyte, so their difference must stay within -128 to 127.
    /// </summary>
    [Space(20f), SerializeField] public sbyte health;

    [SerializeField] public Transform turret;
    /// <summary>
    /// Every turret-turning loop shares this value and overwrites it before use.
    /// </summary>
    Quaternion targetRot;

    /// <summary>
    /// The clips sit in fixed slots: 0 is the looping drive sound in WaitForGoII, 1 plays while the
    /// turret turns and 2 is the shot. At least three clips are needed.
    /// </summary>
    [Space(20f), SerializeField] public AudioClip[] soundsList;

    /// <summary>
    /// Volley and drive sounds go through this source. ReduceHealth instead disables whatever
    /// AudioSource GetComponent finds on this object.
    /// </summary>
    [Space(5f), SerializeField] public AudioSource audio;

    [SerializeField] public ParticleSystem muzzleFlash;

    /// <summary>
    /// Start adds one handle, and GoII clears the list before adding one. The list therefore holds
    /// at most one running coroutine, GoAndFire or WaitForGoII, for ReduceHealth and GoII to stop.
    /// </summary>
    List<Coroutine> coroutineList = new List<Coroutine>();
    public void ReduceHealth(sbyte pPower)
    {
        health -= pPower;

        // At zero or below the vehicle counts as destroyed. Untagging stops tag checks from
        // matching it, and child 0 is hidden while child 1 is shown, so the object needs at least
        // two children.
        if (health <= 0)
        {
            gameObject.tag = "Untagged";
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            GetComponent<AudioSource>().enabled = false;

            // Only the exact name Panzer writes PanzerNumber; every other name writes TankNumber,
            // both with 1.
            if (gameObject.name == "Panzer")
            {
                levelMenager.PanzerNumber = 1;
            }
            else
            {
                levelMenager.TankNumber = 1;
            }

            // Stopping the tracked coroutine halts GoAndFire or WaitForGoII, so a destroyed
            // vehicle stops driving and firing.
            for (int x=0; x<coroutineList.Count; x++)
            {
                Debug.Log(gameObject.name + " önce:" + coroutineList.Count);
                StopCoroutine(coroutineList[x]);
                coroutineList.Remove(coroutineList[x]);
            }

        }


    }

    public void Escape()
    {
        // The vehicle is untagged before the reward so tag checks no longer match it.
        // Destroy(this) removes only this component, which stops its coroutines but leaves the
        // GameObject in the scene.
        gameObject.tag = "Untagged";
        Camera.main.GetComponent<GameManager>().AddMoney(500);

        Destroy(this);
    }

    private void Start()
    {
        // The handle is kept so ReduceHealth or GoII can stop this run.
        coroutineList.Add(StartCoroutine(GoAndFire()));
    }

    IEnumerator GoAndFire()
    {
        station = (sbyte)Random.Range(minStation, maxStation);

        if (gameObject.name == "Panzer")
        {
            // The vehicle drives along x only, 0.05 units every 0.05 seconds or about 1 unit a
            // second, until it is within 0.01 units of the station. y and z are kept.
            while (Vector3.SqrMagnitude(this.transform.position - new Vector3(station, transform.position.y, transform.position.z)) > 0.0001f)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(station, transform.position.y, transform.position.z), 0.05f);
                yield return new WaitForSeconds(0.05f);
            }

            // A trench is attacked only if its waysConditions flag is set and at least one of its
            // first five slots has a child. Otherwise this stage is skipped without waiting.
            if (levelMenager.waysConditions[targetTrench1])
            {
                for (int i = 0; i < 5; i++)
                {
                    // The loop only looks for an occupied slot; the volley covers all five slots,
                    // so it is fired once and the loop breaks.
                    if(levelMenager.referenceTarget[targetTrench1].GetChild(i).childCount > 0)
                    {

                        // pTargetTrench is the whole trench, not the occupied slot i that the
                        // search found.
                        Transform pTargetTrench = levelMenager.referenceTarget[targetTrench1];
                        audio.clip = soundsList[1];
                        audio.Play();

                        // The aim point is lifted to the turret's height, so the rotation only
                        // turns around the vertical axis. At 1 degree per 0.05-second step, about
                        // 20 degrees a second, a 90-degree turn takes about 4.5 seconds and ends
                        // within 0.05 degrees.
                        targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);

                        while (Quaternion.Angle(turret.rotation, targetRot) > 0.05f)
                        {
                            targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);
                            turret.rotation = Quaternion.RotateTowards(turret.rotation, targetRot, 1f);
                            yield return new WaitForSeconds(0.05f);
                        }

                        // From here on the shot clip replaces the turn sound, playing once per
                        // Play call at volume 0.5.
                        audio.Stop();
                        audio.clip = soundsList[2];
                        audio.loop = false;
                        audio.volume = 0.5f;

                        // Each of the five slots gets 1 or 2 shots, since int Random.Range(1, 3)
                        // excludes 3, and then a hitting shot, each after a wait of 5 to 9 whole
                        // seconds. With k = 2, one slot takes 15 to 27 seconds.
                        for (int j = 0; j<5; j++)
                        {
                            sbyte k = (sbyte)Random.Range(1, 3);
                            while (k > 0)
                            {
                                yield return new WaitForSeconds(Random.Range(5, 10));

                                audio.Play();
                                muzzleFlash.Play();

                                k--;
                            }

                            yield return new WaitForSeconds(Random.Range(5, 10));

                            audio.Play();
                            muzzleFlash.Play();

                            // Only the first child of a slot is checked. A child tagged YpgMilis
                            // is killed through Die and destroyed after 2 seconds, shorter than
                            // Die's own 2.5. A child tagged Building is destroyed, and other tags
                            // are left alone.
                            if (pTargetTrench.GetChild(j).childCount > 0)
                            {
                                if(pTargetTrench.GetChild(j).GetChild(0).tag == "YpgMilis")
                                {
                                    pTargetTrench.GetChild(j).GetChild(0).GetComponent<Milis>().Die();
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }
                                else if(pTargetTrench.GetChild(j).GetChild(0).tag == "Building")
                                {
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }
                                

                            }


                        }

                        break;
                    }
                }
            }

            // Between trenches the source is set back to quiet looping, the same settings
            // WaitForGoII uses for driving.
            audio.volume = 0.1f;
            audio.loop = true;


            // The second trench is checked the same way even if the first was skipped.
            if (levelMenager.waysConditions[targetTrench2])
            {
                for (int i = 0; i < 5; i++)
                {
                    if (levelMenager.referenceTarget[targetTrench2].GetChild(i).childCount > 0)
                    {

                        Transform pTargetTrench = levelMenager.referenceTarget[targetTrench2];
                        audio.clip = soundsList[1];
                        audio.Play();

                        targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);

                        while (Quaternion.Angle(turret.rotation, targetRot) > 0.05f)
                        {
                            targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);
                            turret.rotation = Quaternion.RotateTowards(turret.rotation, targetRot, 1f);
                            yield return new WaitForSeconds(0.05f);
                        }



                        audio.Stop();
                        audio.clip = soundsList[2];
                        audio.loop = false;
                        audio.volume = 0.5f;


                        for (int j = 0; j < 5; j++)
                        {
                            sbyte k = (sbyte)Random.Range(1, 3);
                            while (k > 0)
                            {
                                yield return new WaitForSeconds(Random.Range(5, 10));

                                audio.Play();
                                muzzleFlash.Play();

                                k--;
                            }

                            yield return new WaitForSeconds(Random.Range(5, 10));

                            audio.Play();
                            muzzleFlash.Play();

                            if (pTargetTrench.GetChild(j).childCount > 0)
                            {
                                if (pTargetTrench.GetChild(j).GetChild(0).tag == "YpgMilis")
                                {
                                    pTargetTrench.GetChild(j).GetChild(0).GetComponent<Milis>().Die();
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }
                                else if (pTargetTrench.GetChild(j).GetChild(0).tag == "Building")
                                {
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }


                            }


                        }


                        break;
                    }
                }
            }

            // GoOrder is called once both trenches are done or skipped, with the parent transform,
            // and GoAndFire ends here.
            levelMenager.GoOrder(transform.parent);
        }
        else
        {
            while (Vector3.SqrMagnitude(this.transform.position - new Vector3(station, transform.position.y, transform.position.z)) > 0.0001f)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(station, transform.position.y, transform.position.z), 0.05f);
                yield return new WaitForSeconds(0.05f);
            }
            if (levelMenager.waysConditions[targetTrench1])
            {
                // The tank search matches the Panzer one: any occupied slot triggers one volley
                // for the whole trench, and then the loop breaks out.
                for (int i = 0; i < 5; i++)
                {
                    if (levelMenager.referenceTarget[targetTrench1].GetChild(i).childCount > 0)
                    {
                        Transform pTargetTrench = levelMenager.referenceTarget[targetTrench1];
                        // This gives 1 to 3 warning shots, since Random.Range(1, 4) excludes 4.
                        sbyte fireNumber = (sbyte)Random.Range(1, 4);

                        audio.clip = soundsList[1];
                        audio.Play();

                        targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);

                        while (Quaternion.Angle(turret.rotation, targetRot) > 0.05f)
                        {
                            targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);
                            turret.rotation = Quaternion.RotateTowards(turret.rotation, targetRot, 1f);
                            yield return new WaitForSeconds(0.05f);
                        }


                        audio.Stop();
                        audio.clip = soundsList[2];
                        audio.loop = false;
                        audio.volume = 0.5f;

                        // Each warning shot comes after 5 to 9 seconds. One more wait and shot
                        // follow, and that final shot hits all five slots together, so fireNumber
                        // 2 means three waits totalling 15 to 27 seconds.
                        while (fireNumber > 0)
                        {
                            yield return new WaitForSeconds(Random.Range(5, 10));
                            audio.Play();
                            muzzleFlash.Play();
                            fireNumber--;
                        }


                        yield return new WaitForSeconds(Random.Range(5, 10));

                        audio.Play();
                        muzzleFlash.Play();

                        for (int j = 0; j < 5; j++)
                        {
                            if (pTargetTrench.GetChild(j).childCount > 0)
                            {
                                if (pTargetTrench.GetChild(j).GetChild(0).tag == "YpgMilis")
                                {
                                    pTargetTrench.GetChild(j).GetChild(0).GetComponent<Milis>().Die();
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }
                                else if (pTargetTrench.GetChild(j).GetChild(0).tag == "Building")
                                {
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }


                            }
                        }



                        break;
                    }
                }
            }

            audio.volume = 0.1f;
            audio.loop = true;

            if (levelMenager.waysConditions[targetTrench2])
            {
                for (int i = 0; i < 5; i++)
                {
                    if (levelMenager.referenceTarget[targetTrench2].GetChild(i).childCount > 0)
                    {
                        Transform pTargetTrench = levelMenager.referenceTarget[targetTrench2];
                        sbyte fireNumber = (sbyte)Random.Range(1, 4);

                        audio.clip = soundsList[1];
                        audio.Play();

                        targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);

                        while (Quaternion.Angle(turret.rotation, targetRot) > 0.05f)
                        {
                            targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);
                            turret.rotation = Quaternion.RotateTowards(turret.rotation, targetRot, 1f);
                            yield return new WaitForSeconds(0.05f);
                        }


                        audio.Stop();
                        audio.clip = soundsList[2];
                        audio.loop = false;
                        audio.volume = 0.5f;

                        while (fireNumber > 0)
                        {
                            yield return new WaitForSeconds(Random.Range(5, 10));
                            audio.Play();
                            muzzleFlash.Play();
                            fireNumber--;
                        }


                        yield return new WaitForSeconds(Random.Range(5, 10));

                        audio.Play();
                        muzzleFlash.Play();

                        for (int j = 0; j < 5; j++)
                        {
                            if (pTargetTrench.GetChild(j).childCount > 0)
                            {
                                if (pTargetTrench.GetChild(j).GetChild(0).tag == "YpgMilis")
                                {
                                    pTargetTrench.GetChild(j).GetChild(0).GetComponent<Milis>().Die();
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }
                                else if (pTargetTrench.GetChild(j).GetChild(0).tag == "Building")
                                {
                                    Destroy(pTargetTrench.GetChild(j).GetChild(0).gameObject, 2f);
                                }


                            }
                        }

                        break;
                    }
                }
            }

            // As in the Panzer branch, GoOrder runs whether or not either trench was attacked.
            levelMenager.GoOrder(transform.parent);

        }
    }

    /// <summary>
    /// This runs the Panzer volley on the given trench directly, with no waysConditions flag or
    /// occupied-slot test. pTargetTrench needs at least five children, since GetChild fails on a
    /// missing index.
    /// </summary>
    IEnumerator FireForPanzer(Transform pTargetTrench)
    {
        audio.clip = soundsList[1];
        audio.Play();

        targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);

        while (Quaternion.Angle(turret.rotation, targetRot) > 0.05f)
        {
            targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);
            turret.rotation = Quaternion.RotateTowards(turret.rotation, targetRot, 1f);
            yield return new WaitForSeconds(0.05f);
        }

        audio.Stop();
        audio.clip = soundsList[2];
        audio.loop = false;
        audio.volume = 0.5f;

        for (int i = 0; i < 5; i++)
        {
            sbyte j = (sbyte)Random.Range(1, 3);
            while(j > 0)
            {
                yield return new WaitForSeconds(Random.Range(5, 10));

                audio.Play();
                muzzleFlash.Play();

                j--;
            }

            yield return new WaitForSeconds(Random.Range(5, 10));

            audio.Play();
            muzzleFlash.Play();

            if (pTargetTrench.GetChild(i).childCount > 0)
            {
                if (pTargetTrench.GetChild(i).GetChild(0).tag == "YpgMilis")
                {
                    pTargetTrench.GetChild(i).GetChild(0).GetComponent<Milis>().Die();
                    Destroy(pTargetTrench.GetChild(i).GetChild(0).gameObject, 2f);
                }
                else if (pTargetTrench.GetChild(i).GetChild(0).tag == "Building")
                {
                    Destroy(pTargetTrench.GetChild(i).GetChild(0).gameObject, 2f);
                }


            }


        }
    }

    /// <summary>
    /// This runs the tank volley on the given trench directly. It has the same five-child
    /// requirement and no flag or occupied-slot test.
    /// </summary>
    IEnumerator FireForTank(Transform pTargetTrench)
    {
        sbyte fireNumber = (sbyte)Random.Range(1, 4);

        audio.clip = soundsList[1];
        audio.Play();

        targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);

        while (Quaternion.Angle(turret.rotation, targetRot) > 0.05f)
        {
            targetRot = Quaternion.LookRotation(new Vector3(pTargetTrench.position.x, turret.position.y, pTargetTrench.position.z) - turret.position);
            turret.rotation = Quaternion.RotateTowards(turret.rotation, targetRot, 1f);
            yield return new WaitForSeconds(0.05f);
        }


        audio.Stop();
        audio.clip = soundsList[2];
        audio.loop = false;
        audio.volume = 0.5f;

        while (fireNumber > 0)
        {
            yield return new WaitForSeconds(Random.Range(5, 10));
            audio.Play();
            muzzleFlash.Play();
            fireNumber--;
        }


        yield return new WaitForSeconds(Random.Range(5, 10));

        audio.Play();
        muzzleFlash.Play();

        for (int i = 0; i < 5; i++)
        {
            if (pTargetTrench.GetChild(i).childCount > 0)
            {
                if (pTargetTrench.GetChild(i).GetChild(0).tag == "YpgMilis")
                {
                    pTargetTrench.GetChild(i).GetChild(0).GetComponent<Milis>().Die();
                    Destroy(pTargetTrench.GetChild(i).GetChild(0).gameObject, 2f);
                }
                else if (pTargetTrench.GetChild(i).GetChild(0).tag == "Building")
                {
                    Destroy(pTargetTrench.GetChild(i).GetChild(0).gameObject, 2f);
                }


            }
        }
        Debug.Log("aslanım tank 2");
    }

    /// <summary>
    /// GoII stops the tracked run, GoAndFire or an earlier WaitForGoII, and tracks the new
    /// WaitForGoII handle so ReduceHealth can still stop it.
    /// </summary>
    public void GoII()
    {
        Debug.Log("alla alla yahu");
        for (int x = 0; x < coroutineList.Count; x++)
        {
            Debug.Log(gameObject.name + " önce:" + coroutineList.Count);
            StopCoroutine(coroutineList[x]);
            coroutineList.Remove(coroutineList[x]);
        }

        Debug.Log(gameObject.name + " sonra:" + coroutineList.Count);



        coroutineList.Add(StartCoroutine(WaitForGoII()));

    }

    IEnumerator WaitForGoII()
    {
        // Clip 0 loops quietly for the whole drive.
        audio.clip = soundsList[0];

        audio.volume = 0.1f;
        audio.loop = true;
        audio.Play();

        // The vehicle drives along x at about 1 unit a second to x -20 and only then damages the
        // city.
        while (Vector3.SqrMagnitude(this.transform.position - new Vector3(-20, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-20, transform.position.y, transform.position.z), 0.05f);
            yield return new WaitForSeconds(0.05f);
        }

        // This coroutine runs on this component but is not put in coroutineList, so ReduceHealth
        // does not stop it.
        StartCoroutine(Camera.main.GetComponent<GameManager>().ReducedCityHealth(200));

        // After the damage the vehicle drives 5 more units to x -25, where WaitForGoII ends.
        while (Vector3.SqrMagnitude(this.transform.position - new Vector3(-25, transform.position.y, transform.position.z)) > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-25, transform.position.y, transform.position.z), 0.05f);
            yield return new WaitForSeconds(0.05f);
        }
    }
}
