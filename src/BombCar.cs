/*
 * Drives a bomb car along the x axis toward a fixed station and blows it up either on arrival or
 * when its health runs out. Both paths clear the object's tag, swap the first child model for the
 * second, play the first clip and start a light fade that finally destroys the object. The tag
 * acts as a one-shot guard, and the health path also stops the movement coroutine, so the car
 * cannot explode twice. On arrival, if the level manager's flag for the target trench is true, the
 * first child of each of that trench's first five slots is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombCar : MonoBehaviour
{

    public LevelManager levelMenager;
    public sbyte targetTrench;

    [Space(20)]
    public short health;
    /// <summary>
    /// Target x position; the car moves 0.25 units per 0.025 s step, so starting from x = 2 it
    /// needs 80 steps, at least 2 s.
    /// </summary>
    sbyte station = -18;

    [Space(20)]
    public AudioClip[] soundsList;
    public AudioSource audio;
    public GameObject explosion;
    public Light explosionLight;

    List<Coroutine> coroutineList = new List<Coroutine>();


    /// <summary>
    /// Returns false once health is zero or below, including on later calls after the car has
    /// already exploded.
    /// </summary>
    public bool ReduceHealth(short pPower)
    {
        health -= pPower;

        if (health <= 0)
        {
            if (gameObject.tag != "Untagged")
            {
                gameObject.tag = "Untagged";
                levelMenager.DestroyBombCarNumber = 1;
                // In 0. Model Take That Healthy Model
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);

                explosion.SetActive(true);
                StartCoroutine(Explosion());
                audio.loop = false;
                audio.clip = soundsList[0];
                audio.Play();
                StopCoroutineFunction();
                Debug.Log("silindikten sonra girecek mi");
            }

            
            return false;
        }
        return true;
    }


    // Use this for initialization
    void Start ()
    {
        coroutineList.Add(StartCoroutine(Move()));
	}

    IEnumerator Move()
    {
        while ( (transform.position - new Vector3(station, transform.position.y, transform.position.z) ).sqrMagnitude > 0.0001f)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(station, transform.position.y, transform.position.z) , 0.25f);
            yield return new WaitForSeconds(0.025f);
        }
            gameObject.tag = "Untagged";
            audio.loop = false;
            audio.clip = soundsList[0];
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            audio.Play();
            explosion.SetActive(true);
            StartCoroutine(Explosion());
        // Target trenchteyse onu yok et
        if (levelMenager.waysConditions[targetTrench] == true)
        {
            for (int i = 0; i < 5; i++)
            {
                if (levelMenager.referenceTarget[targetTrench].GetChild(i).childCount > 0)
                    Destroy(levelMenager.referenceTarget[targetTrench].GetChild(i).GetChild(0).gameObject);
            }
        }
    }

    IEnumerator Explosion()
    {

        while (explosionLight.intensity > 0)
        {
            explosionLight.intensity -= 0.025f;

            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    public void StopCoroutineFunction()
    {
        for (int i = 0; i < coroutineList.Count; i++)
        {
            StopCoroutine(coroutineList[i]);
        }
        coroutineList.Clear();
    }
}
