/*
 * Runs a lucky-ticket screen. The player spends coins on a ticket, three randomly drawn unowned
 * hero or vehicle items appear in slots, one picked slot is unlocked for free, and the others can
 * be bought or shared as a screenshot. Load fills pInfos through SetRandomItems before Show resets
 * the UI and dims the scene light. TakeTicketButtonPressed spends the coins and animates the
 * ticket, then slots are enabled after a delay, and SlotPressed unlocks the pick and reveals the
 * rest. pInfos is indexed in parallel with every per-slot list, and flags set here are polled in
 * Update to gate input and drive per-frame easing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.Rendering;
using TMPro;

public class CGLuckyTicket : MonoBehaviour
{

	/// <summary>
	/// Blocks a second slot pick per ticket; SlotPressed sets it and TakeTicketButtonPressed clears
	/// it for the next ticket.
	/// </summary>
	bool isSlotPressed = false;
	
	public Image backImage;

	public RectTransform rays;
	public Animator raysAnimator;
	public GameObject LuckyTicketGO;

	public TextMeshProUGUI coinsText;

	public TextMeshProUGUI playLotteryCoinsText;

	public Animation backButtonAnimation;
	public Animation buttonsPanelAnimation;

	public Button playButton;
	public Button backButton;
	public Button shareButton;

	Animator boxAnimator;

	public List<CGLuckyTicketSlot> luckySlots;
	public List<GameObject> heroMarkers;
	public List<GameObject> heroMarkersPos;
	public List<RectTransform> raysMarkers;

	public List<LuckyTicketHero> vanDammNodesList;
	public List<LTActionButton> bonusActionList;
	public List<TextMeshProUGUI> bonusNamesList;
	public List<TextMeshProUGUI> bonusCategoriesList;
	public List<Image> bonusCategoriesBackList;

	List<GMProductInfo> pInfos;

	public int normalGenerateWeight = 3;
	public int rareGenerateWeight = 2;
	public int epicGenerateWeight = 1;
	public int ticketsCountToShowRateUs = 2;

	/// <summary>
	/// Every per-slot list (slots, markers, nodes, action buttons, texts) is indexed from 0 to this
	/// count, so each must hold at least this many entries.
	/// </summary>
	int MAX_SLOTS_COUNT = 3;

	/// <summary>
	/// Index of the slot picked on the current ticket, read by the share flow; it stays -1 until
	/// the first SlotPressed.
	/// </summary>
	int slotPressed = -1;

	/// <summary>
	/// True while taking a ticket must be ignored: set by Show and by each take, and cleared only
	/// by the delayed EnableButtons or SetPlayEnabled.
	/// </summary>
	bool lotteryPlayPressed = true;

	/// <summary>
	/// Light intensity and shadow mode saved by Show so that Hide can put the scene light back.
	/// </summary>
	float startLightIntencity;
	LightShadows prevShadows;

	public RectTransform buttonsPanel;
	public RectTransform namesPanel;

	
	
	/// <summary>
	/// Tells StartHideTicket whether the ticket flies out for the first time or must first return
	/// and redraw the items.
	/// </summary>
	bool isFirstTake = false;

	public RectTransform captionPanel;

	bool shoulAnimateBackAlpha = false;

	bool shouldCorectPositions = false;

	public Button boxButton;

	public GameObject screenShotFocus;

	public Animator backImageAnimator;

	public ParticleSystem buyParticles;

	public AudioClip takeCoins;
	public AudioClip winCommon;
	public AudioClip winEpic;
	public AudioClip winRare;
	public AudioClip buyTicket;

	/// <summary>
	/// Coin-spend lock: startCoinsChangeLock sets it, and Update clears it two seconds later, so a
	/// second take within that window is refused.
	/// </summary>
	bool checkCoinsOverflow = false;
	float coinsOverflowTimer = 0f;
	int coinsOverflowValue = 0;

	bool isClosing = false;

	private static Action<GameObject> ara;

	/// <summary>
	/// Routes every slot's press to SlotPressed; the slot passes its own GameObject and its index.
	/// </summary>
	void Awake()
	{
		boxAnimator = LuckyTicketGO.GetComponent<Animator>();

		foreach (CGLuckyTicketSlot slot in luckySlots)
		{
			slot.pressActionCallBack = SlotPressed;
		}
	}


	/// <summary>
	/// Fixes the coin balance after the spend before any counting starts, so CoinsCountDown has a
	/// fixed floor. Returns false, and nothing is charged, while a previous spend is still inside
	/// its two-second window.
	/// </summary>
	bool startCoinsChangeLock()
	{
		if(checkCoinsOverflow)
		{
			Debug.LogError("Coins lock activated");
			return false;
		}
		checkCoinsOverflow = true;
		coinsOverflowTimer = 0f;
		coinsOverflowValue = SaveManager.playersDataSave.CoinsCount - SaveManager.fuseDataSave.LotteryTicketPrice;
		return true;
	}


    /// <summary>
    /// Animates the coin label down by 4 per frame, then writes the balance fixed by
    /// startCoinsChangeLock. Example: balance 100, price 10: the loop runs for i = 0, 4, 8 and
    /// shows 96, 92, then 88, which is clamped to 90, and the saved balance becomes 90.
    /// </summary>
    IEnumerator CoinsCountDown()
    {
        int startVal = SaveManager.playersDataSave.CoinsCount;

        for (int i = 0; i < SaveManager.fuseDataSave.LotteryTicketPrice; i+=4)
        {
            startVal -= 4;
            if(startVal<coinsOverflowValue)
                startVal = coinsOverflowValue;
            coinsText.text = startVal.ToString();
            yield return null;
        }

		SaveManager.playersDataSave.CoinsCount = coinsOverflowValue;
        coinsText.text = SaveManager.playersDataSave.CoinsCount.ToString();
    }

	void Update()
	{
        // Escape acts as Back only while the screen is not already closing, no splash or modal
        // window covers it, and the back button is enabled.
        if(!isClosing && Input.GetKeyDown(KeyCode.Escape) && 
			!GameController.Instance.canvasGame.splashScreen.contentGO.activeSelf &&
		   !GameController.Instance.canvasGame.modalWindow.gameObject.activeSelf &&
		   backButton.enabled)
        {
            BackButtonPressed();
        }

        if(checkCoinsOverflow)
		{
            coinsOverflowTimer += Time.deltaTime;
			if(coinsOverflowTimer > 2f)
			{
				checkCoinsOverflow = false;
			}
		}

		// After a pick, eases each item node 10% per frame toward its marker position, until every
		// node's world x lies within 0.1 of its hero marker.
		if(shouldCorectPositions)
		{
			bool shouldStop = true;
			for(int i=0; i<MAX_SLOTS_COUNT; i++)
			{
				vanDammNodesList[i].transform.localPosition = new Vector3(Mathf.Lerp(vanDammNodesList[i].transform.localPosition.x,heroMarkersPos[i].transform.localPosition.x,0.1f),
																		  Mathf.Lerp(vanDammNodesList[i].transform.localPosition.y,heroMarkersPos[i].transform.localPosition.y,0.1f),
																		  Mathf.Lerp(vanDammNodesList[i].transform.localPosition.z,heroMarkersPos[i].transform.localPosition.z,0.1f));

				// heroMarkersPos was moved onto heroMarkers' world position in SetHeroesInSlots,
				// so this world-space check matches the local-space target being approached.
				if(Mathf.Abs(vanDammNodesList[i].transform.position.x-heroMarkers[i].transform.position.x)>0.1f)
				{
					shouldStop = false;
				}
			}
            
			if(shouldStop)
			{
				shouldCorectPositions = false;
			}
		}

		// Fades the backdrop to full opacity at 40% per step. Starting from Show's 0.9 it reads
		// 0.94, then 0.964; that is within 0.05 of 1, so it snaps to 1 and the light goes to 2.
		if(shoulAnimateBackAlpha)
		{
			float alph = Mathf.Lerp(backImage.color.a,1f,0.4f);
			if(Mathf.Abs(1f-alph)<0.05f)
			{
				shoulAnimateBackAlpha = false;
				GameController.Instance.gameLight.intensity = 2f;
				alph = 1f;
			}
			backImage.color = new Color(backImage.color.r,backImage.color.g,backImage.color.b,alph);
		}
	}

	/// <summary>
	/// Returns true if at least one hero or vehicle item is neither owned nor locked and has a
	/// category below 10. Vehicles whose index (localIDIndex minus 1) is 21 are not counted, as in
	/// SetRandomItems.
	/// </summary>
	public bool isEnoghItems()
	{
		int countNotBought = 0;
		for (int i = 0; i < SaveManager.Instance.HeroItemsShop.getPInfoCount(); i++) 
		{
			GMProductInfo pInfo = SaveManager.Instance.HeroItemsShop.getPInfo(i);
			if (!pInfo.enabled && (pInfo.category<10) && !pInfo.locked)
			{
				countNotBought++;
			}
		}


		for (int i = 0; i < SaveManager.Instance.VehicleItemsShop.getPInfoCount(); i++) 
		{
			GMProductInfo pInfo = SaveManager.Instance.VehicleItemsShop.getPInfo(i);
			if (!pInfo.enabled && (pInfo.category<10) && !pInfo.locked && pInfo.localIDIndex-1!=21)
			{
				countNotBought++;
			}
		}
		if(countNotBought >= 1)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// Compares the balance with the ticket price at call time; SlotPressed uses it to decide
	/// whether another ticket can be offered.
	/// </summary>
	public bool isEnoghtCoins ()
	{
		int priceofTicket = SaveManager.fuseDataSave.LotteryTicketPrice;
		return SaveManager.playersDataSave.CoinsCount >= priceofTicket;
	}

	/// <summary>
	/// Must run before Show and before any slot press, since the first ticket's items come from the
	/// pInfos filled here.
	/// </summary>
	public void Load()
	{
		SetRandomItems();
	}

	/// <summary>
	/// Prepares the screen for the first ticket: the box and take button stay inert for 1.1
	/// seconds, the slots are disabled, and the side panels are parked off-screen for their
	/// animations.
	/// </summary>
	public void Show()
	{
		boxButton.enabled = false;
		lotteryPlayPressed = true;
		Invoke("EnableButtons",1.1f);
		shouldCorectPositions = false;
		playButton.gameObject.SetActive(true);
		shareButton.gameObject.SetActive(false);
		rays.gameObject.SetActive(false);
		backImage.color = new Color(backImage.color.r,backImage.color.g,backImage.color.b,0.9f);
		shoulAnimateBackAlpha = true;
		captionPanel.gameObject.SetActive(false);
		
		// Turning the caption off and on in the same call makes Unity run its disable and enable
		// handlers again.
		captionPanel.gameObject.SetActive(true);
		
		playButton.enabled = true;
		buttonsPanelAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);

		isFirstTake = true;
		SetSlotsEnabled(false);
		captionPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,captionPanel.GetComponent<RectTransform>().anchoredPosition.y);

		buttonsPanel.anchoredPosition = new Vector2(1500f,buttonsPanel.anchoredPosition.y);
		namesPanel.anchoredPosition = new Vector2(-1500f,namesPanel.anchoredPosition.y);

		gameObject.SetActive(true);
		// Light state is captured before this screen changes it; Hide restores exactly these
		// values.
		startLightIntencity = GameController.Instance.gameLight.intensity;
		

		prevShadows = GameController.Instance.gameLight.shadows;
		GameController.Instance.gameLight.shadows = LightShadows.None;
		
		// The ticket box starts at zero scale; its animations bring it into view.
		LuckyTicketGO.gameObject.transform.localScale = new Vector3(0f,0f,0f);
		boxAnimator.Play("BoxIdle");
		GetComponent<Animation>().Play("ShowLuckyTicket");
		backImageAnimator.SetInteger("Category",1);//"ItemCategoryIndex-int"
		playLotteryCoinsText.text = SaveManager.fuseDataSave.LotteryTicketPrice.ToString();
		coinsText.text = SaveManager.playersDataSave.CoinsCount.ToString();
	}

	/// <summary>
	/// Invoked 1.1 seconds after Show, and only from there opens the box button and ticket taking.
	/// </summary>
	void EnableButtons()
	{
		boxButton.enabled = true;
		lotteryPlayPressed = false;
	}

	/// <summary>
	/// Draws one item per slot from the unowned, unlocked hero and vehicle items with a category
	/// below 3, models each one in its slot node, and records it in pInfos. Each pick is tagged in
	/// userData with 0 for hero and 1 for vehicle; the text, share, pick and action code branch on
	/// that tag.
	/// </summary>
	void SetRandomItems()
	{
		int maxPriceCategory = 3;
		List<GMProductInfo> pInfosArmor = new List<GMProductInfo>();
        List<GMProductInfo> pInfosVehicle = new List<GMProductInfo>();

        for (int i = 0; i < SaveManager.Instance.HeroItemsShop.getPInfoCount(); i++) 
		{
			GMProductInfo pInfo = SaveManager.Instance.HeroItemsShop.getPInfo(i);
			if (!pInfo.enabled && !pInfo.locked && pInfo.category < maxPriceCategory)
			{
				pInfosArmor.Add(pInfo);
			}
		}

        for (int i = 0; i < SaveManager.Instance.VehicleItemsShop.getPInfoCount(); i++)
        {
            GMProductInfo pInfo = SaveManager.Instance.VehicleItemsShop.getPInfo(i);
            if (!pInfo.enabled && !pInfo.locked && pInfo.category < maxPriceCategory )
            {
                // The vehicle with index 21 (localIDIndex minus 1) is never offered.
                if (pInfo.localIDIndex - 1 == 21)
                {
                    continue;
                }
                pInfosVehicle.Add(pInfo);
            }
        }

		// The list is reused across tickets, so its entries are replaced rather than added to.
		if(pInfos == null)
		{
			pInfos = new List<GMProductInfo>();
		}
		else
		{
			pInfos.Clear();
		}

		bool deleteItemAfterUse;
		
		for (int i = 0; i < MAX_SLOTS_COUNT; i++)
        {
			// Modifiable connections
			int numOfHeroesAvailable = pInfosArmor.Count; // number of items in each armor and vehicle category
			int numOfVehiclesAvailable = pInfosVehicle.Count;
			// With no candidate of either kind the draw stops here.
			if (numOfHeroesAvailable == 0 && numOfVehiclesAvailable == 0) {
				Debug.LogError("No price items");
				return;
			}

            float r = UnityEngine.Random.Range(0f, 1f);
            List<GMProductInfo> pInfoList = pInfosVehicle;
			int typeUserData = 1;
			// The kind is a coin flip. If one pool is empty the other is forced, and the vehicle
			// check comes last, so it wins if both were empty.
			if (r < 0.5f) {
				typeUserData = 0;
				pInfoList = pInfosArmor;
            }

			if (numOfHeroesAvailable == 0) {
				pInfoList = pInfosVehicle;
				typeUserData = 1;
            }
            if (numOfVehiclesAvailable == 0) {
                typeUserData = 0;
                pInfoList = pInfosArmor;
            }

			// A drawn item is removed from its pool only when the pools together hold at least 3
			// items. With fewer, the same item can fill several slots, and SetHeroesInSlots then
			// hides the duplicate buttons.
			deleteItemAfterUse = (numOfHeroesAvailable + numOfVehiclesAvailable >= 3);

			// Set random model for this connection
			int randValue = (int)(UnityEngine.Random.Range(0, pInfoList.Count) + 0.5f);
			// The integer Random.Range excludes its upper bound, so the +0.5 and truncation keep
			// the value in range; this clamp bounds it to the last index all the same.
			if (randValue > pInfoList.Count - 1) {
				randValue = pInfoList.Count - 1;
			}
            // Model prefabs are looked up by localIDIndex minus 1, the same index used for the
            // enum names in UpdateTexts.
            int modelIndex = pInfoList[randValue].localIDIndex-1;
            GetRandomModel(modelIndex, i, typeUserData == 0);
			


			//Selecting the "light-block" for the rarity banner
            switch(pInfoList[randValue].category)
            {
                // Rarity banner tint per category: Plus5k and Plus10k share one colour, and an
                // unlisted category keeps whatever tint the banner already had.
                case GMProductInfo.Category.Defualt:
                    bonusCategoriesBackList[i].color = new Color(46f/255f,73f/255f,255f/255f);
                    break;

                case GMProductInfo.Category.Plus1k:
                    bonusCategoriesBackList[i].color = new Color(17f/255f,89f/255f,56f/255f);
                    break;

                case GMProductInfo.Category.Plus5k:
                    bonusCategoriesBackList[i].color = new Color(61f/255f,5f/255f,104f/255f);
                    break;
                
                case GMProductInfo.Category.Plus10k:
                    bonusCategoriesBackList[i].color = new Color(61f/255f,5f/255f,104f/255f);
                    break;

                default:
                    break;
            }

            // Writing in list
            pInfoList[randValue].userData = typeUserData;

            // pInfos keeps the shop's own product objects, so setting enabled later on an entry
            // marks that shop item as owned.
            pInfos.Add(pInfoList[randValue]);

            if (deleteItemAfterUse) {
                pInfoList.RemoveAt(randValue);
            }
        }
	}


	/// <summary>
	/// Invoked 0.1 seconds after a pick. It fills each slot's name from a localization key built
	/// from the item's enum name, and fills its rarity label; Plus10k reads as epic, and unknown
	/// categories read as common.
	/// </summary>
	void UpdateTexts()
	{
		for (int iterator = 0; iterator < MAX_SLOTS_COUNT; iterator++)
		{
			GMProductInfo pI = pInfos[iterator];
			if(pI.userData == 0)
			{
				bonusNamesList[iterator].text = ScriptLocalization.Get("character_"+((heroType)(pI.localIDIndex-1)).ToString());
			}
			else
			{
				bonusNamesList[iterator].text = ScriptLocalization.Get("vehicle_"+((vehicleType)(pI.localIDIndex-1)).ToString());
			}

			string category;//"ItemCategoryIndex-int"

			switch(pI.category)
			{
				case GMProductInfo.Category.Defualt:
					category = ScriptLocalization.Get("item_common");
					break;

				case GMProductInfo.Category.Plus1k:
					category = ScriptLocalization.Get("item_rare");
					break;

				case GMProductInfo.Category.Plus5k:
					category = ScriptLocalization.Get("item_epic");
					break;

                case GMProductInfo.Category.Plus10k:
                    category = ScriptLocalization.Get("item_epic");
                    break;

                default:
                    category = ScriptLocalization.Get("item_common");
                    break;
			}

			bonusCategoriesList[iterator].text = category;
		}
	}

	/// <summary>
	/// Instantiates the model for slot N under that slot's node: one object for a hero, a left and
	/// a right object for a vehicle. It sizes them, names them, hides the node at zero scale until
	/// a pick reveals it, and moves the whole node onto the UISlider layer.
	/// </summary>
	void GetRandomModel(int randIndex, int N, bool isHero)
	{
        List<GameObject> objectToAdd = new List<GameObject>();

        if (isHero)
        {
            var heroModel = GetHeroModel(randIndex);
            objectToAdd.Add(heroModel);
            // Parenting to the node makes RemoveItemsContent's child sweep remove this model on
            // the next redraw or on close.
            heroModel.gameObject.transform.SetParent(vanDammNodesList[N].gameObject.transform);
        }
        else
        {
            var leftCar = GetVehicleModel(randIndex, true);
            var rightCar = GetVehicleModel(randIndex, false);


            leftCar.gameObject.transform.SetParent(vanDammNodesList[N].gameObject.transform);
            rightCar.gameObject.transform.SetParent(vanDammNodesList[N].gameObject.transform);

            objectToAdd.Add(leftCar);
            objectToAdd.Add(rightCar);
        }

        // Model normalization
        var scaleCoef = 0.8f;
        // Vehicles render at 0.7 and heroes at 0.8 of the prefab scale.
        if (!isHero) {
            scaleCoef = 0.7f;
        }
        for (var i = 0; i < objectToAdd.Count; ++i) {
            var currentModel = objectToAdd[i];
            // The node's own rotation is set inside the loop, so it takes the same fixed angle for
            // one model or two.
            vanDammNodesList[N].gameObject.transform.localEulerAngles = new Vector3(2f, 170f, 0f);
            currentModel.gameObject.transform.localEulerAngles  = new Vector3(currentModel.gameObject.transform.localEulerAngles.x, currentModel.gameObject.transform.localEulerAngles.y, 0f);
            currentModel.gameObject.transform.localScale        = new Vector3(scaleCoef, scaleCoef, scaleCoef);
            // Instantiate appends "(Clone)" to the name; it is cut here, so the name assumes that
            // suffix is present.
            currentModel.name = currentModel.gameObject.name.Substring(0, currentModel.gameObject.name.Length - "(Clone)".Length);
        }

        vanDammNodesList[N].StartIdle();
        vanDammNodesList[N].gameObject.transform.localScale = new Vector3(0f, 0f, 0f);

        // Applied after the models are parented, so every newly added child is included.
        SetLayerRecursively(vanDammNodesList[N].gameObject, LayerMask.NameToLayer("UISlider"));
    }

	/// <summary>
	/// Applies the layer depth-first to obj and every descendant.
	/// </summary>
	void SetLayerRecursively(GameObject obj, int newLayer)
	{
        if (obj == null)
            return;

        obj.layer = newLayer;
        foreach (Transform child in obj.transform)
        {
            if (child == null)
                return;
            SetLayerRecursively(child.gameObject, newLayer);
        }
	}

	/// <summary>
	/// Loads the hero prefab through the game's node for the given index and returns a fresh
	/// instance.
	/// </summary>
	GameObject GetHeroModel(int index)
	{
		GameObject loadedPrefab = GameController.Instance.vandDammeNode.GetCharacterPrefab((heroType)index);
		return Instantiate(loadedPrefab);
	}

	GameObject GetVehicleModel(int index, bool isLeft)
	{
		GameObject loadedPrefab = GameController.Instance.vandDammeNode.GetVehiclePrefab((vehicleType)index, isLeft);
        GameObject loadedObject = Instantiate(loadedPrefab);
        loadedPrefab.transform.localPosition = loadedObject.transform.localPosition;
        return loadedObject;
	}

	/// <summary>
	/// Closes the screen: it saves player data, resets the slots, removes the models, restores the
	/// light saved by Show, and destroys the listed objects and this screen's own object.
	/// </summary>
	void Hide()
	{
		SaveManager.Instance.playersData.SaveData();
        for (int i = 0; i < MAX_SLOTS_COUNT; i++)
        {
            CGLuckyTicketSlot slot = luckySlots[i];
            slot.Reset();
        }
        RemoveItemsContent();
        
		// Relies on Show having stored these values earlier in the screen's life.
		GameController.Instance.gameLight.shadows = prevShadows;
		
		GameController.Instance.gameLight.intensity = startLightIntencity;
		gameObject.SetActive(false);
        GameController.Instance.canvasGame.waitingPanel.Hide();
		
		// Destroys the objects held in the marker and node lists before emptying them; the other
		// lists are only emptied.
		ClearLists();
		DestroyImmediate(this.gameObject);
	}

	void ClearLists()
	{
    	luckySlots.Clear();
		ClearList(heroMarkers);
		ClearList(heroMarkersPos);
		raysMarkers.Clear();
		int listSize = vanDammNodesList.Count;
		for(int i=0; i<listSize; i++)
		{
			DestroyImmediate(vanDammNodesList[i].gameObject);
		}
		vanDammNodesList.Clear();
		bonusActionList.Clear();
		bonusNamesList.Clear();
		bonusCategoriesList.Clear();
        bonusCategoriesBackList.Clear();
		pInfos.Clear();
	}

	/// <summary>
	/// Destroys each GameObject in the list at once, then empties the list.
	/// </summary>
	void ClearList(List<GameObject> theList)
	{
		int listSize = theList.Count;
		for(int i=0; i<listSize; i++)
		{
			DestroyImmediate(theList[i].gameObject);
		}
		theList.Clear();
	}

	/// <summary>
	/// Removes every model under the slot nodes while leaving the nodes themselves.
	/// </summary>
	void RemoveItemsContent()
	{
        for(int i = 0; i < MAX_SLOTS_COUNT; i++)
        {
            // Children are copied into a list first, so the transform hierarchy is not walked
            // while it is being changed.
            List<GameObject> transforms = new List<GameObject>(); 
            foreach (Transform child in vanDammNodesList[i].transform) 
            {
                transforms.Add(child.gameObject);
            }

            // Destroy is deferred to the end of the frame, so SetRandomItems can add new models
            // under the same nodes straight after this call.
            transforms.ForEach(child => Destroy(child));
        }
	}


	/// <summary>
	/// Saves both shops and the player, closes the screen, restarts the game without the full flag,
	/// and shows the splash screen.
	/// </summary>
	public void BackButtonPressed()
	{
		// Set first so Update's Escape check cannot trigger a second close while this one runs.
		isClosing = true;
		SaveManager.Instance.HeroItemsShop.SaveData();
		SaveManager.Instance.VehicleItemsShop.SaveData();
		SaveManager.Instance.playersData.SaveData();
		Hide();
        GameController.Instance.Restart(false);
        GameController.Instance.canvasGame.splashScreen.Show();
    }

    /// <summary>
    /// Buys the next ticket. It is ignored while taking is blocked (lotteryPlayPressed) or while
    /// the coin lock from a previous spend is still inside its two seconds.
    /// </summary>
    public void TakeTicketButtonPressed()
	{
		if(lotteryPlayPressed)
		{
			return;
		}

		if(!startCoinsChangeLock())
		{
			return;
		}

		lotteryPlayPressed = true;
		SaveManager.playersDataSave.LotteryTicketsTaken ++;
		isSlotPressed = false;
		boxButton.enabled = false;
		raysAnimator.Play("RayHide");
		// The countdown saves the balance the lock fixed; StartHideTicket then runs 0.2 seconds
		// later.
		StartCoroutine(CoinsCountDown());
    	Invoke("StartHideTicket",0.2f);
        GameController.Instance.audioController.playAudio(GameController.Instance.canvasGame.gameObject, takeCoins, true);
        GameController.Instance.audioController.playAudio(null, buyTicket, true);
	}


	/// <summary>
	/// Aims the screenshot focus above the picked item's node, 1.1 units for a hero and 1.3 for a
	/// vehicle, and captures that node. Needs slotPressed from a prior pick; the share button is
	/// only shown after one.
	/// </summary>
	public void ShareButtonPressed()
	{
		if(pInfos[slotPressed].userData == 0)
		{
			screenShotFocus.gameObject.transform.position = new Vector3(vanDammNodesList[slotPressed].gameObject.transform.position.x,
			vanDammNodesList[slotPressed].gameObject.transform.position.y+1.1f,
			vanDammNodesList[slotPressed].gameObject.transform.position.z);
		}
		else if(pInfos[slotPressed].userData == 1)
		{
			screenShotFocus.gameObject.transform.position = new Vector3(vanDammNodesList[slotPressed].gameObject.transform.position.x,
			vanDammNodesList[slotPressed].gameObject.transform.position.y+1.3f,
			vanDammNodesList[slotPressed].gameObject.transform.position.z);
		}

		// The capture reports to ScreenShotDone, which posts the image.
		GameController.Instance.screenShotCamera.MakeScreenShot("ScreenShotShare", 
															    "UISliderScreenShot", 
															    vanDammNodesList[slotPressed].gameObject, 
															    screenShotFocus, 
															    ScreenShotDone, 
															    null);

	}


	/// <summary>
	/// Shares the capture with the game name, the picked item's name and the first hashtag; the
	/// result goes to CompletedSharing.
	/// </summary>
	private void ScreenShotDone(Texture2D screenShot)
	{
		SocialController.Instance.SharePic(SaveManager.gameName, pInfos[slotPressed].name, null, SaveManager.hashTags[0], screenShot, null, CompletedSharing, null);
	}

	/// <summary>
	/// The share achievement is recorded only when sharing reports success.
	/// </summary>
	private void CompletedSharing(bool succeed)
	{
		if(succeed)
		{
			GameController.Instance.achievmentsManager.ScreenShotShared();
		}
	}



	/// <summary>
	/// Runs 0.2 seconds after a take. On the first ticket the ticket flies out and the slots open
	/// after 2.3 seconds. On later tickets the old ticket returns, the slots and nodes are reset,
	/// items are redrawn after 0.5 seconds, and the slots open after 1.2 seconds.
	/// </summary>
	void StartHideTicket()
	{
		

		if (isFirstTake == true)
		{
			boxAnimator.Play("TicketFly");
			isFirstTake = false;
			captionPanel.GetComponent<Animation>().Play ("HideStartPlaying");
			Invoke("SetSlotsEnabledDelayed",2.3f);

		}
		else
		{
			boxAnimator.Play("TicketReturn");
			
				for (int i = 0; i < MAX_SLOTS_COUNT; i++)
			{
				CGLuckyTicketSlot slot = luckySlots[i];
				slot.Reset();
				vanDammNodesList[i].Hide();
			}
			

			hidePriceUI();
			// The redraw waits until after the hide animations have started, so the old models are
			// removed off-screen.
			Invoke("ResetItems", 0.5f);

			Invoke("SetSlotsEnabledDelayed",1.2f);
		}
		
		// Back and play stay disabled until the next pick, where SlotPressed re-enables back and
		// SetPlayEnabled re-enables play.
		backButton.enabled = false;
		playButton.enabled = false;


		buttonsPanelAnimation.Play("HideStartPlaying");
		backButtonAnimation.Play("HideBack");
	}

	void SetSlotsEnabledDelayed()
	{
		SetSlotsEnabled(true);
	}

	/// <summary>
	/// Redraws the items for the next ticket: it drops the old models, draws new ones and resets
	/// the share button and backdrop.
	/// </summary>
	void ResetItems()
	{
		GameController.Instance.gameLight.intensity = 1.6f;
        RemoveItemsContent();
		SetRandomItems();
		shareButton.gameObject.SetActive(false);
		backImageAnimator.SetInteger("Category",1);
	}

	void SetSlotsEnabled(bool state)
	{
		for (int i = 0; i < MAX_SLOTS_COUNT; i++)
		{
			luckySlots[i].SetEnabled(state);
		}
	}

	// Set buttons and 3d models in slots
	void SetHeroesInSlots(GameObject selectedObject)
	{
		// After a pick, places every node on its slot and records the target marker positions for
		// Update's easing. The picked slot plays its reveal with the particles; other slots get a
		// buy button with an optional discount, greyed models, or no button if the item is already
		// owned.
		for (int i = 0; i < MAX_SLOTS_COUNT; i++)
		{
			bonusActionList[i].gameObject.SetActive(true);
			vanDammNodesList[i].gameObject.transform.position = luckySlots[i].transform.position;
			heroMarkersPos[i].gameObject.transform.position = heroMarkers[i].transform.position;
			if (luckySlots[i].gameObject != selectedObject)
			{
				vanDammNodesList[i].ShowNotSelected();
				// An item owned before this ticket shows no action button and keeps its original
				// colours.
				if(!pInfos[i].enabled)
				{
					// Check sale and set button lable
					float normPrice;
					string saleProdID = IAPManager.FindProductSaleByID(pInfos[i].serverProductID, out normPrice);

					float displayPrice;
					string normProdID = IAPManager.FindProductByID(pInfos[i].serverProductID, out displayPrice);

					// A discount figure is shown only when both the sale lookup and the regular
					// lookup find the product.
					if (saleProdID == null) {
						bonusActionList[i].ShowBuyState();
					} else if (normProdID != null) {
						if (displayPrice > 0f && normPrice > 0f) {
							// Rounded percentage of normPrice from the sale lookup over
							// displayPrice from the regular lookup. Example: 1.99 / 3.99 * 100 =
							// 49.87, plus 0.5, truncated to 50.
							bonusActionList[i].ShowBuyState((int)(normPrice / displayPrice * 100f + 0.5f));
						} else {
							bonusActionList[i].ShowBuyState();
						}
					} else {
						bonusActionList[i].ShowBuyState();
					}

					SetVertexColor[] setVertexColorList = vanDammNodesList[i].GetComponentsInChildren<SetVertexColor>();
					for (int j = 0; j < setVertexColorList.Length; j++)
					{
						Color color = setVertexColorList[j].DeffaultColor;
						// Greys a colour by averaging its channels, so (0.9, 0.3, 0.0) becomes 0.4
						// on each channel. SetStartItemColor restores the original after a
						// purchase.
						float u = (color.r + color.g + color.b)/3f;
						color = new Color(u,u,u);
						setVertexColorList[j].DeffaultColor = color;
						setVertexColorList[j].SetColor();
					}
				}
				else
				{
					bonusActionList[i].gameObject.SetActive(false);
				}
			}
			else
			{
				vanDammNodesList[i].ShowSelected();
				bonusActionList[i].ShowPlayState();
				buyParticles.transform.position = vanDammNodesList[i].transform.position;
				// The particles were moved to the picked node first; playing them 0.1 seconds
				// later keeps them there.
				Invoke("ShowBuyParticles",0.1f);
			}

			// When two slots hold the same product, only one of them keeps its action button: the
			// picked slot's, else the first slot's.
			for(int j=0; j<i; j++)
			{
				// Runs only for unpicked slots, so a picked slot keeps its button even when an
				// earlier slot holds the same product.
				if (luckySlots[i].gameObject != selectedObject)
				{
					if(pInfos[i]==pInfos[j])
					{
						bonusActionList[i].gameObject.SetActive(false);
						break;
					}
					
				}
			}
		}
	}

	void ShowBuyParticles()
	{
		buyParticles.Play();
	}

	/// <summary>
	/// Handles the one free pick per ticket. It unlocks item N, reports it to statistics and
	/// achievements, plays a rarity sound, reveals all slots, offers another ticket if possible,
	/// and saves the game.
	/// </summary>
	void SlotPressed(GameObject slot, int N)
	{
		if(isSlotPressed)
		{
			return;
		}
		isSlotPressed = true;
		// The backdrop animator takes categories starting at 1, so category 0 maps to 1, which is
		// also the idle value Show sets.
		backImageAnimator.SetInteger("Category",pInfos[N].category+1);
		// Sets ownership on the shop's own entry, which the save calls at the end then persist.
		pInfos[N].enabled = true;
		pInfos[N].isUsed = false;
		backButton.enabled = true;
		GameController.Instance.gameLight.intensity = 1.1f;

		if(pInfos[N].userData == 0)
		{
			Statistics.SendEvent("CHARACTER", "Unlock", pInfos[N].name, 0);
			GameController.Instance.achievmentsManager.CharacterUnlocked(pInfos[N], false);
		}
		else if(pInfos[N].userData == 1)
		{
			Statistics.SendEvent("VEHICLE", "Unlock", pInfos[N].name, 0);
			GameController.Instance.achievmentsManager.VehicleUnlocked(pInfos[N], false);
		}
		// Plus10k and any other category play no win sound.
		if(pInfos[N].category == GMProductInfo.Category.Defualt)
		{
			GameController.Instance.audioController.playAudio(GameController.Instance.canvasGame.gameObject, winCommon, true);
		}
		else if(pInfos[N].category == GMProductInfo.Category.Plus1k)
		{
			GameController.Instance.audioController.playAudio(GameController.Instance.canvasGame.gameObject, winRare, true);
		}
		else if(pInfos[N].category == GMProductInfo.Category.Plus5k)
		{
			GameController.Instance.audioController.playAudio(GameController.Instance.canvasGame.gameObject, winEpic, true);
		}

		backButtonAnimation.Play("ShowBack");
		
		slotPressed = N;

		SetHeroesInSlots(slot);
		
		boxAnimator.Play("Ticket hide");
		showPriceUI();

		// Another ticket is offered only if an unowned item remains and the balance covers the
		// price, and taking stays blocked for one more second through SetPlayEnabled.
		if(isEnoghItems() && isEnoghtCoins())
		{
			playButton.gameObject.SetActive(true);
			Invoke("SetPlayEnabled",1f);
		}
		else
		{
			playButton.gameObject.SetActive(false);
		}
		
		shareButton.gameObject.SetActive(true);
		buttonsPanelAnimation.Play("ShowStartPlaying");
		

		// Owned slots, including the new pick and items owned before, are drawn yellow and the
		// rest white.
		for(int i=0; i<MAX_SLOTS_COUNT; i++)
		{
			if(pInfos[i].enabled)
			{
				bonusNamesList[i].fontSize = 40f;
				bonusNamesList[i].color = Color.yellow;
			}
			else
			{
				bonusNamesList[i].fontSize = 40f;
				bonusNamesList[i].color = Color.white;
			}
		}
		// Starts Update's node easing and aims the light rays at the picked slot.
		shouldCorectPositions = true;
		rays.gameObject.SetActive(true);
		rays.localPosition = raysMarkers[N].localPosition;
		raysAnimator.Play("RayAppear");

		Invoke("UpdateTexts",0.1f);

		if(ticketsCountToShowRateUs <= SaveManager.playersDataSave.LotteryTicketsTaken)
        {
			//show rate us
			SaveManager.playersDataSave.GamesPlayedAfterLottery = 0;  // reset to zero so rate us window can be shown
        }

		// Disallow slot press
		SetSlotsEnabled(false);
		// Slots were disabled just above, so this save records the unlock and the gift flag
		// together.
		SaveManager.playersDataSave.FreeGiftTaken = true;
		SaveManager.Instance.HeroItemsShop.SaveData();
		SaveManager.Instance.VehicleItemsShop.SaveData();
		SaveManager.Instance.playersData.SaveData();
	}

	/// <summary>
	/// Invoked one second after a pick, and only then can another ticket be taken.
	/// </summary>
	void SetPlayEnabled()
	{
		playButton.enabled = true;
		lotteryPlayPressed = false;
	}

	//Button pressend on loterry ticket (free, not enought coins, item buy)
	public void ticketActionButtonPressed(int butonN)
	{
		// An owned item's button equips it as the current hero or vehicle, using its index and
		// slot number, and leaves the screen.
		if(pInfos[butonN].enabled)
		{
			if(pInfos[butonN].userData == 0)
			{
				SaveManager.playersDataSave.currentHero = (heroType)(pInfos[butonN].localIDIndex-1);
				SaveManager.playersDataSave.currentHeroSlot = (heroType)pInfos[butonN].slotNumber;
			}
			else
			{
				SaveManager.playersDataSave.currentVehicle = (vehicleType)(pInfos[butonN].localIDIndex-1);
				SaveManager.playersDataSave.currentVehicleSlot = (vehicleType)(pInfos[butonN].slotNumber);
			}


			BackButtonPressed();
		}
		else
		{
			// While another in-app purchase is running, further buy presses are ignored.
			if(IAPManager.inProcess)
			{
				return;
			}

			GMProductInfo pInfo = pInfos[butonN];
			float normPrice = pInfo.price;

			// A negative price marks the item as not for sale here.
			if(normPrice < 0)
			{
				Debug.Log("The price not defined");
				return;
			}
			string productID = pInfo.serverProductID;

			// Get sale product
			float salePrice;
			// If a sale variant of the product exists, that variant is the one bought.
			string saleProdID = IAPManager.FindProductSaleByID(productID, out salePrice);
			if (saleProdID != null) {
				productID = saleProdID;
			}

			// When the purchase cannot even start, a connection message appears and no waiting
			// panel is shown.
			if (!IAPManager.purchaseProduct(productID, purchaseSucceed, purchaseFailed ))
			{
				GameController.Instance.canvasGame.modalWindow.Show(ScriptLocalization.Get("modal_bad_internet_connection"), null, ScriptLocalization.Get("modal_ok"), null, null, null, new Color(1f, 0.26f, 0.52f, 1f));
				return;
			}
			// Either purchaseSucceed, purchaseFailed or purchaseTimeout later hides the waiting
			// panel.
			StartCoroutine(IAPManager.WaitTimeout(purchaseTimeout));
			GameController.Instance.canvasGame.waitingPanel.Show();
		}
	}

	public void purchaseTimeout()
	{
		GameController.Instance.canvasGame.waitingPanel.Hide();
	}

	public void purchaseSucceed(string productID)
	{
		// Purchase callbacks can arrive after the screen has closed or been destroyed; the screen
		// then ignores them.
		if(this == null || !gameObject.activeSelf)
		{
			return;
		}
		// After the active check, the waiting panel is hidden only for a live screen.
		GameController.Instance.canvasGame.waitingPanel.Hide();

		// A discount suffix after the first character makes the ID lose its last five characters,
		// turning the sale ID back into the base shop ID.
		int discountSuffixIndex = productID.IndexOf(IAPManager.discountSuffix);
		if(discountSuffixIndex > 0)
		{
			productID = productID.Substring(0, productID.Length - 5);
		}

        // Heroes are searched first; vehicles are searched only when no hero matches.
        GMProductInfo productPresentInHeroes = SaveManager.Instance.HeroItemsShop.findProductInfo(productID);
        GMProductInfo purchasedProduct;
        if (productPresentInHeroes == null) {
            purchasedProduct = SaveManager.Instance.VehicleItemsShop.findProductInfo(productID);
        } else {
            purchasedProduct = productPresentInHeroes;
        }

		if(purchasedProduct==null)
		{
			Debug.LogError("Can't find the purchased product - "+productID);
			return;
		}

		int sectionIndex = -1;

		// The purchased product is matched to a slot by the product itself (a hero and a vehicle can
		// share a localIDIndex), and only the first matching slot is unlocked.
		for(int i=0; i<MAX_SLOTS_COUNT; i++)
		{
			// Reference equality works because pInfos holds the shop's own objects returned by
			// findProductInfo.
			if(pInfos[i] == purchasedProduct)
			{
				sectionIndex = i;
				pInfos[i].enabled = true;
				pInfos[i].isUsed = false;
				break;
			}
		}

		// A purchase of an item not shown on this ticket changes nothing here.
		if(sectionIndex == -1)
		{
			Debug.LogError("Can't find product info");
			return;
		}

		StartCoroutine(ShowBuyCharacterEffect(sectionIndex, 0.2f));

		SaveManager.Instance.HeroItemsShop.SaveData();
		SaveManager.Instance.VehicleItemsShop.SaveData();
	}

	/// <summary>
	/// After the given delay, restyles slot index as owned, restores its colours, saves both shops,
	/// and plays the buy particles and sound on its node.
	/// </summary>
	IEnumerator ShowBuyCharacterEffect(int index, float delay)
	{
		yield return new WaitForSeconds(delay);
		bonusNamesList[index].fontSize = 40f;
		bonusNamesList[index].color = Color.yellow;
		bonusActionList[index].ShowPlayState();
		vanDammNodesList[index].ShowSelected();
		SetStartItemColor(index);
        SaveManager.Instance.HeroItemsShop.SaveData();
        SaveManager.Instance.VehicleItemsShop.SaveData();

        buyParticles.transform.position = vanDammNodesList[index].transform.position;
		ShowBuyParticles();
		GameController.Instance.audioController.playAudio(GameController.Instance.canvasGame.gameObject, buyTicket, true);
	}

	public void purchaseFailed()
	{
		GameController.Instance.canvasGame.waitingPanel.Hide();
	}

	/// <summary>
	/// Plays the animation that brings in the win UI (names and buttons) after a pick.
	/// </summary>
	void showPriceUI()
	{
		GetComponent<Animation>().Play ("ShowUIWin");
	}


	/// <summary>
	/// Plays the reverse of showPriceUI when the ticket is taken again.
	/// </summary>
	void hidePriceUI()
	{
		GetComponent<Animation>().Play ("HideUIWin");
	}

	/// <summary>
	/// Restores each vertex-colour component under slot i's node to its start colour, undoing the
	/// greying from SetHeroesInSlots.
	/// </summary>
	void SetStartItemColor(int i)
	{
        SetVertexColor[] setVertexColorList = vanDammNodesList[i].GetComponentsInChildren<SetVertexColor>();
		for (int j = 0; j < setVertexColorList.Length; j++)
		{
			setVertexColorList[j].SetStartColor();
		}
	}

}
