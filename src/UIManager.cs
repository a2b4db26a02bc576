/*
 * Drives a Unity main menu whose buttons switch between the menu, credits, settings and story
 * panels. Quality and volume are saved in PlayerPrefs, and brightness, gamma and quality are
 * applied live. Play spawns the story prefab and starts Story, which fades a black overlay, moves
 * the camera, shows timed captions and then loads scene 1. All handlers reach panels by list index
 * and share the single AudioSource on this object, whose clip Story replaces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Indices as used below: 0 main menu, 1 credits, 2 settings, 3 story overlay; the handlers
	/// also reach children by fixed index, so reordering the hierarchy breaks them.
	/// </summary>
	public List<GameObject> panels;

	[Space(20)]
	public Light dLight;
	public Transform camPos;
	public AudioClip storySound;
	public AudioClip buttonSound;

	[Space(5)]
	public GameObject storyPrefab;
	private GameObject storyParent;
	public Image sceneEffect;
	public Text storyText;
	public RectTransform splashI;
	public RectTransform splashII;
	public RectTransform flag;

	private void Start ( ) {
		// Clears this saved key on every menu start.
		PlayerPrefs.DeleteKey("CLPrefs");
		
		// The saved quality index is offset by 2 before use, so the default 1 selects quality
		// level 3.
		QualitySettings.SetQualityLevel( PlayerPrefs.GetInt("QPPrefs",1) + 2 );
		AudioListener.volume = PlayerPrefs.GetFloat("SPPrefs",0.5f);
		
		Debug.Log("graph  :" + QualitySettings.GetQualityLevel());
		Debug.Log("volume :" + AudioListener.volume);

		StartCoroutine(FbButtonMove());
	}

	private IEnumerator FbButtonMove ( ) {
		// Slides child 4 of the menu toward (315, 209.34) by 5 units every 0.025 s until the
		// squared distance is at most 0.0001.
		while ( Vector3.SqrMagnitude(panels[0].transform.GetChild(4).localPosition-new Vector3(315,209.34f,0)) > 0.0001f ) {
			panels[0].transform.GetChild(4).localPosition = Vector3.MoveTowards(panels[0].transform.GetChild(4).localPosition,new Vector3(315,209.34f,0), 5);
			yield return new WaitForSeconds(0.025f);
		}
	}

	public void OpenFbPage ( ) {
		GetComponent<AudioSource>().Play();
		Application.OpenURL("https://www.facebook.com/exampleGameMaker/");
	}

	public void Play ( ) {
		GetComponent<AudioSource>().Play();

		panels[0].SetActive(false);
		panels[3].SetActive(true);

		RenderSettings.fog = false;
		
		// Story sets this key to 1 just before it loads scene 1, so this child appears only once
		// the story has finished at least once.
		if ( PlayerPrefs.GetInt("NextGuardPrefs" , 0) == 1 ) {
			panels[3].transform.GetChild(3).gameObject.SetActive(true);
		}
		
		// Must exist before Story starts, because Story switches this instance's children 0, 1 and
		// 2.
		storyParent = Instantiate(storyPrefab);
		StartCoroutine(Story());
	}

	public void OpenCreditsPanel ( ) {
		GetComponent<AudioSource>().Play();
		StartCoroutine(WaitedForCreditsPanel());
		Debug.Log("crediye girdim cıktım");
	}

	private IEnumerator WaitedForCreditsPanel ( ) {
		Debug.Log("waitede girdim");
		panels[1].SetActive(true);
		// Resets the scroll start on each opening: it runs from y -450 to 1450 at 1 unit per 0.01
		// s tick, which is 1900 ticks.
		panels[1].transform.GetChild(0).localPosition = new Vector3(0,-450,0);
		while ( Vector3.SqrMagnitude(panels[1].transform.GetChild(0).localPosition-new Vector3(0,1450,0)) > 0.0001f ) {
			panels[1].transform.GetChild(0).localPosition = Vector3.MoveTowards(panels[1].transform.GetChild(0).localPosition,new Vector3(0,1450,0), 1);
			yield return new WaitForSeconds(0.01f);
		}
		
		// Reached when the scroll ends, either naturally or through CreditsDoneButton, which jumps
		// it to the end.
		panels[0].SetActive(true);
		panels[1].SetActive(false);
		
		// Runs on roughly 51% of closings and needs an InstertitialReklam component on this
		// object.
		if ( Random.value < 0.51f ) StartCoroutine(GetComponent<InstertitialReklam>().InstertitialReklamiGoster());
		
		Debug.Log("waitedten cıktım");
	}

	public void CreditsDoneButton ( ) {
		GetComponent<AudioSource>().Play();
		// Puts the credits at the loop's target, so the WaitedForCreditsPanel loop ends on its
		// next check and restores the menu there.
		panels[1].transform.GetChild(0).localPosition = new Vector3(0,1450,0);
	}

	public void Quit ( ) {
		GetComponent<AudioSource>().Play();
		Application.Quit();
	}
	
	public void OpenSettingsPanel ( ) {
		GetComponent<AudioSource>().Play();
		
		// Children 11 and up are the quality options and child 14 is a marker moved onto the saved
		// one; the default 1 puts it on child 12.
		panels[2].transform.GetChild(14).localPosition = panels[2].transform.GetChild( PlayerPrefs.GetInt("QPPrefs",1) + 11 ).localPosition;
		panels[2].transform.GetChild(2).GetComponent<Slider>().value = PlayerPrefs.GetFloat("SPPrefs",0.5f);
		
		panels[2].SetActive(true);
		panels[0].SetActive(false);
	}
	
	public void CloseSettingsPanel ( ) {
		GetComponent<AudioSource>().Play();
		panels[0].SetActive(true);
		panels[2].SetActive(false);
		
		if ( Random.value < 0.51f ) StartCoroutine(GetComponent<InstertitialReklam>().InstertitialReklamiGoster());
	}

	public void SoundSettings ( float pVolume ) {
		AudioListener.volume = pVolume;
		// Saved under the same key that Start and OpenSettingsPanel read.
		PlayerPrefs.SetFloat("SPPrefs",pVolume);
	}

	public void BrightnessSettings ( float pBright ) {
		Debug.Log("BirghtParam" + pBright);
		// Below 0.5 the tint goes from dark to mid, and from 0.5 up it goes from mid to white.
		// Each half spans its own two tints, so 0.5 gives the mid tint (200,230,255).
		if ( pBright >= 0.5f ) {
			Color baseColor = new Color32(200,230,255,255);
			Color targetColor = new Color32(255,255,255,255);
			// For example, 0.75 gives t = 0.5, which lands halfway to white at about (227, 242,
			// 255); 0.25 falls in the other branch and gives about (175, 200, 222).
			RenderSettings.ambientLight = Color.Lerp(baseColor,targetColor,(pBright-0.5f)*2);
		}
		else {
			Color baseColor = new Color32(150,170,190,255);
			Color targetColor = new Color32(200,230,255,255);
			RenderSettings.ambientLight = Color.Lerp(baseColor,targetColor,pBright*2);
		}
	}

	public void GammaSettings ( float pGamma ) {
		// A slider value of 0.5 gives intensity 1.5, the value ResetVideoSettings restores.
		RenderSettings.ambientIntensity = pGamma + 1;
	}

	public void SetGraphSettings ( int pQuality ) {
		GetComponent<AudioSource>().Play();
		
		// Option p moves the marker onto child p+11 and selects quality level p+2; for example, 2
		// gives child 13 and level 4.
		panels[2].transform.GetChild(14).localPosition = panels[2].transform.GetChild(pQuality+11).localPosition;
		PlayerPrefs.SetInt("QPPrefs",pQuality);
		QualitySettings.SetQualityLevel(pQuality+2);
	}

	public void ResetGameSettings ( ) {
		GetComponent<AudioSource>().Play();
		panels[2].transform.GetChild(2).GetComponent<Slider>().value = 0.5f;
		AudioListener.volume = 0.5f;
		panels[2].transform.GetChild(4).GetComponent<Slider>().value = 0.5f;
	}

	public void ResetVideoSettings ( ) {
		GetComponent<AudioSource>().Play();
		// These values equal BrightnessSettings(0.5), GammaSettings(0.5) and SetGraphSettings(1).
		panels[2].transform.GetChild(7).GetComponent<Slider>().value = 0.5f;
		RenderSettings.ambientLight = new Color32(200,230,255,255);
		panels[2].transform.GetChild(9).GetComponent<Slider>().value = 0.5f;
		RenderSettings.ambientIntensity = 1.5f;
		panels[2].transform.GetChild(14).localPosition = panels[2].transform.GetChild(12).localPosition;
		PlayerPrefs.SetInt("QPPrefs",1);
		QualitySettings.SetQualityLevel(3);
	}

	private IEnumerator Story ( ) {
		yield return new WaitForSeconds(1);
		
		// sceneEffect is a black overlay whose alpha is the loop counter: high alpha hides the
		// scene, and counting down fades it in.
		RenderSettings.ambientLight = new Color32(0,0,0,0);
		Camera.main.transform.position = new Vector3(48,49,-11.5f);
		Camera.main.transform.rotation = Quaternion.Euler(32.65f,8,0);
		dLight.enabled = false;

		GetComponent<AudioSource>().clip = storySound;
		GetComponent<AudioSource>().Play();
		storyText.enabled = true;
		storyText.text = "Before our lands were invaded we were very happy people.";
		// Byte bounds stop before the counter wraps: 252 stepping by 3 ends at 3 and exits at 0,
		// giving 84 steps of 0.05 s, about 4.2 s.
		for ( byte i = 252 ; i > 2 ; i -= 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			yield return new WaitForSeconds(0.05f);
		}
		
		storyText.text = "We had a beautiful life...";
		yield return new WaitForSeconds(2);
		storyText.text = storyText.text + "\n" + "...Here was our heaven.";
		yield return new WaitForSeconds(2);
		storyText.enabled = false;
		
		for ( byte i = 3 ; i < 253 ; i += 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(2);
		
		
		storyText.enabled = true;
		storyText.text = "And then they came.";
		yield return new WaitForSeconds(3);
		storyText.enabled = false;
		storyParent.transform.GetChild(0).gameObject.SetActive(false);
		storyParent.transform.GetChild(1).gameObject.SetActive(true);
		
		RenderSettings.ambientLight = new Color32(200,230,255,255);
		Camera.main.transform.position = new Vector3(58,5,-63);
		Camera.main.transform.rotation = Quaternion.Euler(20,30,0);

		// Runs alongside the fade below and shows its caption after 2 s; the captions that later
		// start the same way overwrite storyText in turn.
		StartCoroutine(WaitForText("They changed our life into hell for a heaven they believed in.",2));
		Transform isisParent = storyParent.transform.GetChild(1).GetChild(0);
		// Takes 127 steps, from 253 down to 3 by 2, while the figure group and the camera drift
		// toward fixed targets.
		for ( byte i = 253 ; i > 1 ; i -= 2 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			
			isisParent.localPosition = Vector3.MoveTowards( isisParent.localPosition , new Vector3(-62,0,1.14f) , 0.2f );
			Camera.main.transform.position = Vector3.MoveTowards( Camera.main.transform.position , new Vector3(68,5,-63) , 0.05f );
			
			yield return new WaitForSeconds(0.05f);
		}
		storyText.enabled = false;
		
		for ( byte i = 3 ; i < 253 ; i += 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			isisParent.localPosition = Vector3.MoveTowards( isisParent.localPosition , new Vector3(-62,0,1.14f) , 0.2f );
			Camera.main.transform.position = Vector3.MoveTowards( Camera.main.transform.position , new Vector3(68,5,-63) , 0.05f );
			yield return new WaitForSeconds(0.05f);
		}
		// Turns on child 0 of the story panel, which the splash and flag growth below depend on;
		// it is hidden again after the next fade-out.
		panels[3].transform.GetChild(0).gameObject.SetActive(true);

		StartCoroutine(WaitForText("They call themselves Black-flags and everywhere they stepped watered with blood and tears.",2));
		for ( byte i = 252 ; i > 2 ; i -= 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			yield return new WaitForSeconds(0.05f);
		}
		
		StartCoroutine(WaitForText("They kill our boys and abduct away our girls and women.",3));
		// Grows from 102 to 998 by 2, 449 steps at 0.025 s each.
		for ( int i = 102 ; i < 999 ; i += 2 ) {
			splashI.sizeDelta = new Vector2(i,i);
			yield return new WaitForSeconds(0.025f);
		}
		// Sizes 0, 15, … 135 at a 0.6 aspect ratio, ending at 135 by 81.
		for ( int i = 0 ; i < 136 ; i += 15 ) {
			flag.sizeDelta = new Vector2(i,i*0.6f);
			yield return new WaitForSeconds(0.05f);
		}
		
		for ( byte i = 3 ; i < 253 ; i += 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			yield return new WaitForSeconds(0.05f);
		}
		panels[3].transform.GetChild(0).gameObject.SetActive(false);
		storyParent.transform.GetChild(1).gameObject.SetActive(false);
		
		storyParent.transform.GetChild(2).gameObject.SetActive(true);
		Camera.main.transform.position = new Vector3(100.5f,3.5f,-52.2f);
		Camera.main.transform.rotation = Quaternion.Euler(55,-15,0);
		storyText.enabled = true;
		storyText.text = "Until now they attacked the townspeople around us...";
		for ( byte i = 252 ; i > 2 ; i -= 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			Camera.main.transform.position = Vector3.MoveTowards( Camera.main.transform.position , new Vector3(109.332f,3.5f,-49.83f) , 0.05f );
			yield return new WaitForSeconds(0.05f);
		}
		storyText.enabled = false;
		for ( byte i = 3 ; i < 253 ; i += 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			Camera.main.transform.position = Vector3.MoveTowards( Camera.main.transform.position , new Vector3(109.332f,3.5f,-49.83f) , 0.05f );
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(1);
		
		panels[3].transform.GetChild(0).gameObject.SetActive(true);
		StartCoroutine(WaitForText("And now they come here.", 2));
		// Steps by 4 from 251 and ends at 7, so this fade-in is faster than the others.
		for ( byte i = 251 ; i > 3 ; i -= 4 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			yield return new WaitForSeconds(0.05f);
		}
		
		// Grows from 102 to 298, 99 steps.
		for ( int i = 102 ; i < 299 ; i += 2 ) {
			splashII.sizeDelta = new Vector2(i,i);
			yield return new WaitForSeconds(0.025f);
		}

		for ( byte i = 3 ; i < 253 ; i += 3 ) {
			sceneEffect.color = new Color32(0,0,0,i);
			yield return new WaitForSeconds(0.05f);
		}

		// Saved before the scene change so that Play later reveals the extra story-panel child.
		PlayerPrefs.SetInt("NextGuardPrefs" , 1);
		SceneManager.LoadScene(1);
	}
	
	private IEnumerator WaitForText ( string pText , float pTime ) {
		yield return new WaitForSeconds(pTime);
		storyText.enabled = true;
		storyText.text = pText;
	}

	public void NextButton ( ) {
		// Story replaced the shared clip with storySound, so the button sound must be restored
		// here before it plays.
		GetComponent<AudioSource>().clip = buttonSound;
		GetComponent<AudioSource>().Play();
		SceneManager.LoadScene(1);
	}
}
