/*
 * Drives the lobby's menu screens by switching named child objects under this transform on and
 * off, and starts a game round from them. Each start path first checks the player's slingshots
 * (and, for story mode, whether character 1 is owned). If they fall short it shows a shop popup;
 * otherwise it sets GameManager's scene, wave, fixed item slots and mode, switches the UI to the
 * game scene, spends one slingshot and shows the chosen fence. Story stages 1, 11 and 21 first
 * show a chapter picture: StartStage shows it and returns, and the picture's enter button sets
 * TextureClicked so a second StartStage call runs past that check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SceneSwitch : MonoBehaviour {

	/// <summary>
	/// Cached singleton behind Instance; it is cleared in OnApplicationQuit so no stale reference
	/// is kept.
	/// </summary>
	private static SceneSwitch _instance;
	/// <summary>
	/// True only from the chapter picture's enter click until the end of StartStage, where it is
	/// set back to false; it lets stages 1, 11 and 21 skip the picture on their second pass.
	/// </summary>
	private bool TextureClicked = false;
	/// <summary>
	/// Lazily resolves the singleton: it reuses the cached one, else searches the scene, else
	/// creates a "UI Controller" object and adds a SceneSwitch to it.
	/// </summary>
	public static SceneSwitch Instance
	{
		get 
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(SceneSwitch)) as SceneSwitch;
				
				if( _instance == null )
				{
					GameObject controller = new GameObject("UI Controller");					
					_instance = controller.AddComponent<SceneSwitch>();
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Indexed directly by DataManager.Instance.Fence when a round starts, so that value must be a
	/// valid index into this array.
	/// </summary>
	public GameObject[] Fences = new GameObject[4];

	/// <summary>
	/// Local scales for a mode button's first child; pressed is normal enlarged by 1.2 (150 to 180,
	/// 40 to 48), which marks the selected mode.
	/// </summary>
	private Vector3 normal = new Vector3( 150, 40, 1 );
	private Vector3 pressed = new Vector3( 180, 48, 1 );
	public GameObject scene;
	public GameObject m_stagePanel;
	public UILabel requirements;
	/// <summary>
	/// Two textures per scene: scene n uses indices 2n-2 and 2n-1 (scene 2 uses 2 and 3), and
	/// effects[n-1] is that scene's firefly.
	/// </summary>
	public Texture2D[] BgTextures = new Texture2D[6];
	public GameObject[] effects = new GameObject[3];
	public GameObject[] m_Players = new GameObject[2];
		
	public GameObject m_ChapterTexture;
	public GameObject[] textureStages = new GameObject[3];
	
	/// <summary>
	/// Enter button on the chapter picture; Start routes its click to OnEnterGameClick.
	/// </summary>
	public UIEventListener EnterGameEL;
	
	private void OnApplicationQuit()
	{
		_instance = null;
	}
	// Use this for initialization
	void Start () {
		// Assigns rather than adds, so any earlier onClick handler on this listener is replaced.
		EnterGameEL.onClick = OnEnterGameClick;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Shows the lobby panel, hides both mode panels and gives the lobby button a 150 x 50 scale
	/// while the two mode buttons return to normal.
	/// </summary>
	void Lobby()
	{	
		transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( true );
		transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );		
		transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );		
        transform.FindChild("Buttons").FindChild("Lobby Button").GetChild(0).localScale = new Vector3(150, 50, 1);
        transform.FindChild("Buttons").FindChild("Endless Mode Button").GetChild(0).localScale = normal;
        transform.FindChild("Buttons").FindChild("Story Mode Button").GetChild(0).localScale = normal;
	}
	
	/// <summary>
	/// Returns to the lobby with the UIButtons bar in place of GameButtons, then opens the
	/// character view. The weapon and skill variants below differ only in their last call.
	/// </summary>
	void LobbyToChar()
	{		
		transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( true );
		transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );		
		transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );	
		transform.FindChild("Buttons").FindChild("UIButtons" ).gameObject.SetActive(true);
		transform.FindChild("Buttons").FindChild("GameButtons" ).gameObject.SetActive(false);		
		transform.FindChild( "UI Lobby Controller" ).gameObject.GetComponent<UILobbyController>().ShowChar();
	}
	
	/// <summary>
	/// Same lobby and button-bar setup as LobbyToChar, ending in the weapon view.
	/// </summary>
	void LobbyToWeapon()
	{		
		transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( true );
		transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );		
		transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );	
		transform.FindChild("Buttons").FindChild("UIButtons" ).gameObject.SetActive(true);
		transform.FindChild("Buttons").FindChild("GameButtons" ).gameObject.SetActive(false);		
		transform.FindChild( "UI Lobby Controller" ).gameObject.GetComponent<UILobbyController>().ShowWeapon();
	}
	
	/// <summary>
	/// Same lobby and button-bar setup as LobbyToChar, ending in the skill view.
	/// </summary>
	void LobbyToSkill()
	{
		transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( true );
		transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );		
		transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );	
		transform.FindChild("Buttons").FindChild("UIButtons" ).gameObject.SetActive(true);
		transform.FindChild("Buttons").FindChild("GameButtons" ).gameObject.SetActive(false);		
		transform.FindChild( "UI Lobby Controller" ).gameObject.GetComponent<UILobbyController>().ShowSkill();
	}
	
	/// <summary>
	/// Checks run in order, and the first that matches wins: character 1 without Annie owned opens
	/// the shop reminder; no slingshots opens a popup; otherwise the GameButtons bar and the story
	/// panel appear. No round starts here.
	/// </summary>
	void StartToGameMode()
	{  
		if ((DataManager.Instance.Character == 1)&&(DataManager.Instance.m_isAnnieGained.Value == 0))
		{ 
				UIShopController.Instance.remindBuyAnnie();
		}
		else
		if ( DataManager.Instance.m_numSlingshot.Value <= 0)
		{						
			// The popup is instantiated under the "Popup Pos" object; its OK choice leads to
			// GetSlingshotClickDelegate and the slingshot purchase panel.
			GameObject popup = NGUITools.AddChild( GameObject.Find("Popup Pos"), Resources.Load( "_UI/Prefeb/Panel Popup" ) as GameObject );
			popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get( "Slingshot" ) + Localization.instance.Get( "ShortageMove" );
			popup.GetComponent<UIPopup>().submitLabel.text = Localization.instance.Get( "Ok" );
			popup.GetComponent<UIPopup>().SetClickDelegate( GetSlingshotClickDelegate );	
		}
		else
		{	
			transform.FindChild("Buttons").FindChild("UIButtons" ).gameObject.SetActive(false);
			transform.FindChild("Buttons").FindChild("GameButtons" ).gameObject.SetActive(true);
			
			StoryMode();
		}
	}
	
	/// <summary>
	/// bEnough ends up true only when the slingshot count is zero or below and no free time is
	/// running. With count 0 and free time 5, it ends false and the round starts.
	/// </summary>
	void StartToOldGameMode()
	{
		bool bEnough = false;
		if ( DataManager.Instance.m_numSlingshot.Value <= 0)
		{
			bEnough = true;
		}		
		if( DataManager.Instance.m_SlingshotFreeTime.Value > 0 )
		{
			bEnough = false;
		}
		if (bEnough)
		{			
			GameObject popup = NGUITools.AddChild( GameObject.Find("Popup Pos"), Resources.Load( "_UI/Prefeb/Panel Popup" ) as GameObject );
			popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get( "Slingshot" ) + Localization.instance.Get( "ShortageMove" );
			popup.GetComponent<UIPopup>().submitLabel.text = Localization.instance.Get( "Ok" );
			popup.GetComponent<UIPopup>().SetClickDelegate( GetSlingshotClickDelegate );	
		}
		else
		{
			transform.FindChild("Buttons").FindChild("UIButtons" ).gameObject.SetActive(false);
			transform.FindChild("Buttons").FindChild("GameButtons" ).gameObject.SetActive(false);
			
			// This path always plays scene 3 backgrounds.
			GameManager.Instance.currentScene = 3;
			SetScene(GameManager.Instance.currentScene);	
			
			GameManager.Instance.currentWave = 1;
			GameManager.Instance.itemSlot2 = GameManager.bulletOption.SHOT;
			GameManager.Instance.itemSlot3 = GameManager.bulletOption.PIERCE;
			GameManager.Instance.itemSlot4 = GameManager.bulletOption.DOG;
			GameManager.Instance.itemSlot5 = GameManager.bulletOption.BOMB;
			GameManager.Instance.bStartGame = true;
			
			// A GameCount of 0 makes the first round a tutorial; every later round here is
			// endless.
			if (DataManager.Instance.GameCount == 0)
			{
				GameManager.Instance.currentGameMode = GameManager.gameMode.TUTORIAL;
			}
			else
			{
				GameManager.Instance.currentGameMode = GameManager.gameMode.ENDLESS;
			}
			
			UIController.SwitchScene( UIController.EUIScene.Game );
			
			// Counts of 9999 or more, or any running free time, leave the count unchanged. With
			// count 3 and free time 0, it becomes 2.
			if( DataManager.Instance.m_numSlingshot.Value < 9999 && DataManager.Instance.m_SlingshotFreeTime.Value == 0)
				DataManager.Instance.m_numSlingshot.Value--;
			UIController.Instance.m_prevBestScore = DataManager.Instance.bestScore.Value;
			UIController.Instance.m_prevLevel = DataManager.Instance.gameLevel.Value;
			UIShopController.Instance.CalculateFreeBooster();
			Fences[DataManager.Instance.Fence].SetActive(true);
			// LobbyToChar reactivates the lobby panel and the buttons, so they are hidden again.
			LobbyToChar();
			transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( false );
			transform.FindChild( "Buttons" ).gameObject.SetActive( false );
			TextureClicked = false;
		}
	}

	/// <summary>
	/// Selects endless mode: shows its panel, gives its button the pressed scale and shrinks the
	/// lobby button to 120 x 40.
	/// </summary>
	void EndlessMode()
	{
		GameManager.Instance.currentGameMode = GameManager.gameMode.ENDLESS;
		transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( false );
		transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( true );		
		transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );
		transform.FindChild("Buttons").FindChild("GameButtons").FindChild("Lobby Button").GetChild(0).localScale = new Vector3(120, 40, 1);
		
        transform.FindChild("Buttons").FindChild("GameButtons").FindChild("Endless Mode Button").GetChild(0).localScale = pressed;
        transform.FindChild("Buttons").FindChild("GameButtons").FindChild("Story Mode Button").GetChild(0).localScale = normal;
	}
	
	/// <summary>
	/// Mirror of EndlessMode for story mode: STAGE mode, story panel shown and the story button
	/// pressed.
	/// </summary>
	void StoryMode()
	{
		GameManager.Instance.currentGameMode = GameManager.gameMode.STAGE;
		transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( false );
		transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );		
		transform.FindChild( "UI Story Mode" ).gameObject.SetActive( true );
		transform.FindChild("Buttons").FindChild("GameButtons").FindChild("Lobby Button").GetChild(0).localScale = new Vector3(120, 40, 1);
        transform.FindChild("Buttons").FindChild("GameButtons").FindChild("Endless Mode Button").GetChild(0).localScale = normal;
        transform.FindChild("Buttons").FindChild("GameButtons").FindChild("Story Mode Button").GetChild(0).localScale = pressed;
	}

	/// <summary>
	/// Shows the fence screen and hides the lobby panel and every button.
	/// </summary>
	void IdentifyFence()
	{
		transform.FindChild( "UI Identify Fence" ).gameObject.SetActive( true );	
		transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( false );
		transform.FindChild( "Buttons" ).gameObject.SetActive( false );
	}
	/// <summary>
	/// Relies on currentStage already being set, which StartGame does in STAGE mode.
	/// </summary>
	void StartStage()
	{
		print("aaa");
		
		if(!TextureClicked)
		{
			// On the first call for a chapter-opening stage, it shows the picture and stops. For
			// stage 11 it calls SetChapterTexture(11) and returns; the enter click then calls
			// again with TextureClicked set.
			if(GameManager.Instance.currentStage == 1 || GameManager.Instance.currentStage == 11 || GameManager.Instance.currentStage == 21)
			{   
				SetChapterTexture(GameManager.Instance.currentStage);
				return;
			}
		}
			
			GameManager.Instance.currentWave = 1;
			GameManager.Instance.itemSlot2 = GameManager.bulletOption.SHOT;
			GameManager.Instance.itemSlot3 = GameManager.bulletOption.PIERCE;
			GameManager.Instance.itemSlot4 = GameManager.bulletOption.DOG;
			GameManager.Instance.itemSlot5 = GameManager.bulletOption.BOMB;
			GameManager.Instance.bStartGame = true;
			
			UIController.SwitchScene( UIController.EUIScene.Game );
			// Only the 9999 cap guards this decrement; free time is not consulted here.
			if( DataManager.Instance.m_numSlingshot.Value < 9999 )
				DataManager.Instance.m_numSlingshot.Value--;
			
			UIController.Instance.m_prevBestScore = DataManager.Instance.bestScore.Value;
			UIController.Instance.m_prevLevel = DataManager.Instance.gameLevel.Value;
			UIShopController.Instance.CalculateFreeBooster();
			print("fence" + DataManager.Instance.Fence);
			Fences[DataManager.Instance.Fence].SetActive(true);
			LobbyToChar();
			
			transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( false );
			transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );		
			transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );
			transform.FindChild("PanelStage").gameObject.SetActive(false);
		
			transform.FindChild( "Buttons" ).gameObject.SetActive( false );
			TextureClicked = false;
	}

	/// <summary>
	/// Backs out of the stage panel to the story list, with the GameButtons bar shown.
	/// </summary>
	void LeaveStage()
	{
		
		transform.FindChild("Buttons").FindChild("UIButtons" ).gameObject.SetActive(false);
		transform.FindChild("Buttons").FindChild("GameButtons" ).gameObject.SetActive(true);
			
		transform.FindChild( "PanelStage" ).gameObject.SetActive(false);	
		StoryMode();
		
		
	}
	
	/// <summary>
	/// go is the clicked button, and its name carries the number: the first "pass" or "Scene" is
	/// removed and the rest goes to int.Parse, which throws if it is not an integer. "pass12" gives
	/// stage 12, which plays scene 2 (stages 11 to 20).
	/// </summary>
	public void StartGame( GameObject go)
	{
		bool canStart = false;
		if(GameManager.Instance.currentGameMode == GameManager.gameMode.STAGE)
		{
			
			string buttonName = go.name;
			string removeString = "pass";
			int index  = buttonName.IndexOf(removeString);
			string number = (index < 0) ? buttonName : buttonName.Remove(index, removeString.Length);
			
			// In STAGE mode canStart stays false, so this branch only opens the stage panel; the
			// round itself starts elsewhere.
			transform.FindChild( "Buttons" ).FindChild("UIButtons" ).gameObject.SetActive( false );
			transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );		
			transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );
			transform.FindChild( "Buttons" ).FindChild("GameButtons" ).gameObject.SetActive(false);		
			
				
			GameManager.Instance.currentStage = int.Parse(number);
			NGUITools.SetActive(m_stagePanel,true);
			UIController.Instance.setupStagePanel(GameManager.Instance.currentStage);
			
			if(GameManager.Instance.currentStage <= 10)
				SetScene(1);
			else if(GameManager.Instance.currentStage <= 20)
				SetScene(2);
			else 
				SetScene(3);
		}
		else
		{
			string buttonName = go.name;
			string removeString = "Scene";
			int index  = buttonName.IndexOf(removeString);
			string number = (index < 0) ? buttonName : buttonName.Remove(index, removeString.Length);
			GameManager.Instance.currentScene = int.Parse(number);
			
			// Raises the endless scene limit as stages unlock: a state of 0 or more for index 19
			// gives 3, for index 9 gives 2, and otherwise the stored value is kept.
			if (DataManager.Instance.GetUnlockStagesState(19) >= 0)
			{
				DataManager.Instance.EndlessModeSceneStatus = 3;					
			}
			else if (DataManager.Instance.GetUnlockStagesState(9) >= 0)
			{
				DataManager.Instance.EndlessModeSceneStatus = 2;
			}
			
			// With the limit at 2, a "Scene3" button fails this test and shows the requirement
			// label instead.
			if (GameManager.Instance.currentScene <= DataManager.Instance.EndlessModeSceneStatus)
			{
				SetScene(GameManager.Instance.currentScene);
				canStart = true;
			}
			else
			{
				if (GameManager.Instance.currentScene == 2)
				{
					// The [ff0000] ... [-] tags are NGUI color markup that draw the text in red.
					requirements.text = "[ff0000]需要剧情模式第一章通关[-]";
				}
				if (GameManager.Instance.currentScene == 3)
				{
					requirements.text = "[ff0000]需要剧情模式第二章通关[-]";
				}
				requirements.gameObject.SetActive(true);
				
				
			}
		}
		
		// Shared round setup, reached only from an unlocked endless scene.
		if (canStart)
		{
			GameManager.Instance.currentWave = 1;
			GameManager.Instance.itemSlot2 = GameManager.bulletOption.SHOT;
			GameManager.Instance.itemSlot3 = GameManager.bulletOption.PIERCE;
			GameManager.Instance.itemSlot4 = GameManager.bulletOption.DOG;
			GameManager.Instance.itemSlot5 = GameManager.bulletOption.BOMB;
			GameManager.Instance.bStartGame = true;
				
			UIController.SwitchScene( UIController.EUIScene.Game );
			if( DataManager.Instance.m_numSlingshot.Value < 9999 )
				DataManager.Instance.m_numSlingshot.Value--;
		
			UIController.Instance.m_prevBestScore = DataManager.Instance.bestScore.Value;
			UIController.Instance.m_prevLevel = DataManager.Instance.gameLevel.Value;
			UIShopController.Instance.CalculateFreeBooster();
			Fences[DataManager.Instance.Fence].SetActive(true);
			LobbyToChar();
			
			transform.FindChild( "UI Lobby Controller" ).gameObject.SetActive( false );
			transform.FindChild( "UI Endless Mode" ).gameObject.SetActive( false );		
			transform.FindChild( "UI Story Mode" ).gameObject.SetActive( false );
			transform.FindChild("PanelStage").gameObject.SetActive(false);
		
			transform.FindChild( "Buttons" ).gameObject.SetActive( false );
			TextureClicked = false;
		}
	}
	
	/// <summary>
	/// Only the OK state opens the coin purchase panel; any other state is ignored.
	/// </summary>
	void GetCoinClickDelegate(UIPopupState state)
	{
		if ( state == UIPopupState.enOk )
		{
			UILobbyController.Instance.ShowCoinInAppPanel();
		}
	}
	
	void GetSlingshotClickDelegate(UIPopupState state)
	{
		if ( state == UIPopupState.enOk )
		{
			UILobbyController.Instance.ShowSlingshotInAppPanel();
		}
		
	}
	
	/// <summary>
	/// Valid indices are 1 to 3. Any other value changes nothing, because fireFly stays the same
	/// and the check below then skips it. The two scene children take the pair's first texture;
	/// ChangeDayScript receives both textures of the pair.
	/// </summary>
	public void SetScene(int SceneIndex)
	{
			// The firefly effect of the scene before goes out once another scene's takes its place.
			GameObject prevFireFly = ChangeDayScript.Instance.fireFly;
			switch(SceneIndex)
			{
			case 1:		
				ChangeDayScript.Instance.bgTextures[0] = BgTextures[0];
				ChangeDayScript.Instance.bgTextures[1] = BgTextures[1];	
				scene.transform.GetChild(1).renderer.material.mainTexture = BgTextures[0];
				scene.transform.GetChild(2).renderer.material.mainTexture = BgTextures[0];
				ChangeDayScript.Instance.fireFly = effects[0];
				break;
			case 2:
				ChangeDayScript.Instance.bgTextures[0] = BgTextures[2];					
				ChangeDayScript.Instance.bgTextures[1] = BgTextures[3];	
				scene.transform.GetChild(1).renderer.material.mainTexture = BgTextures[2];
				scene.transform.GetChild(2).renderer.material.mainTexture = BgTextures[2];
				ChangeDayScript.Instance.fireFly = effects[1];
				ChangeDayScript.Instance.fireFly.SetActive(true);
				break;
			case 3:	
				ChangeDayScript.Instance.bgTextures[0] = BgTextures[4];	
				ChangeDayScript.Instance.bgTextures[1] = BgTextures[5];	
				scene.transform.GetChild(1).renderer.material.mainTexture = BgTextures[4];
				scene.transform.GetChild(2).renderer.material.mainTexture = BgTextures[4];
				ChangeDayScript.Instance.fireFly = effects[2];
				ChangeDayScript.Instance.fireFly.SetActive(true);
				
				break;		
			}
			// Turns off the earlier scene's effect only when a different one has replaced it, so
			// re-selecting the same scene keeps it lit.
			if( prevFireFly != null && prevFireFly != ChangeDayScript.Instance.fireFly )
				prevFireFly.SetActive(false);
	}

	
	/// <summary>
	/// Picks the picture sprite for chapter-opening stages 1, 11 and 21; other values keep the
	/// current sprite. It then hides the buttons and shows the picture.
	/// </summary>
	void SetChapterTexture(int chapter)
	{
		switch(chapter)
		{
		case 1:
			m_ChapterTexture.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tex3";
			break;
		case 11:
			m_ChapterTexture.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tex1";
			break;
		case 21:
			m_ChapterTexture.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tex2";
			break;
		}
		
		transform.FindChild( "Buttons" ).gameObject.SetActive( false );
		m_ChapterTexture.gameObject.SetActive(true);
	}
	
	
	void OnEnterGameClick(GameObject go)
	{
		// Set before StartStage so its chapter check is skipped; StartStage clears the flag again
		// at its end.
		TextureClicked = true;
		StartStage();
		// Hides the chapter picture with its enter button, so the stage cannot start twice.
		m_ChapterTexture.SetActive(false);
	}
}
