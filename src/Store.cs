/*
 * Runs an in-game store where a category of items is shown as a 3D preview that the player can
 * rotate by dragging, page through, and then buy or close. Each Add method fills three parallel
 * lists with the category's prefabs, description strings and prices, and spawns the first preview
 * under itemParent. It also hides gameplay panels, the directional light and the main camera, and
 * shows the store UI. NextItems and BackItems swap the preview and slide it in with a coroutine.
 * DoneButton and BuyButton choose which panels to restore from the preview's tag, and BuyButton
 * places the matching game prefab or raises a special-item counter before charging the price.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IDragHandler, so pointer drags over this object's UI turn the preview instead of
/// moving anything.
/// </summary>
public class Store : MonoBehaviour, IDragHandler {
	/// <summary>
	/// Written only through the TrenchIndex setter. BuyButton uses it to pick an entry in
	/// GameManager.trenches and to work out the soldier range bonus, so it must be set before a
	/// purchase.
	/// </summary>
	sbyte trenchIndex;
	/// <summary>
	/// Picks a child slot of the chosen trench. AddSoldiers takes it from its argument, AddBarriers
	/// sets 4 and AddMissiles sets 0. AddSpecials leaves it as it was.
	/// </summary>
	sbyte trenchSlotIndex;
	public Transform mainCamTransform;
	/// <summary>
	/// The game lists hold the prefabs placed in the world and are indexed by the same itemIndex as
	/// the preview lists, so their order must match the store order of each category.
	/// </summary>
	public List<GameObject> gameBarriers;
	public List<GameObject> gameSoldiers;
	public List<GameObject> gameMissiles;
	public List<GameObject> gameMine;
	public List<GameObject> gameSpecials;
	[Space(20)]
	public Transform itemParent;
	/// <summary>
	/// Preview prefabs per category. The Add methods copy one of these lists into currentItems.
	/// </summary>
	public List<GameObject> soldiers;
	public List<GameObject> barriers;
	public List<GameObject> missiles;
	public List<GameObject> specials;
	/// <summary>
	/// Shared position into currentItems, currentDescription, currentPrice and the game prefab
	/// lists; it is reset to 0 whenever a category is opened.
	/// </summary>
	int itemIndex;
	[Space(20)]
	public GameObject directionLight;
	/// <summary>
	/// Parallel lists rebuilt by each Add method. NextItems bounds only by currentItems.Count, so a
	/// category with more prefabs than descriptions or prices throws when paging past the last
	/// description.
	/// </summary>
	List<GameObject> currentItems=new List<GameObject>();
	List<string> currentDescription=new List<string>();
	List<short> currentPrice=new List<short>();
	public sbyte TrenchIndex{set{trenchIndex=value;}}
	public sbyte TrenchSlotIndex{set{trenchSlotIndex=value;}}
	/// <summary>
	/// Uses the horizontal drag only, negated. A drag 5 pixels to the right turns itemParent -5
	/// degrees about its own up axis.
	/// </summary>
	public void OnDrag(PointerEventData data){
		itemParent.transform.Rotate(Vector3.up,data.delta.x*-1);
	}
	
	
	/// <summary>
	/// Opens the soldier category with six descriptions and prices. Opening it with an empty
	/// soldiers list throws at currentItems[0].
	/// </summary>
	public void AddSoldiers(int pSlotIndex){
		TrenchSlotIndex=(sbyte)pSlotIndex;
		currentItems.Clear();
		currentDescription.Clear();
		currentPrice.Clear();
		currentDescription.Add("Power   :35\nSpeed   :45\nRange   :30\nHit Rate :50");
		currentDescription.Add("Power   :40\nSpeed   :50\nRange   :35\nHit Rate :55");
		currentDescription.Add("Power   :50\nSpeed   :60\nRange   :40\nHit Rate :65");
		currentDescription.Add("Power   :60\nSpeed   :75\nRange   :50\nHit Rate :45");
		currentDescription.Add("Power   :75\nSpeed   :85\nRange   :45\nHit Rate :25");
		currentDescription.Add("Power   :90\nSpeed   :15\nRange   :85\nHit Rate :90");
		currentPrice.Add(150);
		currentPrice.Add(200);
		currentPrice.Add(250);
		currentPrice.Add(300);
		currentPrice.Add(400);
		currentPrice.Add(500);
		for(int i=0;i<soldiers.Count;i++){
			currentItems.Add(soldiers[i]);
		}
		itemIndex=0;
		// The preview is created first and parented under itemParent only after the labels are
		// set.
		GameObject temp=Instantiate(currentItems[itemIndex]);
		// Child 0 of this object shows the description. Child 4 of the parent holds the price
		// label, which reads "$150" for the first soldier.
		transform.GetChild(0).GetComponent<Text>().text=currentDescription[itemIndex];
		transform.parent.GetChild(4).GetChild(0).GetComponent<Text>().text="$"+currentPrice[itemIndex];
		temp.transform.parent=itemParent;
		temp.transform.localPosition=new Vector3(0,0,0);
		// Clears any rotation left from earlier drags. The preview itself is then turned 180
		// degrees about Y relative to that reset parent.
		itemParent.localRotation=Quaternion.Euler(0,0,0);
		temp.transform.localRotation=Quaternion.Euler(0,180,0);
		// Panels 0 and 1 are hidden here. DoneButton and BuyButton show them again for the Respawn
		// and Building tags.
		mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(false);
		mainCamTransform.GetComponent<GameManager>().panels[1].SetActive(false);
		directionLight.SetActive(false);
		transform.parent.gameObject.SetActive(true);
		// The main camera stays disabled while the store is open; DoneButton and BuyButton
		// re-enable it.
		mainCamTransform.GetComponent<Camera>().enabled=false;
		itemParent.transform.parent.gameObject.SetActive(true);
	}
	/// <summary>
	/// Barriers always go to slot 4 of the chosen trench.
	/// </summary>
	public void AddBarriers(){
		TrenchSlotIndex=4;
		currentItems.Clear();
		currentDescription.Clear();
		currentPrice.Clear();
		currentDescription.Add("Defense   :%5\nHealth   :+10");
		currentDescription.Add("Defense   :%10\nHealth   :+20");
		currentDescription.Add("Defense   :%15\nHealth   :+30");
		currentPrice.Add(100);
		currentPrice.Add(150);
		currentPrice.Add(200);
		for(int i=0;i<barriers.Count;i++){
			currentItems.Add(barriers[i]);
		}
		itemIndex=0;
		GameObject temp=Instantiate(currentItems[itemIndex]);
		transform.GetChild(0).GetComponent<Text>().text=currentDescription[itemIndex];
		transform.parent.GetChild(4).GetChild(0).GetComponent<Text>().text="$"+currentPrice[itemIndex];
		temp.transform.parent=itemParent;
		temp.transform.localPosition=new Vector3(0,0,0);
		itemParent.localRotation=Quaternion.Euler(0,0,0);
		temp.transform.localRotation=Quaternion.Euler(0,180,0);
		mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(false);
		mainCamTransform.GetComponent<GameManager>().panels[1].SetActive(false);
		directionLight.SetActive(false);
		transform.parent.gameObject.SetActive(true);
		mainCamTransform.GetComponent<Camera>().enabled=false;
		itemParent.transform.parent.gameObject.SetActive(true);
	}
	/// <summary>
	/// Sets slot 0 and hides panel 2 instead of panel 1. The missile branch of BuyButton parents to
	/// the trench itself rather than to a slot.
	/// </summary>
	public void AddMissiles(){
		TrenchSlotIndex=0;
		currentItems.Clear();
		currentDescription.Clear();
		currentPrice.Clear();
		currentDescription.Add("Power   :275\nSpeed   :  10\nRange   :  10\nHit Rate :  35");
		currentDescription.Add("Power   :340\nSpeed   :  20\nRange   :  15\nHit Rate :  50");
		currentDescription.Add("Power   :500\nSpeed   :  30\nRange   :  20\nHit Rate :  75");
		currentPrice.Add(1000);
		currentPrice.Add(1500);
		currentPrice.Add(2500);
		for(int i=0;i<missiles.Count;i++){
			currentItems.Add(missiles[i]);
		}
		itemIndex=0;
		GameObject temp=Instantiate(currentItems[itemIndex]);
		transform.GetChild(0).GetComponent<Text>().text=currentDescription[itemIndex];
		transform.parent.GetChild(4).GetChild(0).GetComponent<Text>().text="$"+currentPrice[itemIndex];
		temp.transform.parent=itemParent;
		temp.transform.localPosition=new Vector3(0,0,0);
		itemParent.localRotation=Quaternion.Euler(0,0,0);
		temp.transform.localRotation=Quaternion.Euler(0,180,0);
		mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(false);
		mainCamTransform.GetComponent<GameManager>().panels[2].SetActive(false);
		directionLight.SetActive(false);
		transform.parent.gameObject.SetActive(true);
		mainCamTransform.GetComponent<Camera>().enabled=false;
		itemParent.transform.parent.gameObject.SetActive(true);
	}
	/// <summary>
	/// Hides panel 5, the special-item counters, which both DoneButton and BuyButton show again.
	/// The slot index is left untouched.
	/// </summary>
	public void AddSpecials(){
		mainCamTransform.GetComponent<GameManager>().panels[5].SetActive(false);
		currentItems.Clear();
		currentDescription.Clear();
		currentPrice.Clear();
		currentDescription.Add("Power   :245\nHit Rate :  10");
		currentDescription.Add("Power   :350\nHit Rate :  15");
		currentDescription.Add("Power   :500\nHit Rate :  20");
		currentDescription.Add("Power   :680\nHit Rate :  30");
		currentPrice.Add(500);
		currentPrice.Add(1000);
		currentPrice.Add(2000);
		currentPrice.Add(2500);
		for(int i=0;i<specials.Count;i++){
			currentItems.Add(specials[i]);
		}
		itemIndex=0;
		GameObject temp=Instantiate(currentItems[itemIndex]);
		transform.GetChild(0).GetComponent<Text>().text=currentDescription[itemIndex];
		transform.parent.GetChild(4).GetChild(0).GetComponent<Text>().text="$"+currentPrice[itemIndex];
		temp.transform.parent=itemParent;
		temp.transform.localPosition=new Vector3(0,0,0);
		itemParent.localRotation=Quaternion.Euler(0,0,0);
		temp.transform.localRotation=Quaternion.Euler(0,180,0);
		mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(false);
		directionLight.SetActive(false);
		transform.parent.gameObject.SetActive(true);
		mainCamTransform.GetComponent<Camera>().enabled=false;
		itemParent.transform.parent.gameObject.SetActive(true);
	}
	/// <summary>
	/// Does nothing on the last item. The coroutine starts before the index changes, but it only
	/// moves itemParent, so the order of these steps does not matter to it.
	/// </summary>
	public void NextItems(){
		if(itemIndex<currentItems.Count-1){
			// Destroy is deferred to the end of the frame, so the old preview is still child 0
			// while the new one is added after it.
			Destroy(itemParent.GetChild(0).gameObject);
			StartCoroutine(WaitforNextItem());
			itemIndex++;
			GameObject temp=Instantiate(currentItems[itemIndex]);
			transform.GetChild(0).GetComponent<Text>().text=currentDescription[itemIndex];
			transform.parent.GetChild(4).GetChild(0).GetComponent<Text>().text="$"+currentPrice[itemIndex];
			temp.transform.parent=itemParent;
			temp.transform.localPosition=new Vector3(0,0,0);
			temp.transform.localRotation=Quaternion.Euler(0,180,0);
		}
	}
	/// <summary>
	/// Mirror of NextItems that stops at index 0 and slides the preview in from the other side.
	/// </summary>
	public void BackItems(){
		if(itemIndex>0){
			Destroy(itemParent.GetChild(0).gameObject);
			StartCoroutine(WaitforBackItem());
			itemIndex--;
			GameObject temp=Instantiate(currentItems[itemIndex]);
			transform.GetChild(0).GetComponent<Text>().text=currentDescription[itemIndex];
			transform.parent.GetChild(4).GetChild(0).GetComponent<Text>().text="$"+currentPrice[itemIndex];
			temp.transform.parent=itemParent;
			temp.transform.localPosition=new Vector3(0,0,0);
			temp.transform.localRotation=Quaternion.Euler(0,180,0);
		}
	}
	/// <summary>
	/// Closes the store without buying. The preview's tag decides which panels come back: Respawn
	/// and Building restore 0 and 1, Missile restores 0 and 2, and Mine and Special restore only 0.
	/// </summary>
	public void DoneButton(){
		if(itemParent.GetChild(0).tag=="Respawn" || itemParent.GetChild(0).tag=="Building"){
			mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
			mainCamTransform.GetComponent<GameManager>().panels[1].SetActive(true);
		}
		else if(itemParent.GetChild(0).tag=="Missile"){
			mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
			mainCamTransform.GetComponent<GameManager>().panels[2].SetActive(true);
		}else if(itemParent.GetChild(0).tag=="Mine"){
			mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
		}else if(itemParent.GetChild(0).tag=="Special"){
			mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
		}
		// The preview is destroyed and the store hidden; light, main camera and panel 5 are
		// restored whatever the tag.
		Destroy(itemParent.GetChild(0).gameObject);
		itemParent.transform.parent.gameObject.SetActive(false);
		directionLight.SetActive(true);
		mainCamTransform.GetComponent<Camera>().enabled=true;
		mainCamTransform.GetComponent<GameManager>().panels[5].SetActive(true);
		transform.parent.gameObject.SetActive(false);
	}
	/// <summary>
	/// When Money is below the price nothing happens and the store stays open. Otherwise the item
	/// is placed, the store is closed, and the price is deducted last.
	/// </summary>
	public void BuyButton(){
		if(mainCamTransform.GetComponent<GameManager>().Money>=currentPrice[itemIndex]){
				if(itemParent.GetChild(0).tag=="Respawn"){
				mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
				mainCamTransform.GetComponent<GameManager>().panels[1].SetActive(true);
				// Only the slot's first child is removed before the new soldier is added.
				if(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex).childCount>0){
					Destroy(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex).GetChild(0).gameObject);		
				}
				
					// The soldier is spawned at x = -30, at the trench's height and the slot's
					// depth, turned 90 degrees about Y.
					GameObject temp=Instantiate(gameSoldiers[itemIndex]
												,new Vector3(-30,mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].position.y
													,mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex).position.z)
													,Quaternion.Euler(0,90,0));
				temp.transform.parent=mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex);
				// Range bonus is 50 minus 10 per trench index. Trench 0 gives +50, trench 2 gives
				// +30 and trench 5 gives 0, and any higher index lowers the range.
				temp.GetComponent<Milis>().range+=(50-(trenchIndex*10));
			}
			else if(itemParent.GetChild(0).tag=="Missile"){
				mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
				mainCamTransform.GetComponent<GameManager>().panels[2].SetActive(true);
					
					// Removes the trench's own first child, if it has one, before placing the
					// missile at the trench's position.
					if(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].childCount>0){
						Destroy(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(0).gameObject);		
					}
				
					GameObject temp=Instantiate(gameMissiles[itemIndex]
												,new Vector3(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].position.x
													,mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].position.y
													,mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].position.z)
													,Quaternion.identity);
					temp.transform.parent=mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex];
			}
			else if(itemParent.GetChild(0).tag=="Building"){
				mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
				mainCamTransform.GetComponent<GameManager>().panels[1].SetActive(true);
					if(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex).childCount>0){
						Destroy(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex).GetChild(0).gameObject);		
					}
					// The barrier uses the slot's x and z but is placed at ground height y = 0.
					GameObject temp=Instantiate(gameBarriers[itemIndex]
												,new Vector3(mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex).position.x
													,0
													,mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex).position.z)
													,Quaternion.identity);
					temp.transform.parent=mainCamTransform.GetComponent<GameManager>().trenches[trenchIndex].GetChild(trenchSlotIndex);
			}
			else if(itemParent.GetChild(0).tag=="Mine"){
				mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
				// A mine is spawned at its prefab's own position with no parent and no trench
				// lookup.
				Instantiate(gameMine[itemIndex]);
			}else if(itemParent.GetChild(0).tag=="Special"){
				mainCamTransform.GetComponent<GameManager>().panels[0].SetActive(true);
				
				// Counter child index is itemIndex - 2, so the fourth special (index 3) raises the
				// counter in child 1 of panel 5.
				Text tempText=mainCamTransform.GetComponent<GameManager>().panels[5].transform.GetChild(itemIndex-2).GetChild(0).GetComponent<Text>();
				// int.Parse throws if the counter text is not a whole number.
				int itemCount=int.Parse(tempText.text);
				itemCount++;
				tempText.text=string.Empty+itemCount;
				// Counts of 3 or more turn the counter green; CallSpecialItem turns it red again
				// below 3.
				if(itemCount>2){
					tempText.color=new Color32(0,255,0,255);
				}
			}
			Destroy(itemParent.GetChild(0).gameObject);
			itemParent.transform.parent.gameObject.SetActive(false);
			directionLight.SetActive(true);
			mainCamTransform.GetComponent<Camera>().enabled=true;
			mainCamTransform.GetComponent<GameManager>().panels[5].SetActive(true);
			transform.parent.gameObject.SetActive(false);
			// itemIndex is unchanged by the steps above, so the charged price is the one that was
			// shown.
			mainCamTransform.GetComponent<GameManager>().ReduceMoney(currentPrice[itemIndex]);
		}
	}
	/// <summary>
	/// Jumps itemParent to x = 10 and moves it back by 1 unit every 0.01 s. This takes about ten
	/// steps, until the squared distance to (0, 0.06, 0) is at most 0.0001.
	/// </summary>
	IEnumerator WaitforNextItem(){
		itemParent.localPosition=new Vector3(10,.06f,0);
		while(Vector3.SqrMagnitude(itemParent.localPosition-new Vector3(0,.06f,0))>.0001f){
			itemParent.localPosition=Vector3.MoveTowards(itemParent.localPosition,new Vector3(0,.06f,0),1);
			yield return new WaitForSeconds(.01f);
		}
	}
	/// <summary>
	/// Same slide as WaitforNextItem but starting from x = -10.
	/// </summary>
	IEnumerator WaitforBackItem(){
		itemParent.localPosition=new Vector3(-10,.06f,0);
		while((Vector3.SqrMagnitude(itemParent.localPosition-new Vector3(0,.06f,0)))>.0001f){
			itemParent.localPosition=Vector3.MoveTowards(itemParent.localPosition,new Vector3(0,.06f,0),1);
			yield return new WaitForSeconds(.01f);
		}
	}
	/// <summary>
	/// The parameter hides the itemIndex field. It indexes both the counter child of panel 5 and
	/// gameSpecials directly, with no -2 offset as in BuyButton. With a count of 0 nothing happens.
	/// </summary>
	public void CallSpecialItem(int itemIndex){
		Text tempText=mainCamTransform.GetComponent<GameManager>().panels[5].transform.GetChild(itemIndex).GetChild(0).GetComponent<Text>();
		int itemCount=int.Parse(tempText.text);
		if(itemCount>0){
			// Specials always appear at the fixed world point (-50, 12, -25).
			Instantiate(gameSpecials[itemIndex],new Vector3(-50,12,-25),Quaternion.identity);
			itemCount--;
			tempText.text=string.Empty+itemCount;
			// The counter is hidden for 20 seconds. Calls made during that time still work if the
			// count is above 0, because only the text is hidden.
			tempText.gameObject.SetActive(false);
			StartCoroutine(WaitForCallSpecialItem(tempText));
			if(itemCount<3){
				tempText.color=new Color32(200,0,0,255);
			}
		}
	}
	/// <summary>
	/// WaitForSeconds uses scaled time, so pausing via timeScale delays the counter's return.
	/// </summary>
	IEnumerator WaitForCallSpecialItem(Text pTempText){
		yield return new WaitForSeconds(20);
		pTempText.gameObject.SetActive(true);
	}
}
