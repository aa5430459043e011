/*
 * Routes the game's native requests and in-app purchases through one persistent component. Store,
 * rating and leaderboard calls go to the _plugin object, which Awake creates if none is assigned.
 * A purchase turns its enum member into an index, stores that index in number and hands the
 * matching purchaseArray code to CmBillingAndroid. The billing callback, handleBillingMessage,
 * reads the result, then either grants the item through CompleteInAppPurchase or rolls the game
 * state back through UncompleteInAppPurchase, and finally clears number. With bypassPurchasing
 * set, the index goes straight to CompleteInAppPurchase and no billing call is made.
 */
using UnityEngine;
using System.Collections.Generic;

public class NativeExtention : MonoBehaviour
{
	/// <summary>
	/// When true, InAppPurchase grants every item at once without billing; nothing in this class
	/// sets it, so its value comes from serialized data or from other code.
	/// </summary>
	public bool bypassPurchasing = false;

    /// <summary>
    /// Receives store, rating and leaderboard requests; every method that calls it relies on Awake
    /// having run first.
    /// </summary>
    public NativeBase _plugin;
    /// <summary>
    /// Member order is the purchase index used everywhere: InAppPurchase sets num to each member's
    /// position, purchaseArray is read at that position, and CompleteInAppPurchase switches on it.
    /// Inserting a member anywhere but the end shifts all three out of step.
    /// </summary>
    public enum EInAppPurchseID
    {
        InAppPurchase001,            //20
        InAppPurchase002,            //100
        InAppPurchase003,            //500
        InAppPurchase004,            //新手专属250
        InAppPurchaseC01,            //8000
        InAppPurchaseC02,            //40000
        InAppPurchaseC03,            //250000
        InAppBuyWeapon2,	        //狩猎箭
        InAppBuyWeapon3,            //海姆达尔
        InAppBuyWeapon4,            //阿斯加德
        InAppBuyWeapon5,            // 星瞳箭
        InAppBuyWeapon6,            //穿云箭
        InAppBuyInGameBullet1,		//请求提供狩猎箭
        InAppBuyInGameBullet2,		//请求提供海姆达尔
        InAppBuyInGameBullet3,		//请求提供阿斯加德
        InAppBuyInGameBullet4,		//请求提供星瞳箭
        InAppWakePetInGame,	        //游戏中购买唤醒小N
        InAppCallFoxInGame,	        //游戏中购买请求小狐
        InAppRebirth,	            //复活
        InAppBySlingshot5,          // 购买5个弹弓
        InAppBySlingshot30,         // 购买30个弹弓
        InAppBySlingshotMax,        // 购买弹弓无限
        InAppBuyGift,               // 礼包1
        InAppBuyTool,               // 购买道具
        InAppBuyGift2,              // 礼包2
        InAppBuyGift3,              // 礼包3
        InAppUpgradeSkill1,         // 技能1升5级
        InAppUpgradeSkill2,         // 技能2升5级
        InAppUpgradeSkill3,         // 技能3升5级
        InAppUpgradeSkill4,         // 技能4升5级
        InAppBuyAnnie,              // 解锁Annie
        InAppBuyAuto,	            // 购买核动力连射
        InAppBuyGift0,              //新手礼包0
        InAppBuyGift4,             //限量礼包4
    }

    /// <summary>
    /// Billing codes indexed by purchase index, one per enum member (34 entries). For example,
    /// index 4 (InAppPurchaseC01) sends "001" and index 10 (InAppBuyWeapon5) sends "005". Because
    /// the field is public and serialized, a copy saved in a scene or prefab overrides this
    /// initializer.
    /// </summary>
    public string[] purchaseArray = new string[]{
        "", "", "", "", "001","002",
        "003", "", "", "", "005",
        "006", "007", "008", "009",
        "010", "", "", "011", "",
        "", "012", "013", "", "014",
        "015", "", "", "", "",
        "", "", "016", "017"
    };

    /// <summary>
    /// Index of the purchase waiting for a billing result, as a decimal string. A second purchase
    /// started before the callback arrives replaces the first index.
    /// </summary>
    private string number;

    public static string version = "1.0.0";

    /// <summary>
    /// Backing field for Instance; it stays null until the first Instance read.
    /// </summary>
    private static NativeExtention _instance;
    /// <summary>
    /// Lazily finds or builds the single component, so callers never need one placed in a scene.
    /// </summary>
    public static NativeExtention Instance
    {
        get
        {
            // Unity's overloaded bool test also treats a destroyed component as missing, so the
            // lookup runs again once the old object is gone.
            if (!_instance)
            {
                // Reuses a component already in a loaded scene before creating one; a component
                // found this way is not passed to DontDestroyOnLoad here.
                _instance = FindObjectOfType(typeof(NativeExtention)) as NativeExtention;
                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    // This is the same string InAppPurchase passes to DoBilling together with the
                    // callback method name, so keep the two in step.
                    obj.name = "Native Extention";

                    // AddComponent on an active new object runs Awake right away, so _plugin is
                    // already set when the instance is returned.
                    _instance = obj.AddComponent(typeof(NativeExtention)) as NativeExtention;
                    // Passing the component keeps its whole GameObject alive across scene loads.
                    DontDestroyOnLoad(_instance);

                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        // A plugin assigned in the inspector takes precedence; the Android one is only the
        // default.
        if (_plugin == null)
        {
            _plugin = ScriptableObject.CreateInstance<NativeAndroid>();
        }
    }


    public void LoadStore()
    {
        Debug.Log("LoadStore");
        // LoasdStore is the NativeAction member name as declared, so it is used unchanged.
        NativeParamBase param = new NativeParamBase(NativeAction.LoasdStore);
        _plugin.Request(param);
    }

    /// <summary>
    /// Each case pairs the member with the NativeAction of the same name and sets num to the
    /// member's position. For example, InAppBuyWeapon2 gives num 7, which reads purchaseArray[7]. A
    /// value matching no case leaves num at 0, so it is billed and granted like InAppPurchase001.
    /// </summary>
    public void InAppPurchase(EInAppPurchseID inAppPurchaseID)
    {
        Debug.Log("MoreGame" + inAppPurchaseID);
        NativeParamBase param = null;
        int num = 0;
        switch (inAppPurchaseID)
        {
            case EInAppPurchseID.InAppPurchase001:
                param = new NativeParamBase(NativeAction.InAppPurchase001);
                num = 0;
                break;
            case EInAppPurchseID.InAppPurchase002:
                param = new NativeParamBase(NativeAction.InAppPurchase002);
                num = 1;
                break;
            case EInAppPurchseID.InAppPurchase003:
                param = new NativeParamBase(NativeAction.InAppPurchase003);
                num = 2;
                break;
            case EInAppPurchseID.InAppPurchase004:
                param = new NativeParamBase(NativeAction.InAppPurchase004);
                num = 3;
                break;
            case EInAppPurchseID.InAppPurchaseC01:
                param = new NativeParamBase(NativeAction.InAppPurchaseC01);
                num = 4;
                break;
            case EInAppPurchseID.InAppPurchaseC02:
                param = new NativeParamBase(NativeAction.InAppPurchaseC02);
                num = 5;
                break;
            case EInAppPurchseID.InAppPurchaseC03:
                param = new NativeParamBase(NativeAction.InAppPurchaseC03);
                num = 6;
                break;
            case EInAppPurchseID.InAppBuyWeapon2:
                param = new NativeParamBase(NativeAction.InAppBuyWeapon2);
                num = 7;
                break;
            case EInAppPurchseID.InAppBuyWeapon3:
                param = new NativeParamBase(NativeAction.InAppBuyWeapon3);
                num = 8;
                break;
            case EInAppPurchseID.InAppBuyWeapon4:
                param = new NativeParamBase(NativeAction.InAppBuyWeapon4);
                num = 9;
                break;
            case EInAppPurchseID.InAppBuyWeapon5:
                param = new NativeParamBase(NativeAction.InAppBuyWeapon5);
                num = 10;
                break;
            case EInAppPurchseID.InAppBuyWeapon6:
                param = new NativeParamBase(NativeAction.InAppBuyWeapon6);
                num = 11;
                break;
            case EInAppPurchseID.InAppBuyInGameBullet1:
                param = new NativeParamBase(NativeAction.InAppBuyInGameBullet1);
                num = 12;
                break;
            case EInAppPurchseID.InAppBuyInGameBullet2:
                param = new NativeParamBase(NativeAction.InAppBuyInGameBullet2);
                num = 13;
                break;
            case EInAppPurchseID.InAppBuyInGameBullet3:
                param = new NativeParamBase(NativeAction.InAppBuyInGameBullet3);
                num = 14;
                break;
            case EInAppPurchseID.InAppBuyInGameBullet4:
                param = new NativeParamBase(NativeAction.InAppBuyInGameBullet4);
                num = 15;
                break;
            case EInAppPurchseID.InAppWakePetInGame:
                param = new NativeParamBase(NativeAction.InAppWakePetInGame);
                num = 16;
                break;
            case EInAppPurchseID.InAppCallFoxInGame:
                param = new NativeParamBase(NativeAction.InAppCallFoxInGame);
                num = 17;
                break;
            case EInAppPurchseID.InAppRebirth:
                param = new NativeParamBase(NativeAction.InAppRebirth);
                num = 18;
                break;
            case EInAppPurchseID.InAppBySlingshot5:
                param = new NativeParamBase(NativeAction.InAppBySlingshot5);
                num = 19;
                break;
            case EInAppPurchseID.InAppBySlingshot30:
                param = new NativeParamBase(NativeAction.InAppBySlingshot30);
                num = 20;
                break;
            case EInAppPurchseID.InAppBySlingshotMax:
                param = new NativeParamBase(NativeAction.InAppBySlingshotMax);
                num = 21;
                break;
            case EInAppPurchseID.InAppBuyGift:
                param = new NativeParamBase(NativeAction.InAppBuyGift);
                num = 22;
                break;
            case EInAppPurchseID.InAppBuyTool:
                param = new NativeParamBase(NativeAction.InAppBuyTool);
                num = 23;
                break;
            case EInAppPurchseID.InAppBuyGift2:
                param = new NativeParamBase(NativeAction.InAppBuyGift2);
                num = 24;
                break;
            case EInAppPurchseID.InAppBuyGift3:
                param = new NativeParamBase(NativeAction.InAppBuyGift3);
                num = 25;
                break;
            case EInAppPurchseID.InAppUpgradeSkill1:
                param = new NativeParamBase(NativeAction.InAppUpgradeSkill1);
                num = 26;
                break;
            case EInAppPurchseID.InAppUpgradeSkill2:
                param = new NativeParamBase(NativeAction.InAppUpgradeSkill2);
                num = 27;
                break;
            case EInAppPurchseID.InAppUpgradeSkill3:
                param = new NativeParamBase(NativeAction.InAppUpgradeSkill3);
                num = 28;
                break;
            case EInAppPurchseID.InAppUpgradeSkill4:
                param = new NativeParamBase(NativeAction.InAppUpgradeSkill4);
                num = 29;
                break;
            case EInAppPurchseID.InAppBuyAnnie:
                param = new NativeParamBase(NativeAction.InAppBuyAnnie);
                num = 30;
                break;
            case EInAppPurchseID.InAppBuyAuto:
                param = new NativeParamBase(NativeAction.InAppBuyAuto);
                num = 31;
                break;
            case EInAppPurchseID.InAppBuyGift0:
                param = new NativeParamBase(NativeAction.InAppBuyGift0);
                num = 32;
                break;
            case EInAppPurchseID.InAppBuyGift4:
                param = new NativeParamBase(NativeAction.InAppBuyGift4);
                num = 33;
                break;
        }

    	// Bypass path: the reward is granted synchronously, and number and handleBillingMessage
    	// are not involved.
    	if(bypassPurchasing) {
    		CompleteInAppPurchase("" + num);
    	} else {
    		// Stored before DoBilling so the index is already in place when the callback arrives.
    		number = "" + num;
    		// The last two arguments name this component's GameObject and the handleBillingMessage
    		// method, and a renamed method or object must be changed here as well.
    		CmBillingAndroid.Instance.DoBilling(true, true, purchaseArray[num], "", "Native Extention", "handleBillingMessage");
    	}
    }

    /// <summary>
    /// Expects a '|'-separated message whose second field is "1" on success. For example, "x|1"
    /// grants the pending item, while "x|0" or "x|" takes the failure path. A message without '|'
    /// has only one field, so reading splitresult[1] throws IndexOutOfRangeException and number
    /// stays unchanged.
    /// </summary>
    private void handleBillingMessage (string billingIndex)
    {
        string[] splitresult = billingIndex.Split('|');

        if ("1" == splitresult[1])
        {
            CompleteInAppPurchase(number);
        }
        else{
            UncompleteInAppPurchase(number);
        }
        // Runs after either branch, so the handled index no longer stays in the field.
        number = "000";
    }

    /// <summary>
    /// Goes directly to the billing singleton, not through _plugin.
    /// </summary>
    public void MoreGame()
    {
        CmBillingAndroid.Instance.ShowMoreGames();
    }

    public void ReportScore(string boardID, int score)
    {
        // Board ID and score are passed to the plugin unchanged.
        _plugin.ReportScore(boardID, score);
    }

    public void ShowGameCenter()
    {
        NativeParamBase param = new NativeParamBase(NativeAction.ShowGameCenter);
        _plugin.Request(param);
    }

    public void Rating()
    {
        Debug.Log("Rating");
        NativeParamBase param = new NativeParamBase(NativeAction.Rating);
        _plugin.Request(param);
    }

    /// <summary>
    /// id here is one-based: "1" adds GetWoolPrice(0, 0) and "3" adds GetWoolPrice(0, 2); a
    /// non-numeric id throws FormatException before any wool is added.
    /// </summary>
    public void CompleteBuyWool(string id)
    {
        DataManager.Instance.myWool.Value += DataManager.Instance.GetWoolPrice(0, int.Parse(id)  - 1);
        UIGameController.Instance.closeBuyWool();
    }

    /// <summary>
    /// id is the purchase index as a decimal string. A non-numeric id makes int.Parse throw
    /// FormatException before any reward is granted, although a paused game has already been
    /// resumed by then. Any index outside 0 to 33 grants nothing.
    /// </summary>
    public void CompleteInAppPurchase(string id)
    {
        // Resuming happens first, for every index, before the reward is applied.
        if (GameManager.Instance.currState == GameManager.gameState.PAUSE)
        {
            UIGameController.Instance.Resume();
        }
        Debug.Log("got string " + id);
        int realId = int.Parse(id);
        switch (realId)
        {
            // Indexes 0 to 2 add the wool pack at the same index; the wool dialog is closed only
            // if the state still reads PAUSE after the Resume above.
            case 0:
                DataManager.Instance.myWool.Value += DataManager.Instance.GetWoolPrice(0, realId);
                if (GameManager.Instance.currState == GameManager.gameState.PAUSE)
                {
                    UIGameController.Instance.closeBuyWool();
                }
                break;
            case 1:
                DataManager.Instance.myWool.Value += DataManager.Instance.GetWoolPrice(0, realId);
                if (GameManager.Instance.currState == GameManager.gameState.PAUSE)
                {
                    UIGameController.Instance.closeBuyWool();
                }
                break;
            case 2:
                DataManager.Instance.myWool.Value += DataManager.Instance.GetWoolPrice(0, realId);
                if (GameManager.Instance.currState == GameManager.gameState.PAUSE)
                {
                    UIGameController.Instance.closeBuyWool();
                }
                break;
            case 3:
                // Index 3 adds wool but never closes the wool dialog.
                DataManager.Instance.myWool.Value += DataManager.Instance.GetWoolPrice(0, realId);
                break;
            // Coin packs use index realId - 4, so 4 reads pack 0, 5 reads pack 1 and 6 reads pack
            // 2.
            case 4:
                DataManager.Instance.myMoney.Value += DataManager.Instance.GetCoinPrice(0, realId - 4);
                break;
            case 5:
                DataManager.Instance.myMoney.Value += DataManager.Instance.GetCoinPrice(0, realId - 4);
                break;
            case 6:
                DataManager.Instance.myMoney.Value += DataManager.Instance.GetCoinPrice(0, realId - 4);
                // purchaseWay 2 completes the game-over offer, 1 refills bullets, and any other
                // value only adds the coins.
                if(DataManager.Instance.purchaseWay == 2)
                {
                    UIGameOverController.Instance.buyRecComplete();
                }else if(DataManager.Instance.purchaseWay == 1)
                {
                    UIGameController.Instance.refillBullets();
                }
                break;
            // Indexes 7 to 11 set weapon state realId - 6 (7 gives 1, 11 gives 5) and call the
            // unlockBullet method one number higher; 10 and 11 also complete the game-over offer
            // when the game is over.
            case 7:
                DataManager.Instance.SetUnlockWeaponState(1);
                UIShopController.Instance.unlockBullet2();
                break;
            case 8:
                DataManager.Instance.SetUnlockWeaponState(2);
                UIShopController.Instance.unlockBullet3();
                break;
            case 9:
                DataManager.Instance.SetUnlockWeaponState(3);
                UIShopController.Instance.unlockBullet4();
                break;
            case 10:
                DataManager.Instance.SetUnlockWeaponState(4);
                UIShopController.Instance.unlockBullet5();
                if (GameManager.Instance.currState == GameManager.gameState.GAMEOVER)
                {
                    UIGameOverController.Instance.buyRecComplete();
                }
                break;
            case 11:
                DataManager.Instance.SetUnlockWeaponState(5);
                UIShopController.Instance.unlockBullet6();
                if (GameManager.Instance.currState == GameManager.gameState.GAMEOVER)
                {
                    UIGameOverController.Instance.buyRecComplete();
                }
                break;
            case 12:
                // Indexes 12 to 15 write GameManager slot realId - 11 but DataManager slot realId
                // - 12, since GameManager counts start one place higher. For example, 13 adds
                // GetBulletBaseCounts(1) * 10 to bulletCounts[2], then saves that new total with
                // setBulletCounts(1, ...).
                GameManager.Instance.bulletCounts[1] += DataManager.Instance.GetBulletBaseCounts(0)*10;
                DataManager.Instance.setBulletCounts(0, GameManager.Instance.bulletCounts[1]);
				// The current option is kept as previous before switching to the bought arrow's
				// slot, and the UI slot is then reselected to match.
				GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
                GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot2;
                UIGameController.Instance.Slot1ReSelect();
                break;
            case 13:
                GameManager.Instance.bulletCounts[2] += DataManager.Instance.GetBulletBaseCounts(1)*10;
                DataManager.Instance.setBulletCounts(1, GameManager.Instance.bulletCounts[2]);
				GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
                GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot3;
                UIGameController.Instance.Slot2ReSelect();
                break;
            case 14:
                GameManager.Instance.bulletCounts[3] += DataManager.Instance.GetBulletBaseCounts(2)*10;
                DataManager.Instance.setBulletCounts(2, GameManager.Instance.bulletCounts[3]);
                // Index 14 wakes the pet instead of switching the selected bullet.
                GameManager.Instance.callPetWakenInGame();
                break;
            case 15:
                GameManager.Instance.bulletCounts[4] += DataManager.Instance.GetBulletBaseCounts(3)*10;
                DataManager.Instance.setBulletCounts(3, GameManager.Instance.bulletCounts[4]);
				GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
                GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot5;
                UIGameController.Instance.Slot4ReSelect();
                break;
            case 16:
                Debug.Log("wake up doge");
                GameManager.Instance.callPetWakenInGame();
                break;
            case 17:
                // Assigns rather than adds, so repeated purchases leave foxCount at 10.
                DataManager.Instance.foxCount = 10;
                break;
            case 18:
                Debug.Log("continue game");
                GameManager.Instance.continueGame();
                break;
            case 19:
                // Indexes 19 and 20 add tweaker pack realId - 19, which is 0 or 1.
                DataManager.Instance.m_numSlingshot.Value += DataManager.Instance.GetTweakerPrice(0, realId - 19);
                break;
            case 20:
                DataManager.Instance.m_numSlingshot.Value += DataManager.Instance.GetTweakerPrice(0, realId - 19);
                break;
            case 21:
                // Index 21 assigns pack 2 instead of adding to the current count.
                DataManager.Instance.m_numSlingshot.Value = DataManager.Instance.GetTweakerPrice(0, realId - 19);
                if (GameManager.Instance.currState == GameManager.gameState.GAMEOVER)
                {
                    UIGameOverController.Instance.buyRecComplete();
                }
                break;
            case 22:
                // Gift bundles 22, 24 and 25 add 10, 20 and 30 slingshots, set weapon states 1, 2
                // and 3, add 2, 10 and 20 free uses, and set their own hasGotGift flag.
                DataManager.Instance.m_numSlingshot.Value += 10;
                DataManager.Instance.SetUnlockWeaponState(1);
                UIShopController.Instance.unlockBullet2();
                DataManager.Instance.addFreeCount(2);
                DataManager.Instance.hasGotGift1 = true;
                break;
            case 23:
                Debug.Log("buy tools");
                DataManager.Instance.SetUnlockWeaponState(5);
                UIShopController.Instance.unlockBullet6();
                // Unlike 10 and 11, this calls buyRecComplete whatever the game state.
                UIGameOverController.Instance.buyRecComplete();
                break;
            case 24:
                DataManager.Instance.m_numSlingshot.Value += 20;
                DataManager.Instance.SetUnlockWeaponState(2);
                UIShopController.Instance.unlockBullet3();
                DataManager.Instance.addFreeCount(10);
                DataManager.Instance.hasGotGift2 = true;
                break;
            case 25:
                DataManager.Instance.m_numSlingshot.Value += 30;
                DataManager.Instance.SetUnlockWeaponState(3);
                UIShopController.Instance.unlockBullet4();
                DataManager.Instance.addFreeCount(20);
                DataManager.Instance.hasGotGift3 = true;
                break;
            case 26:
                Debug.Log("iap26");
                // Indexes 26 to 29 set skill realId - 26 to level 5 and redraw the upgrade panel.
                DataManager.Instance.SetUnlockSkills(0, 5);
                UIShopController.Instance.refreshUpgradePanel();
                break;
            case 27:
                Debug.Log("iap27");
                DataManager.Instance.SetUnlockSkills(1, 5);
                UIShopController.Instance.refreshUpgradePanel();
                break;
            case 28:
                Debug.Log("iap28");
                DataManager.Instance.SetUnlockSkills(2, 5);
                UIShopController.Instance.refreshUpgradePanel();
                break;
            case 29:
                Debug.Log("iap29");
                DataManager.Instance.SetUnlockSkills(3, 5);
                UIShopController.Instance.refreshUpgradePanel();
                break;
            case 30:
                Debug.Log("iap30");
                // clipLevel is assigned, not raised; the bullet refill is skipped once the game is
                // over.
                DataManager.Instance.clipLevel = 3;
                if(GameManager.Instance.currState != GameManager.gameState.GAMEOVER)
                {
                    UIGameController.Instance.refillBullets();
                }
                break;
            case 31:
                // Index 31 is accepted but grants nothing.
                break;
            case 32:
                Debug.Log("iap32");
                DataManager.Instance.myMoney.Value += 2000;
                DataManager.Instance.addDogCount(10);
                // DateTime.Now is local time, so this counts local-clock seconds from the given
                // start, and the int cast drops any fractional second.
                System.TimeSpan cur_span = System.DateTime.Now.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
                // The seconds are added to the stored value rather than replacing it.
                DataManager.Instance.m_SlingshotFreeTime.Value += (int)cur_span.TotalSeconds;
                DataManager.Instance.hasGotGift0 = true;
                break;
            case 33:
                Debug.Log("iap33");
                // Bundle 33 adds 9999 slingshots, unlocks weapon states 1 to 5 along with their
                // shop entries, adds 50 free uses, completes the Annie purchase and sets
                // hasGotGift4.
                DataManager.Instance.m_numSlingshot.Value += 9999;
                DataManager.Instance.SetUnlockWeaponState(1);
                DataManager.Instance.SetUnlockWeaponState(2);
                DataManager.Instance.SetUnlockWeaponState(3);
                DataManager.Instance.SetUnlockWeaponState(4);
                DataManager.Instance.SetUnlockWeaponState(5);
                UIShopController.Instance.unlockBullet2();
                UIShopController.Instance.unlockBullet3();
                UIShopController.Instance.unlockBullet4();
                UIShopController.Instance.unlockBullet5();
                UIShopController.Instance.unlockBullet6();
                DataManager.Instance.addFreeCount(50);
                UIShopController.Instance.buyAnnieDone();
                DataManager.Instance.hasGotGift4 = true;
                break;
        }
    }

    /// <summary>
    /// Failure handling only touches game state: the listed in-game indexes resume play unless the
    /// game is in MENU, and only index 18 does anything more.
    /// </summary>
    public void UncompleteInAppPurchase(string id)
    {
        int realId = int.Parse(id);
        if (realId == 6 || realId == 12 || realId == 13 || realId == 14 || realId == 15 || realId == 17 || realId == 18 || realId == 30)
        {
            if (GameManager.Instance.currState != GameManager.gameState.MENU)
            {
                UIGameController.Instance.Resume();
            }
        }
        switch (realId)
        {
            case 18:
                Debug.Log("continue game failed");
                // A failed continue ends the run.
                GameManager.Instance.GameOver();
                break;
        }
    }

    /// <summary>
    /// Authorized, SendMessage and SendImageMessage only log their own names and ignore every
    /// argument.
    /// </summary>
    public void Authorized() {
    	Debug.Log("Authorized");
    }
    
    public void SendMessage(string message, string receiverId, string executeUrl) {
    	Debug.Log("SendMessage");
    }
    
    public void SendImageMessage(string templateId, string receiverId, string imagePath, string executeUrl, Dictionary<string, string> metaInfo) {
    	Debug.Log("SendImageMessage");
    }

}
