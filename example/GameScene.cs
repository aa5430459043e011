/*
 * Builds, by reflection, an object tree that the game scripts can find by name and run against.
 * Make walks a slash path, reuses the children it finds and creates the rest, then adds components
 * looked up by type name. Table turns "field:path:components" rows into objects under a parent and
 * passes each named field to Wire. Many makes numbered siblings, each with the same child rows.
 * Wire stores a GameObject, its matching component or an array into a public field of the target.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The bare scene the scripts expect, without art: the objects they look up by name, the
/// components of src/ on them and their inspector fields wired, and the popup prefab. Rows of the
/// tables read "field:path:components", where the field (of the table's target) may be empty and
/// the components may end with "off" for an object that starts inactive.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Builds the scene and runs its first frame, so Awake and Start have run. PlayerPrefs are left
	/// as they are; callers that want a fresh world call Engine.Reset() first.
	/// </summary>
	public static void Load()
	{
		Engine.LoadScene(Build);
		Engine.Frame();
	}

	/// <summary>
	/// Each Make(null, ...) call here creates a new top-level object, because Make reuses only
	/// children it finds under a non-null parent.
	/// </summary>
	public static void Build()
	{
		// DataManager first: its Awake makes or loads the profile the others read.
		Make(null, "dataManager", "DataManager");
		// The four components share one object, so GetComponent on "gameManager" reaches any of
		// them.
		Make(null, "gameManager", "GameManager ScoreManager TimerScript SoundManager");
		Make(null, "Native Extention", "NativeExtention");
		Make(null, "slingshotManager", "SlingshotManager");
		Make(null, "petManager", "PetManager");
		Make(null, "changeDayScript", "ChangeDayScript");
		GameObject scene = Make(null, "Scene", "");
		// A null target is allowed here only because every row's field part is empty, so Table
		// never calls Wire, which would fail on a null target.
		Table(null, scene, ":Sky:Renderer", ":Field:Renderer", ":Hill:Renderer");
		// Many numbers from first: Firefly1 to Firefly3 and Fence1 to Fence4 start inactive, while
		// Player1 and Player2 stay active.
		GameObject[] effects = Many(null, "Firefly{0}", 1, 3, "off");
		GameObject[] fences = Many(null, "Fence{0}", 1, 4, "off");
		GameObject[] players = Many(null, "Player{0}", 1, 2, "");
		Texture2D[] textures = new Texture2D[6];
		for (int i = 0; i < textures.Length; i++)
		{
			textures[i] = new Texture2D(1, 1);
			textures[i].name = "bg" + (i + 1);
		}

		// The lobby root comes before "UI": Starts run in creation order, and the lobby's Start
		// (daily panel) must run before UIController.Start enters the lobby.
		GameObject root = Make(null, "UI Controller", "SceneSwitch");
		GameObject lobbyObject = Make(root, "UI Lobby Controller", "UILobbyController");
		UILobbyController lobby = lobbyObject.GetComponent<UILobbyController>();
		// Rows reuse what earlier rows made, so "Right Panel/Panel Show Coin" is found under the
		// Right Panel made one row up. A row whose parent was never made creates that parent with
		// no components, active. Each field receives the object itself or, when the field is a
		// component type, the component of that type.
		Table(lobby, lobbyObject,
			"m_rightPanel:Right Panel:",
			"m_panelShowCoin:Right Panel/Panel Show Coin:",
			":Right Panel/Panel Show Coin/Coin:", ":Right Panel/Panel Show Coin/Wool:",
			"m_gili:Gili:Animation",
			"m_minislotPanel:Mini Slot:",
			"m_equipSprite1:Mini Slot/Equip1:UISprite",
			"m_equipSprite2:Mini Slot/Equip2:UISprite",
			"m_shopPanel:Shop Panel:TweenPosition",
			"m_oldPanel:Shop Panel/Old Panel:",
			"m_charPanel:Shop Panel/Char Panel:off",
			"m_weaponPanel:Shop Panel/Weapon Panel:off",
			"m_skillPanel:Shop Panel/Skill Panel:off",
			"m_Buttons:Lobby Buttons:",
			"m_Info:Lobby Buttons/Info Button:UIButton",
			"m_Option:Lobby Buttons/Option Button:UIButton",
			"m_BuyCoin:Lobby Buttons/Buy Coin Button:UIButton",
			"m_giftButton:Lobby Buttons/Gift Button:",
			":Lobby Buttons/Gift Button/holo:UISlicedSprite",
			"m_characterLevel:Character Level:",
			":Character Level/Count:UILabel", ":Character Level/Percent Count:UILabel", ":Character Level/Progress Bar:UISlider",
			"m_inappPanel:Panel InApp:InAppManager off",
			":Panel InApp/LackLabel:UILabel off", ":Panel InApp/Buy Wool Tap:", ":Panel InApp/Buy Coin Tap:",
			"m_dailyPanel:Panel Daily:PanelDaily off",
			"m_giftSelect:Gift Select:off",
			"m_giftBuyLabel:Gift Select/Buy Label:UILabel",
			"m_gift1checkmark:Gift Select/Check1:off",
			"m_gift2checkmark:Gift Select/Check2:off",
			"m_gift3checkmark:Gift Select/Check3:off",
			"m_achievementPanel:Panel Achievement:off",
			"m_woolcutPanel:Panel WoolCut:off",
			":Panel WoolCut/Sheep:", ":Panel WoolCut/Cover:UIFilledSprite", ":Panel WoolCut/Done:off",
			":Panel WoolCut/Wolfking:off",
			"m_woolcutTalk:WoolCut Talk:off",
			":WoolCut Talk/Avatar:UISprite", ":WoolCut Talk/talkLabel:UILabel",
			"m_gainPanel:Panel Gain:off",
			":Panel Gain/box:UISprite", ":Panel Gain/item:UISprite", ":Panel Gain/gainLabel:UILabel");
		// Store needs m_inappPanel to be set and to carry InAppManager, which the "m_inappPanel"
		// row above provides; called before that row, it would get null.
		Store(lobby.m_inappPanel);
		// Makes Day1 to Day7, each with inactive Done and Today children. Wire stores the array as
		// it is, because it converts only a single GameObject, so m_days must accept a
		// GameObject[].
		Wire(lobby.m_dailyPanel.GetComponent<PanelDaily>(), "m_days", Many(lobby.m_dailyPanel, "Day{0}", 1, 7, "", ":Done:off", ":Today:off"));
		// Starting at 0 gives gift0 to gift4; the array is not wired to any field.
		Many(lobby.m_giftSelect, "gift{0}", 0, 5, "", ":CoinSprite:UISprite", ":Price Label:UILabel", ":Bought Label:UILabel off");
		Wire(lobby, "achivements", Many(lobby.m_achievementPanel, "Ach{0}", 1, 19, "",
			":LabelTitle:UILabel", ":LabelDescription:UILabel", ":icon:UISlicedSprite", ":Status:off"));

		SceneSwitch menu = root.GetComponent<SceneSwitch>();
		Table(menu, root,
			":UI Endless Mode:off",
			"requirements:UI Endless Mode/Requirement Label:UILabel off",
			":UI Story Mode:off",
			":UI Identify Fence:off",
			"m_stagePanel:PanelStage:off",
			":PanelStage/StageLabel:UILabel", ":PanelStage/Quest1Label:UILabel", ":PanelStage/Quest2Label:UILabel",
			":Buttons/Lobby Button/Sprite:", ":Buttons/Endless Mode Button/Sprite:", ":Buttons/Story Mode Button/Sprite:",
			":Buttons/UIButtons:", ":Buttons/GameButtons:off", ":Buttons/GameButtons/Lobby Button/Sprite:",
			":Buttons/GameButtons/Endless Mode Button/Sprite:", ":Buttons/GameButtons/Story Mode Button/Sprite:",
			"m_ChapterTexture:Chapter Texture:off",
			":Chapter Texture/Background:UISprite",
			"EnterGameEL:Chapter Texture/Enter Button:UIEventListener");
		// FindChild returns null for a name the Table above did not make, and .gameObject would
		// then throw, so these lines must follow that Table. Scene1 to Scene3 and pass1 to pass30
		// are made active.
		Many(root.transform.FindChild("UI Endless Mode").gameObject, "Scene{0}", 1, 3, "");
		Many(root.transform.FindChild("UI Story Mode").gameObject, "pass{0}", 1, 30, "");
		Wire(menu, "textureStages", Many(menu.m_ChapterTexture, "Chapter{0}", 1, 3, ""));
		Wire(menu, "scene", scene);
		Wire(menu, "Fences", fences);
		Wire(menu, "BgTextures", textures);
		Wire(menu, "effects", effects);
		Wire(menu, "m_Players", players);

		GameObject ui = Make(null, "UI", "");
		GameObject shop = Make(ui, "UI Shop", "UIShopController");
		Wire(shop.GetComponent<UIShopController>(), "m_weaponItems", Many(shop, "Weapon{0}", 1, 6, "", ":Lock:", ":Level Label:UILabel"));
		Wire(shop.GetComponent<UIShopController>(), "m_skillItems", Many(shop, "Skill{0}", 1, 4, "", ":Level Label:UILabel"));
		GameObject over = Make(ui, "UI Game Over", "UIGameOverController");
		Table(over.GetComponent<UIGameOverController>(), over,
			"m_panel:Panel:off",
			"m_scoreLabel:Panel/ScoreLabel:UILabel",
			"m_bestLabel:Panel/BestLabel:UILabel",
			"m_recommendPanel:Panel/Recommend:");
		Make(ui, "Popup Pos", "");

		// "off" is the whole component list here, so the game tree is built under an inactive
		// root, and everything under it stays inactive in the hierarchy while the root is off.
		GameObject gameRoot = Make(null, "UI Game", "off");
		GameObject hudObject = Make(gameRoot, "UI Game Controller", "UIGameController");
		UIGameController hud = hudObject.GetComponent<UIGameController>();
		Table(hud, hudObject,
			"m_scoreLabel:Score Label:UILabel",
			"CountPanel:Count Panel:",
			"m_labelSaveCount:Count Panel/Save Count:UILabel",
			"m_labelWolfCount:Count Panel/Wolf Count:UILabel",
			"CoinPanel:Coin Panel:",
			"m_labelCoinCount:Coin Panel/Coin Count:UILabel",
			"GetCoinPanel:Get Coin Panel:",
			"m_GetCoinSprite:Get Coin Panel/Get Coin Sprite:UISprite TweenPosition TweenAlpha",
			"m_GetCoinLabel:Get Coin Panel/Get Coin Label:UILabel TweenPosition TweenAlpha",
			"QuestPanel:Quest Panel:",
			"m_quest1Label:Quest Panel/Quest1 Label:UILabel",
			"m_quest2Label:Quest Panel/Quest2 Label:UILabel",
			"m_quest1Sprite:Quest Panel/Quest1 Sprite:UISprite",
			"m_quest2Sprite:Quest Panel/Quest2 Sprite:UISprite",
			"m_currency:Currency:off",
			":Currency/countLabel:UILabel", ":Currency/countLabel2:UILabel", ":Currency/Sprite Wool:UISprite",
			"m_waveLabel:Wave Label:UILabel TweenPosition TweenRotation",
			"m_comboLabel:Combo Label:UILabel Animation TweenAlpha",
			"m_bonusScoreLabel:Bonus Score Label:UILabel Animation TweenAlpha TweenPosition",
			"m_bulletPlusParticle:Bullet Plus Particle:ParticleEmitter",
			"m_baseStoneSlider:Base Stone Slider:UISlider",
			"m_clipCount:Clip Count:UILabel",
			"m_stone:Stone:UICheckbox",
			":Stone/Choose:UISlicedSprite",
			"m_stoneCount:Stone/Count:UILabel",
			"m_slotFox:Slot Fox:",
			"m_slotFoxCount:Slot Fox/Count:UILabel",
			"m_labelBulletsCount:Bullets Count:UILabel",
			"m_exBullets:Extra Bullets:off",
			"m_bulletsButton:Extra Bullets/Button:UISprite",
			"m_circle:Circle:off",
			"m_talk:Talk:off",
			":Talk/Avatar:UISprite TweenAlpha", ":Talk/frame:UISprite TweenAlpha", ":Talk/talkLabel:UILabel TweenAlpha",
			"m_tutor:Tutor:off",
			":Tutor/Avatar:UISprite", ":Tutor/talkLabel:UILabel",
			"m_achievement:Achievement:off",
			":Achievement/LabelTitle:UILabel", ":Achievement/LabelDescription:UILabel", ":Achievement/icon:UISlicedSprite",
			"m_nextWave:Next Wave:off",
			":Next Wave/NextWaveLabel:UILabel",
			"m_inGameBuy:In Game Buy:InAppManager off",
			":In Game Buy/LackLabel:UILabel off",
			"m_buyPanel:Buy Panel:off",
			":Buy Panel/item:UISlicedSprite", ":Buy Panel/countLabel:UILabel", ":Buy Panel/Price Label:UILabel",
			":Buy Panel/CoinSprite:UISprite",
			"m_buyFoxPanel:Buy Fox Panel:off",
			":Buy Fox Panel/Price Label:UILabel", ":Buy Fox Panel/CoinSprite:UISprite",
			"m_buyBulletPanel:Buy Bullet Panel:off",
			":Buy Bullet Panel/item:UISlicedSprite",
			"m_buySpecialPanel:Buy Special Panel:off",
			":Buy Special Panel/Price Label:UILabel", ":Buy Special Panel/CoinSprite:UISprite",
			"m_RevangePanel:Revange Panel:off",
			":Revange Panel/wolf:UISlicedSprite", ":Revange Panel/leftHand:UISlicedSprite",
			":Revange Panel/rightHand:UISlicedSprite", ":Revange Panel/countdownLabel:UILabel",
			":Revange Panel/Progress Bar:UISlider",
			"m_afterSlider:After Slider:UISlider",
			"m_beforeSlider:Before Slider:UISlider");
		// For i = 2 the rows read "m_slot2:Slot2:UICheckbox", ":Slot2/Choose:UISlicedSprite",
		// ":Slot2/Cover:UIFilledSprite" and "m_slot2BulletCount:Slot2/Count:UILabel", all wired to
		// the same hud target.
		for (int i = 1; i <= 4; i++)
		{
			Table(hud, hudObject,
				string.Format("m_slot{0}:Slot{0}:UICheckbox", i),
				string.Format(":Slot{0}/Choose:UISlicedSprite", i),
				string.Format(":Slot{0}/Cover:UIFilledSprite", i),
				string.Format("m_slot{0}BulletCount:Slot{0}/Count:UILabel", i));
		}
		Store(hud.m_inGameBuy);
		Wire(hud, "Fences", fences);
		Wire(hud, "m_pausePanel", Make(gameRoot, "Panel Pause", "off"));

		// Two rows name Help. The first makes it with a UIEventListener and deactivates it. The
		// second finds that same object, adds nothing and wires it to m_helpListener, which gets
		// the listener if that field has a component type.
		Table(ui.AddComponent<UIController>(), ui,
			"m_loadingPanel:Loading:",
			"m_loadingBar:Loading/Progress Bar:UISlider",
			"m_helpPanel:Help:UIEventListener off",
			"m_helpListener:Help:");
		UIController controller = ui.GetComponent<UIController>();
		Wire(controller, "m_lobbyRoot", root);
		Wire(controller, "m_gameRoot", gameRoot);
		Wire(controller, "m_lobbyController", lobby);
		Wire(controller, "m_gameController", hud);
		// menu.m_stagePanel was set by the SceneSwitch table above, so this line must come after
		// it.
		Wire(controller, "m_stagePanel", menu.m_stagePanel);

		GameObject popup = Make(null, "Panel Popup", "UIPopup");
		Table(popup.GetComponent<UIPopup>(), popup,
			"explanationLabel:Explanation Label:UILabel",
			"submitLabel:Submit Label:UILabel");
		// The popup exists as a live top-level object and is also registered with Engine under
		// this asset path.
		Engine.RegisterAsset("_UI/Prefeb/Panel Popup", popup);
	}

	// The three lists of a store panel, the slingshot list shown.
	static void Store(GameObject panel)
	{
		Table(panel.GetComponent<InAppManager>(), panel,
			"m_slingshotList:Slingshot List:",
			"m_coinList:Coin List:off",
			"m_woolList:Wool List:off");
	}

	// Objects named by format from first on, under parent, each with the rows of kids.
	static GameObject[] Many(GameObject parent, string format, int first, int count, string comps, params string[] kids)
	{
		// A count of 0 gives an empty array. Item i is named with first + i, so ("Day{0}", 1, 7)
		// gives Day1 to Day7.
		GameObject[] items = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = Make(parent, string.Format(format, first + i), comps);
			// Kid rows get a null target, so their field parts must be empty; each item gets its
			// own set of kid objects.
			Table(null, items[i], kids);
		}
		return items;
	}

	static void Table(object target, GameObject parent, params string[] rows)
	{
		foreach (string row in rows)
		{
			// A row must split into at least three parts. ":Stone/Choose:UISlicedSprite" gives
			// field "", path "Stone/Choose" and components "UISlicedSprite". A row like "a:b"
			// throws IndexOutOfRangeException, and a path or type name that holds ':' would shift
			// the parts.
			string[] part = row.Split(':');
			GameObject go = Make(parent, part[1], part[2]);
			if (part[0] != "")
			{
				Wire(target, part[0], go);
			}
		}
	}

	// The object at path under parent (a new top-level object when parent is null), making the
	// missing parts, with the named components added.
	static GameObject Make(GameObject parent, string path, string comps)
	{
		GameObject go = parent;
		// Starting from parent, each path segment is looked up among direct children and created
		// if missing; with a null parent the first segment is always a new root. For parent
		// lobbyObject and "Mini Slot/Equip1", Mini Slot is found and Equip1 is created under it.
		foreach (string name in path.Split('/'))
		{
			Transform found = go == null ? null : go.transform.FindChild(name);
			if (found == null)
			{
				GameObject made = new GameObject(name);
				if (go != null)
				{
					made.transform.parent = go.transform;
				}
				go = made;
			}
			else
			{
				go = found.gameObject;
			}
		}
		// Empty entries are dropped, so "" adds nothing and a double space does no harm. "off" may
		// stand anywhere in the list and deactivates the object at that point, after any
		// components listed before it have been added.
		foreach (string comp in comps.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			if (comp == "off")
			{
				go.SetActive(false);
			}
			else
			{
				// Both lookups use the same assembly: first the bare name, then the name with the
				// UnityEngine. prefix, for engine types such as Renderer or Animation.
				Assembly game = typeof(UIWidget).Assembly;
				go.AddComponent(game.GetType(comp) ?? game.GetType("UnityEngine." + comp));
			}
		}
		return go;
	}

	// Sets an inspector field; a GameObject given for a component field gives its component.
	static void Wire(object target, string field, object value)
	{
		// GetField sees only public fields, so a private or misspelled field name gives null and
		// f.FieldType throws.
		FieldInfo f = target.GetType().GetField(field);
		// The component type is known only at run time, so GetComponent<T> is closed over the
		// field type by reflection. A UILabel field gets the object's UILabel, while a GameObject
		// field takes the object itself.
		if (value is GameObject go && typeof(Component).IsAssignableFrom(f.FieldType))
		{
			value = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(f.FieldType).Invoke(go, null);
		}
		f.SetValue(target, value);
	}
}
