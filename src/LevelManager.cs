/*
 * Tracks a level's kills, money and score, and ends the level when a target count runs out.
 * Destroyed units call the count setters, which subtract from the remaining count and add money
 * and score. The first count to reach zero starts StopOrder and NextLevel, and this happens only
 * once. Start links this manager to the GameManager on the main camera and finds which trenches
 * hold units; FireForMilis and GoOrder act on those trenches and groups. NextLevel builds the end
 * report and bonus from the counters, while GameOver shows the loss panel and freezes time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public GameManager gameManager;
    /// <summary>
    /// One flag per trench; its length bounds the trench scan in Start, which clears a flag when
    /// that trench's first five slots are all empty.
    /// </summary>
    public bool[] waysConditions;

    /// <summary>
    /// Remaining units of each kind. The setters subtract from these, and the first to reach zero
    /// or below ends the level.
    /// </summary>
    public sbyte tankNumber;
    public sbyte panzerNumber;
    public sbyte milisNumber;

    /// <summary>
    /// Destroyed counts shown in the end report; each line is written only when its count is above
    /// zero.
    /// </summary>
    sbyte destroyTankNumber;
    sbyte destroyPanzerNumber;
    sbyte destroyBombCarNumber;
    sbyte destroyMilisNumber;

    [Space(20)]
    public sbyte preemptiveScore;
    sbyte score;
    public Sprite rankImg;
    bool levelEndGuard = true;

    /// <summary>
    /// Filled in Start with the trench transform at the same index when that trench holds a unit;
    /// other entries stay null.
    /// </summary>
    [HideInInspector] public Transform[] referenceTarget = new Transform[5];
    public sbyte TankNumber
    {
        // Assigning a value subtracts it from the remaining tanks and counts one kill, whatever
        // the value. Each tank is worth 750 money and 5 score.
        set
        {
            tankNumber -= value;
            destroyTankNumber++;
            gameManager.AddMoney(750);
            score += 5;
            // The same guard as for soldiers: the level ends once, whichever count reaches zero
            // first and however many kills follow.
            if (tankNumber <= 0 && levelEndGuard)
            {
                StartCoroutine(StopOrder());
                StartCoroutine(NextLevel());
                levelEndGuard = false;
            }
        }
    }
    public sbyte PanzerNumber
    {
        // Each panzer is worth 500 money and 5 score.
        set
        {
            panzerNumber -= value;
            destroyPanzerNumber++;
            gameManager.AddMoney(500);
            score += 5;
            if (panzerNumber <= 0 && levelEndGuard)
            {
                StartCoroutine(StopOrder());
                StartCoroutine(NextLevel());
                levelEndGuard = false;
            }
        }
    }
    public sbyte MilisNumber
    {
        // Each soldier is worth 100 money and 2 score.
        set
        {
            milisNumber -= value;
            destroyMilisNumber++;
            gameManager.AddMoney(100);
            score += 2;
            // The guard, shared with the tank and panzer counts, stops a second kill past zero
            // from starting NextLevel again and adding another currentLevel increment.
            if (milisNumber <= 0 && levelEndGuard)
            {
                StartCoroutine(StopOrder());
                StartCoroutine(NextLevel());
                levelEndGuard = false;
            }
            
        }
    }

    public sbyte DestroyBombCarNumber
    {
        // Bomb cars add the assigned value to their count, plus 250 money and 2 score. They have
        // no remaining count, so they never end the level.
        set
        {
            destroyBombCarNumber += value;
            gameManager.AddMoney(250);
            score += 2;
        }
    }

    void Start()
    {
        gameManager = Camera.main.GetComponent<GameManager>();
        gameManager.levelManager = this;

        // With integer bounds the upper bound is excluded, so this yields only 2 and the attack
        // voice plays at every level start.
        if(Random.Range(2, 3) == 2)
        {
            StartCoroutine(gameManager.AttackVoice());
        }
        for(int i = 0; i < waysConditions.Length; i++)
        {
           // A trench becomes a reference target once any of its first five slots holds a child;
           // waysConditions is cleared only when all five are empty.
           for(int j = 0; j < 5; j++)
            {
                // Each trench is read as having at least five child slots, with a unit sitting as
                // the child of a slot.
                if(gameManager.trenches[i].GetChild(j).childCount > 0)
                {
                    referenceTarget[i] = gameManager.trenches[i];
                    break;
                }
                else if (j == 4)
                {
                    waysConditions[i] = false;
                }
            }
        }
    }

    /// <summary>
    /// Kills at most one soldier tagged YpgMilis: the first one found in slots 0 to 3 of the chosen
    /// trench dies now, and its object is removed two seconds later. A scan that finds none does
    /// nothing.
    /// </summary>
    public void FireForMilis(sbyte pIndex)
    {
        for(int i = 0; i < 4; i++)
        {
            if(referenceTarget[pIndex].GetChild(i).childCount > 0)
            {
                if (referenceTarget[pIndex].GetChild(i).GetChild(0).tag == "YpgMilis")
                {
                    referenceTarget[pIndex].GetChild(i).GetChild(0).GetComponent<Milis>().Die();
                    Destroy(referenceTarget[pIndex].GetChild(i).GetChild(0).gameObject, 2f);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Sends each child tagged Enemy walking. For a child tagged Vehicle, it calls GoII on the
    /// vehicle at the same index under this object's first child.
    /// </summary>
    public void GoOrder(Transform pParent)
    {
        for(int i = 0; i < pParent.childCount; i++)
        {
            if(pParent.GetChild(i).tag == "Enemy")
            {
                pParent.GetChild(i).GetComponent<EnemyMilis>().WalkForVehicleIIFunction();
            }
            else if(pParent.GetChild(i).tag == "Vehicle")
            {
                transform.GetChild(0).GetChild(i).GetComponent<MilitaryVehicle>().GoII();
            }
        }
    }

    /// <summary>
    /// Random.Range(0, 5) gives 0 to 4, so the win voice plays at one level end in five. After one
    /// second, every grandchild tagged Enemy or Vehicle is told to escape.
    /// </summary>
    IEnumerator StopOrder()
    {
        if(Random.Range(0, 5) == 2)
        {
            StartCoroutine(gameManager.WinVoice());
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < transform.childCount; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                if (transform.GetChild(i).GetChild(j).tag == "Enemy")
                {
                    transform.GetChild(i).GetChild(j).GetComponent<EnemyMilis>().Escape();
                }
                else if (transform.GetChild(i).GetChild(j).tag == "Vehicle")
                {
                    transform.GetChild(i).GetChild(j).GetComponent<MilitaryVehicle>().Escape();
                }

            }
        }
    }

    IEnumerator NextLevel()
    {
        // The level number rises at once, before the 10-second wait, and the report below prints
        // it as two digits.
        gameManager.currentLevel++;
        yield return new WaitForSeconds(10f);
        gameManager.panels[6].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        gameManager.panels[6].transform.GetChild(0).GetChild(1).GetComponent<Text>().text =
            "For Press and Public;\n\nOn " + gameManager.currentLevel.ToString("00") + ".10.2014, " + "the terrorists organized an attack against the Kobane.\n\n" + "The attack has been countered and all the attacks of the terrorists have been broken.\n\nWithin the scope of this attack;";
        
        if (destroyTankNumber > 0)
            gameManager.panels[6].transform.GetChild(0).GetChild(1).GetComponent<Text>().text += "\n" + destroyTankNumber + " tank destroyed";
        if (destroyPanzerNumber > 0)
            gameManager.panels[6].transform.GetChild(0).GetChild(1).GetComponent<Text>().text += "\n" + destroyPanzerNumber + " humvee-type vehicles have been bumped";
        if (destroyBombCarNumber > 0)
            gameManager.panels[6].transform.GetChild(0).GetChild(1).GetComponent<Text>().text += "\n" + destroyBombCarNumber + " bomb vehicle destroyed";
        if (destroyMilisNumber > 0)
            gameManager.panels[6].transform.GetChild(0).GetChild(1).GetComponent<Text>().text += "\n" + destroyMilisNumber + " terrorists killed";

        gameManager.panels[6].transform.GetChild(0).GetChild(1).GetComponent<Text>().text += "\n" +
            "Many ammunition belonging to terrorists have been seized.";

        yield return new WaitForSeconds(1f);

        // Bonus tiers are fractions of preemptiveScore. With 40, a score above 30 gives $300,
        // above 16 gives $200, and any other score gives $100; each tier lights its own child of
        // the panel.
        if (score > preemptiveScore * 0.75f)
        {
            gameManager.panels[6].transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "$300\nBonus";
            gameManager.panels[6].transform.GetChild(0).GetChild(2).GetComponent<Outline>().effectColor = 
                new Color32(0, 255, 0, 128);
            gameManager.AddMoney(300);
            yield return new WaitForSeconds(0.5f);
            gameManager.panels[6].transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
        }

        else if (score > preemptiveScore * 0.4f)
        {
            gameManager.panels[6].transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "$200\nBonus";
            gameManager.panels[6].transform.GetChild(0).GetChild(2).GetComponent<Outline>().effectColor = 
                new Color32(255, 255, 0, 128);
            gameManager.AddMoney(200);
            yield return new WaitForSeconds(0.5f);
            {
                gameManager.panels[6].transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
            }
        }

        else
        {
            gameManager.panels[6].transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "$100\nBonus";
            gameManager.panels[6].transform.GetChild(0).GetChild(2).GetComponent<Outline>().effectColor = 
                new Color32(255, 0, 0, 128);
            gameManager.AddMoney(100);
            yield return new WaitForSeconds(0.5f);
            gameManager.panels[6].transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);
        // The rank image appears last, half a second after the bonus.
        gameManager.panels[6].transform.GetChild(0).GetChild(6).GetComponent<Image>().sprite = rankImg;
        gameManager.panels[6].transform.GetChild(0).GetChild(6).GetComponent<Image>().enabled = true;
    }

    public IEnumerator GameOver()
    {

        yield return new WaitForSeconds(5f);
        gameManager.panels[7].SetActive(true);
        yield return new WaitForSeconds(1f);
        gameManager.panels[7].transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = rankImg;
        gameManager.panels[7].transform.GetChild(0).GetChild(2).gameObject.GetComponent<Image>().enabled = true;

        // WaitForSeconds runs on scaled time, so freezing time has to be the last step; done
        // earlier, it would stall this coroutine.
        Time.timeScale = 0;
    }
}
