/*
 * Central scene controller that keeps the money, soldier and level readouts in panels[4] in step
 * with gameplay, grows the city health bar until it reaches 200 and then starts the level
 * manager's game over, and moves the main camera between an overview pose and per-slot poses while
 * swapping the matching UI. Much of the state lives in UI text: special item counts and the
 * soldier count are parsed from Text components, changed and written back. The three camera
 * coroutines share cameraMoveGuard, so a new move is ignored while one is running. The class also
 * handles menu buttons (play, continue, next level, retry, main menu) and the audio and graphics
 * options saved through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
    [Space(20)] // Inspectorda aralık.
    private int money = 1500;
    public List<GameObject> panels; // Oyunda kullanılan paneller. İnspectordan birleştiriliyor.
    public List<Transform> trenches; // Orta yol değerleri. İnspecterdan birleştiriliyor.
    /// <summary>
    /// Camera target Z per slot, read with the same index as trenches, so both lists need an entry
    /// for every slot index the buttons pass in.
    /// </summary>
    public List<int> slotPosZ; // İnspecterdan birleştiriliyor.
    public sbyte currentLevel = 1;
    [Space(20)]
    public List<GameObject> specialItems; // İnspecterdan birleştiriliyor. Özel yetenek prefabları. 
    [Space(20)]
    public RectTransform cityHealthRect;
    /// <summary>
    /// Cleared at the start of each camera coroutine and set again at its end, so the public camera
    /// methods drop calls while a move is still in progress.
    /// </summary>
    private bool cameraMoveGuard = true;
    /// <summary>
    /// Running total added to by ReducedCityHealth. It starts at 0 and is never lowered in this
    /// class, so the health bar only grows.
    /// </summary>
    private short cityHealth;
    [Space(20)]
    public List<GameObject> levels;
    [HideInInspector]
    public LevelManager levelManager;

    public int Money {
        get {
            return money;
        }
    }

    // Oyun ekranında belli bir seviye geçilince diğer geçilen seviyelerin yanına gelen para artışı buradan gerçekleşiyor.
    public void AddMoney(short pMoneyBonus) {
        // The short bonus is widened to int before it is added. The money text is rewritten after
        // every change.
        money += pMoneyBonus;
        panels[4].transform.GetChild(2).GetComponent<Text>().text = " $" + money;
    }

    public void ReduceMoney(short pMoneyPrice) {
        money -= pMoneyPrice;
        panels[4].transform.GetChild(2).GetComponent<Text>().text = " $" + money;
    }



    /// <summary>
    /// Write-only: the value is an amount to add to the soldier count shown in panels[4] child 3,
    /// not the new count. A negative value lowers the count, so assigning -1 to a shown "5" writes
    /// "4". int.Parse throws if the text is not a plain integer.
    /// </summary>
    public sbyte SoldierNumber { set{
         int soldierNumber = int.Parse(panels[4].transform.GetChild(3).GetComponent<Text>().text);
         soldierNumber += value;
         panels[4].transform.GetChild(3).GetComponent<Text>().text = string.Empty + soldierNumber;
       }
    }


    void Start() {
        PlayerPrefs.SetInt("CLPrefs",1);
    }

    /// <summary>
    /// Escape toggles panels[8]. Opening it sets timeScale to 0, which stops WaitForSeconds
    /// coroutines and physics. Closing it sets timeScale back to 1 and also hides that panel's
    /// child 1.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!panels[8].activeSelf) {
                Time.timeScale = 0;
                panels[8].SetActive(true);
            } else {
                Time.timeScale = 1;
                panels[8].SetActive(false);
                panels[8].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }


    // Otomasyonlu can barı işlemi. Hedefteki can 200'ü geçmişse oyun bitiyor. GameManagerda.
    public IEnumerator ReducedCityHealth(short pReduceCount) {
        // Target width for the bar, taken before the add. For example, 150 health plus 30 gives
        // 180, and the bar then grows one unit every 0.05 s until its width reaches 180, about 1.5
        // s.
        float tempCount = cityHealth + pReduceCount;
        cityHealth += pReduceCount;
        Debug.Log("Total Health :" + cityHealth);

        if (cityHealth < 200) {
            Debug.Log("if (cityHealth < 200) >> True");
            while (cityHealthRect.sizeDelta.x < tempCount) {
                Debug.Log(tempCount + " 'ye arttırılıyor >>");
                yield return new WaitForSeconds(0.05f);
                cityHealthRect.sizeDelta = new Vector2(cityHealthRect.sizeDelta.x + 1, 33.8f);
            }
        } else {
            // At 200 or more, game over starts at once while the bar keeps filling to its full 200
            // width in the loop below.
            StartCoroutine(levelManager.GameOver());
            Debug.Log("if (cityHealth < 200) >> False");
            while (cityHealthRect.sizeDelta.x < 200) {
                yield return new WaitForSeconds(0.05f);
                cityHealthRect.sizeDelta = new Vector2(cityHealthRect.sizeDelta.x + 1, 33.8f);
            }
        }
    }

    public void CameraFollowPosition(int pSlotIndex) {
         if (cameraMoveGuard) {
             // The store gets the chosen slot before the camera moves, and only when the guard is
             // open, so a dropped click does not change the store's index.
             panels[3].transform.GetChild(0).GetComponent<Store>().TrenchIndex = (sbyte)pSlotIndex;
             StartCoroutine(WaitForCameraFollowPosition(pSlotIndex));
        }
    }

    IEnumerator WaitForCameraFollowPosition(int pSlotIndex) {
         cameraMoveGuard = false;
         Transform cam = Camera.main.transform;
         panels[5].SetActive(false);//Main(2-3)
         panels[0].transform.GetChild(7).gameObject.SetActive(false);
         panels[1].SetActive(false);
         panels[2].SetActive(false);
         for (int x = 0; x < 2; x++) {
             panels[0].transform.GetChild(x).GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 50f);
         }
         // Step size is 5% of the starting distance to the trench transform, not to the camera
         // target below, so the trip takes about 20 steps of 0.05 s whatever the distance.
         float dist = Vector3.Distance(cam.position, trenches[pSlotIndex].position) * 0.05f;
         // Loops until the camera is within 0.01 units of the slot pose, a squared distance under
         // 0.0001. MoveTowards never overshoots, so the position settles exactly. Each step also
         // turns the camera up to 5 degrees and slides the seven panels[0] buttons 25 UI units
         // toward a row along the bottom.
         while (Vector3.SqrMagnitude(cam.position - new Vector3(-32f, 7.75f, slotPosZ[pSlotIndex])) > 0.0001f) {
             cam.position = Vector3.MoveTowards(cam.position, new Vector3(-32f, 7.75f, slotPosZ[pSlotIndex]), dist);
             cam.rotation = Quaternion.RotateTowards(cam.rotation, Quaternion.Euler(36f, 72.5f, 0f), 5f);
             panels[0].transform.GetChild(0).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(0).localPosition, new Vector3(-110f, -150f, 0f), 25f);
             panels[0].transform.GetChild(1).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(1).localPosition, new Vector3(-55f, -150f, 0f), 25f);
             panels[0].transform.GetChild(2).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(2).localPosition, new Vector3(0f, -150f, 0f), 25f);
             panels[0].transform.GetChild(3).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(3).localPosition, new Vector3(55f, -150f, 0f), 25f);
             panels[0].transform.GetChild(4).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(4).localPosition, new Vector3(110f, -150f, 0f), 25f);
             panels[0].transform.GetChild(5).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(5).localPosition, new Vector3(-27.5f, -197f, 0f), 25f);
             panels[0].transform.GetChild(6).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(6).localPosition, new Vector3(27.5f, -197f, 0f), 25f);
             yield return new WaitForSeconds(0.05f);
         }

         for (int y = 0; y < 5; y++) {
             // Each of the trench's first five children is projected to screen space only after
             // the camera has stopped, so the panels[1] markers land over the right world points.
             panels[1].transform.GetChild(y).position = Camera.main.WorldToScreenPoint(trenches[pSlotIndex].GetChild(y).position);
         }


        panels[1].SetActive(true);

         // Children 8 and 9 of panels[0] are swapped here, and WaitForCameraExitEquip swaps them
         // back.
         panels[0].transform.GetChild(8).gameObject.SetActive(false);
         panels[0].transform.GetChild(9).gameObject.SetActive(true);

         cameraMoveGuard = true;
    }

    public void CameraFollowMissile(int pSlotIndex) {
         if (cameraMoveGuard) {
             // Same entry logic as CameraFollowPosition, but it leads to the missile view, which
             // shows panels[2] instead of panels[1].
             panels[3].transform.GetChild(0).GetComponent<Store>().TrenchIndex = (sbyte)pSlotIndex;
             StartCoroutine(WaitForCameraFollowMissile(pSlotIndex));
         }
    }

    IEnumerator WaitForCameraFollowMissile(int pSlotIndex) {
         cameraMoveGuard = false;
         Transform cam = Camera.main.transform;
         panels[5].SetActive(false);//Main(2-3)
         panels[0].transform.GetChild(7).gameObject.SetActive(false);
         panels[1].SetActive(false);
         panels[2].SetActive(false);
         for (int x = 0; x < 2; x++) {
            panels[0].transform.GetChild(x).GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 50f);
         }
         // Same step rule as the slot view: 5% of the starting distance to the trench, with a
         // target pose that is further back and higher.
         float dist = Vector3.Distance(cam.position, trenches[pSlotIndex].position) * 0.05f;
         while (Vector3.SqrMagnitude(cam.position - new Vector3(-45f, 12f, slotPosZ[pSlotIndex])) > 0.0001f) {
            cam.position = Vector3.MoveTowards(cam.position, new Vector3(-45f, 12f, slotPosZ[pSlotIndex]), dist);
            cam.rotation = Quaternion.RotateTowards(cam.rotation, Quaternion.Euler(36f, 72.5f, 0f), 5f);
            panels[0].transform.GetChild(0).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(0).localPosition, new Vector3(-110f, -150f, 0f), 25f);
            panels[0].transform.GetChild(1).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(1).localPosition, new Vector3(-55f, -150f, 0f), 25f);
            panels[0].transform.GetChild(2).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(2).localPosition, new Vector3(0f, -150f, 0f), 25f);
            panels[0].transform.GetChild(3).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(3).localPosition, new Vector3(55f, -150f, 0f), 25f);
            panels[0].transform.GetChild(4).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(4).localPosition, new Vector3(110f, -150f, 0f), 25f);
            panels[0].transform.GetChild(5).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(5).localPosition, new Vector3(-27.5f, -197f, 0f), 25f);
            panels[0].transform.GetChild(6).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(6).localPosition, new Vector3(27.5f, -197f, 0f), 25f);
            yield return new WaitForSeconds(0.05f);
         }

         //Missile(4)
         panels[2].transform.GetChild(0).position = Camera.main.WorldToScreenPoint(trenches[pSlotIndex].position);


        panels[2].SetActive(true);

         panels[0].transform.GetChild(8).gameObject.SetActive(false);
         panels[0].transform.GetChild(9).gameObject.SetActive(true);

         cameraMoveGuard = true;
    }

    public void CameraExitEquip() {
        if (cameraMoveGuard) {
             StartCoroutine(WaitForCameraExitEquip());
        }
    }


    /// <summary>
    /// Reverses both slot views: it hides the slot panels, shrinks buttons 0 and 1 back to 40 by 40
    /// and returns the camera to its overview pose.
    /// </summary>
    IEnumerator WaitForCameraExitEquip() {
         cameraMoveGuard = false;
         Transform cam = Camera.main.transform;
         panels[1].SetActive(false);
         panels[2].SetActive(false);
         for (int x = 0; x < 2; x++) {
             panels[0].transform.GetChild(x).GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
         }
         //Position
         float dist = Vector3.Distance(cam.position, new Vector3(0f, 19f, -70f)) * 0.05f;
         while (Vector3.SqrMagnitude(cam.position - new Vector3(0f, 19f, -70f)) > 0.0001f) {
             cam.position = Vector3.MoveTowards(cam.position, new Vector3(0f, 19f, -70f), dist);
             cam.rotation = Quaternion.RotateTowards(cam.rotation, Quaternion.Euler(31.43f, 0f, 0f), 4f);
             // These are the overview positions for the seven buttons, the same children the slot
             // views move into a row.
             panels[0].transform.GetChild(0).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(0).localPosition, new Vector3(-56.4f, 170.1f, 0f), 25f);
             panels[0].transform.GetChild(1).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(1).localPosition, new Vector3(-92.3f, 131f, 0f), 25f);
             panels[0].transform.GetChild(2).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(2).localPosition, new Vector3(-135f, 84.8f, 0f), 25f);
             panels[0].transform.GetChild(3).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(3).localPosition, new Vector3(-195.1f, 19.2f, 0f), 25f);
             panels[0].transform.GetChild(4).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(4).localPosition, new Vector3(-313.6f, -112.6f, 0f), 25f);
             panels[0].transform.GetChild(5).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(5).localPosition, new Vector3(-217.1f, 157f, 0f), 25f);
             panels[0].transform.GetChild(6).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(6).localPosition, new Vector3(-289.5f, 107f, 0f), 25f);
             yield return new WaitForSeconds(0.05f);
         }

         panels[0].transform.GetChild(7).gameObject.SetActive(true);

         panels[0].transform.GetChild(9).gameObject.SetActive(false);
         panels[0].transform.GetChild(8).gameObject.SetActive(true);

         // The special item panel comes back only after the camera is in place, the same panel the
         // slot views hide first.
         panels[5].SetActive(true);//Main(2-3)

         cameraMoveGuard = true;
    }


    // Action Menu Play. Nesneler ayarlandı.
    public void Play() {
        GetComponent<AudioSource>().Play();
        panels[0].SetActive(false);
        // currentLevel counts from 1, so level 1 loads levels[0]. The level prefab is created with
        // no parent.
        Instantiate(levels[currentLevel - 1]);
        panels[4].transform.GetChild(4).GetComponent<Text>().text = "Level :" + currentLevel + " ";
        for (int x = 0; x < 2; x++) {
                // Each of the first two special item buttons is shown only if its count text
                // parses to more than 0.
                int itemCount = int.Parse(panels[5].transform.GetChild(x).GetChild(0).GetComponent<Text>().text);
                if (itemCount > 0) {
                    panels[5].transform.GetChild(x).gameObject.SetActive(true);
                }
        }
    }

    /// <summary>
    /// Closes the same panel that Escape opens and brings time back to normal. There is about a 51%
    /// chance it starts the InstertitialReklam coroutine.
    /// </summary>
    public void Continue() {
        GetComponent<AudioSource>().Play();
        Time.timeScale = 1;
        panels[8].SetActive(false);
        panels[8].transform.GetChild(1).gameObject.SetActive(false);

        if (Random.value < 0.51f) {
            StartCoroutine(GetComponent<InstertitialReklam>().InstertitialReklamiGoster());            
        }
    }

    public void NextLevel() {
        GetComponent<AudioSource>().Play();
        // currentLevel is compared but not changed here. While it is no greater than levels.Count,
        // the current level object is removed and the result panel is cleared for the next Play.
        // Otherwise panels[10] shows levelManager.rankImg.
        if (currentLevel <= levels.Count) {
            Destroy(levelManager.gameObject);
            panels[6].SetActive(false);
            panels[0].SetActive(true);  
            panels[6].transform.GetChild(0).GetChild(1).GetComponent<Text>().text = string.Empty;
            panels[6].transform.GetChild(0).GetChild(2).GetComponent<Text>().text = string.Empty;
            panels[6].transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
            panels[6].transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
            panels[6].transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
            panels[6].transform.GetChild(0).GetChild(6).GetComponent<Image>().enabled = false;

        } else {
            panels[10].transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = levelManager.rankImg;
            panels[10].transform.GetChild(0).GetChild(2).GetComponent<Image>().enabled = true;
            panels[6].SetActive(false);
            panels[10].SetActive(true);
        }

        // This chance, about 76%, is higher than the 51% used by the other menu actions.
        if (Random.value < 0.76f) {
            StartCoroutine(GetComponent<InstertitialReklam>().InstertitialReklamiGoster()); 
        }
    }

    public void TryAgain() {
        Time.timeScale = 1;
        GetComponent<AudioSource>().Play();
        // LoadScene takes effect at the end of the frame, so the chance check below still runs.
        SceneManager.LoadScene(1);

        if (Random.value < 0.51f) {
         StartCoroutine(GetComponent<InstertitialReklam>().InstertitialReklamiGoster());
        }
    }

    //Lost Panel - gameManager ile bağlantısı var.
    public void GoMainMenu() {
        Time.timeScale = 1;
        // Scene index 0 here, while TryAgain reloads index 1. Time is reset first because the
        // pause panel may have set it to 0.
        SceneManager.LoadScene(0);

        if (Random.value < 0.51f) {
            StartCoroutine(GetComponent<InstertitialReklam>().InstertitialReklamiGoster());
        }
    }

    public void Setting() {
        GetComponent<AudioSource>().Play();
        //Grafik ayarlarını yazıyor
        panels[9].transform.GetChild(1).GetChild(8).localPosition = panels[9].transform.GetChild(1).GetChild(PlayerPrefs.GetInt("QPPrefs", 1) + 5).localPosition;
        panels[9].transform.GetChild(0).GetChild(1).GetComponent<Slider>().value = PlayerPrefs.GetFloat("SPPrefs", 0.5f);
        panels[9].SetActive(true);
    }



    /// <summary>
    /// Saved as SPPrefs, the key Setting reads back with a default of 0.5.
    /// </summary>
    public void SoundSettings(float pVolume) {
        AudioListener.volume = pVolume;
        PlayerPrefs.SetFloat("SPPrefs", pVolume);
    }

    public void BrightnessSettings(float pBright) {
         Debug.Log("BirghtParam" + pBright);
         // Two linear blends meet at 0.5, the reset ambient colour. 0 gives (150,170,190) and 1
         // gives white. For example, 0.75 gives t = 0.5, about (227,242,255) in 0–255 terms.
         if (pBright >= 0.5f) {
             Color amb1 = new Color32(200, 230, 255, 255);
             Color amb2 = new Color32(255, 255, 255, 255);
             RenderSettings.ambientLight = Color.Lerp(amb1, amb2, (pBright - 0.5f) * 2f);
         } else {
             Color amb1 = new Color32(150, 170, 190, 255);
             Color amb2 = new Color32(200, 230, 255, 255);
             RenderSettings.ambientLight = Color.Lerp(amb1, amb2, pBright * 2f);

         }
     }

    public void GammaSettings(float pGamma) {
        // Offset by 1, so the reset slider value of 0.5 gives 1.5, which matches
        // ResetVideoSettings.
        RenderSettings.ambientIntensity = pGamma + 1f;
    }

    public void SetGraphSettings(int pQuality) {
        GetComponent<AudioSource>().Play();
        // The UI option index is shifted twice: by 5 to find the marker child, and by 2 to find
        // the Unity quality level. So option 1 means child 6 and quality level 3.
        panels[9].transform.GetChild(1).GetChild(8).localPosition = panels[9].transform.GetChild(1).GetChild(pQuality + 5).localPosition;
        PlayerPrefs.SetInt("QPPrefs", pQuality);
        QualitySettings.SetQualityLevel(pQuality + 2);
    }

    public void ResetGameSettings() {
        GetComponent<AudioSource>().Play();
        panels[9].transform.GetChild(0).GetChild(1).GetComponent<Slider>().value = 0.5f;
        AudioListener.volume = 0.5f;
        // The volume is set directly, but SPPrefs is not written here.
        panels[9].transform.GetChild(0).GetChild(3).GetComponent<Slider>().value = 0.5f;
    }

    public void ResetVideoSettings() {
        GetComponent<AudioSource>().Play();
        panels[9].transform.GetChild(1).GetChild(1).GetComponent<Slider>().value = 0.5f;
        RenderSettings.ambientLight = new Color32(200, 230, 255, 255);
        panels[9].transform.GetChild(1).GetChild(3).GetComponent<Slider>().value = 0.5f;
        RenderSettings.ambientIntensity = 1.5f;
        // Puts everything back to option 1 (child 6, QPPrefs 1, quality level 3), the same mapping
        // SetGraphSettings uses.
        panels[9].transform.GetChild(1).GetChild(8).localPosition = panels[9].transform.GetChild(1).GetChild(6).localPosition;
        PlayerPrefs.SetInt("QPPrefs", 1);
        QualitySettings.SetQualityLevel(3);
    }

    // Özel yeteneği oluşturup kalan sayısını düşürüyor.
    public void CreateSpecialItem(int itemIndex) {
        GetComponent<AudioSource>().Play();
        Instantiate(specialItems[itemIndex]);
        // The remaining count is kept only in the button's Text. It is parsed, lowered by one and
        // written back.
        int itemCount = int.Parse(panels[5].transform.GetChild(itemIndex).GetChild(0).GetComponent<Text>().text);
        --itemCount;
        panels[5].transform.GetChild(itemIndex).GetChild(0).GetComponent<Text>().text = string.Empty + itemCount;
        // Counts below 3 turn the text green. A count of 3 becomes 2 and turns green.
        if (itemCount < 3) {
            panels[5].transform.GetChild(itemIndex).GetChild(0).GetComponent<Text>().color = new Color32(0, 255, 0, 255);
        }
        panels[5].transform.GetChild(itemIndex).gameObject.SetActive(false);
        // The button is hidden right after use. The count goes to the timer as a value, so later
        // changes to the text do not affect that check.
        StartCoroutine(WaitForOpenLock(itemIndex, itemCount));
    }

    IEnumerator WaitForOpenLock(int itemIndex, int itemCount) {
        // This is a 20 s scaled-time delay, so it is held up while the game is paused. The button
        // comes back only if uses remain and panels[0] is hidden. A count that reached 0 leaves it
        // hidden for good.
        yield return new WaitForSeconds(20);
        if (itemCount > 0 && !panels[0].activeSelf) {
            panels[5].transform.GetChild(itemIndex).gameObject.SetActive(true);
        }
    }


    public AudioClip[] attackVoices;
    public IEnumerator AttackVoice() {
        // Random.Range with ints excludes the upper bound, giving 1 to 4, and it is drawn again at
        // each loop check. Every clip waits 4 s first and then plays on the AudioSource of
        // trenches[2], replacing any clip already playing there.
        for (int i = 0; i < Random.Range(1,5); i++) {
             yield return new WaitForSeconds(4f);
             trenches[2].GetComponent<AudioSource>().clip = attackVoices[Random.Range(0, attackVoices.Length)];
             trenches[2].GetComponent<AudioSource>().Play();
        }
    }

    public AudioClip[] winVoices;
    public IEnumerator WinVoice() {
        // Unlike AttackVoice, the clip plays at once and the 3 s wait comes after it. The loop
        // bound is again a new draw from 1 to 4 at each check.
        for (int i = 0; i < Random.Range(1,5); i++) {
             trenches[2].GetComponent<AudioSource>().clip = winVoices[Random.Range(0, winVoices.Length)];
             trenches[2].GetComponent<AudioSource>().Play();
             yield return new WaitForSeconds(3f);
        }
    }
}
