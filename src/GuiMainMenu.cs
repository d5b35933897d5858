/*
 * Builds and runs the main menu as a tree of KW widgets under one KWGui2D root, drawn in OnGUI and
 * ticked in Update. The layout is authored for a 960x640 screen. bgScaleX, bgScaleY and fgScale
 * are computed in LoadImages, which Start must call before it creates any widget, and they are
 * computed again in Update whenever the screen size changes. Every menu button reports to
 * CallBack, which compares the sender against the stored button fields. The gift and free-coin
 * popups are created on demand at layer 10, and their OK callbacks remove them and null the field
 * so the checks in Update can open them again.
 */
using UnityEngine;
using System.Collections;

public class GuiMainMenu : MonoBehaviour
{
	private Config config;
	private string xianMianURL = "http://c.apple.shiwan.com/index/1732?from=Turret";
	private string moreGamesURL = "http://www.gamestudio.example/moregames-a/index.php";
	private string lostChickURL = "http://itunes.apple.com/us/app/little-lost-chick/id448911116?mt=8";
	private string robladeURL = "http://itunes.apple.com/us/app/roblade-design-fight/id515664532?mt=8";

	private float bgScaleX;	// for arbitrary screen size
	private float bgScaleY;	// for arbitrary screen size
	/// <summary>
	/// fgScale is the smaller of the two axis ratios, so foreground art keeps its aspect ratio and
	/// still fits the screen. At 1136x640 it is min(1.183, 1.0) = 1.0.
	/// </summary>
	private float fgScale;
	
	// main menu
	private Texture imgBoard1;
	private Texture imgBoard2;
	private Texture imgBtnMission1;
	private Texture imgBtnMission2;
	private Texture imgBtnEndless1;
	private Texture imgBtnEndless2;
	private Texture imgBtnEndless3;
	private Texture imgBtnSetting1;
	private Texture imgBtnSetting2;
	private Texture imgBtnMore1;
	private Texture imgBtnMore2;
	private Texture imgBtnXianMian;

	private KWGui2D mainUI2D;
	private KWSprite topBoard;
	private KWButton btnXianMian;
	private KWPanel bottomPanel;
	private KWSprite bottomBoard;
	private KWButton btnMission;
	private KWButton btnEndless;
	private KWButton btnSetting;
	private KWButton btnMore;
	
	// more game
	private bool moreGameImageLoaded = false;
	private Texture imgMoreGameBG;
	private Texture imgLostChickTitle;
	private Texture imgLostChick1;
	private Texture imgLostChick2;
	private Texture imgRobladeTitle;
	private Texture imgRoblade1;
	private Texture imgRoblade2;
	private Texture imgBack1;
	private Texture imgBack2;

	private KWPopupPanel moreGamePanel;
	private KWPopupPanel iPadGiftPanel;
	private KWPopupPanel freeCoinsPanel;

	public Texture2D kwFontArialbdYellow;
	private KWFontarialbd fontYellow;
	
	// sound
	public AudioSource music;
	public AudioSource buttonSound;
	
	// apple review
	private bool deviceIs_iPad;

	// common
	private int screenWidth;
	/// <summary>
	/// These hold the screen size the layout was last applied for. Both start at 0, so the first
	/// Update always reapplies the scaling.
	/// </summary>
	private int screenHeight;

	void Awake()
	{
		// The music starts in Awake so it is already playing when Start builds the UI. Start
		// fetches config again only if it is still null.
		config = Config.GetInstance();
		if( config.musicOn )	music.Play();
	}

	// Use this for initialization
	void Start ()
	{
		if( config == null ) config = Config.GetInstance();
		config.InitSocialSystem();
		
		// The device model must equal "iPad" exactly; Update uses this flag to grant the one-time
		// coin gift.
		deviceIs_iPad = ( SystemInfo.deviceModel.Equals( "iPad" ) );
		
		// LoadImages also computes the scale factors, so it must run before topBoard and
		// bottomPanel read bgScaleX.
		LoadImages();
		
		fontYellow = new KWFontarialbd( kwFontArialbdYellow );		
		
		// main UI
		mainUI2D = new KWGui2D();
		
		topBoard = new KWSprite( imgBoard1 );
		topBoard.localScaleX = bgScaleX;
		// Both axes use bgScaleX, so the board spans the screen width and keeps its aspect ratio.
		topBoard.localScaleY = bgScaleX;
		mainUI2D.AddWidget( topBoard, 1 );
		
	// 限免信息
	if( Application.platform == RuntimePlatform.IPhonePlayer && Application.systemLanguage == SystemLanguage.Chinese )
	{
		// This button is created only on the iPhone player with a Chinese system language. Because
		// the same texture is passed for both states, it shows no pressed look.
		btnXianMian = new KWButton( imgBtnXianMian, imgBtnXianMian, null );
		btnXianMian.SetAnchorInRatio( new Vector2( 1.0f, 0.0f ) );// 锚在右下角，避免切换横竖屏造成相对位置改变
		btnXianMian.localScaleX = fgScale * 1.2f;
		btnXianMian.localScaleY = fgScale * 1.2f;
		// The x position is the right screen edge and y is 60% of the scaled top board's height.
		// Update does not reposition this button when the screen size changes.
		btnXianMian.localPosition = new Vector2( Screen.width, imgBoard1.height * bgScaleX * 0.6f );
		btnXianMian.action = CallBack;
		mainUI2D.AddWidget( btnXianMian, 2 );
	}
		
		// bottom buttons
		bottomPanel = new KWPanel();
		// The panel's origin is the bottom-centre of the screen in GUI coordinates, where y grows
		// downward. The buttons use y -50 so they sit above that edge.
		bottomPanel.localPosition = new Vector2( Screen.width / 2, Screen.height );// use upper anchor
		bottomPanel.localScaleX = bgScaleX;
		bottomPanel.localScaleY = bgScaleX;
		mainUI2D.AddWidget( bottomPanel, 1 );
		bottomBoard = new KWSprite( imgBoard2 );
		bottomBoard.SetAnchorInRatio( new Vector2( 0.5f, 1.0f ) );
		bottomPanel.AddWidget( bottomBoard, 1 );
		
		// bottom buttons
		btnSetting = new KWButton( imgBtnSetting1, imgBtnSetting2, null );// use center anchor
		btnSetting.MakeCenterAsAnchor();
		// The button x offsets -312, -106, 106 and 314 are 960-wide design units measured from the
		// panel centre.
		btnSetting.localPosition = new Vector2( -312, -50 );
		btnSetting.action = CallBack;
		bottomPanel.AddWidget( btnSetting, 2 );
		
		btnMission = new KWButton( imgBtnMission1, imgBtnMission2, null );// use center anchor
		btnMission.MakeCenterAsAnchor();
		btnMission.localPosition = new Vector2( -106, -50 );
		btnMission.action = CallBack;
		bottomPanel.AddWidget( btnMission, 2 );
		
		btnEndless = new KWButton( imgBtnEndless1, imgBtnEndless2, imgBtnEndless3 );// use center anchor
		btnEndless.MakeCenterAsAnchor();
		btnEndless.localPosition = new Vector2( 106, -50 );
		// The endless button stays disabled until the training mission is completed. It is the
		// only button given a third texture.
		btnEndless.enable = Config.GetInstance().trainingMissionCompleted;
		btnEndless.action = CallBack;
		bottomPanel.AddWidget( btnEndless, 2 );
		
		btnMore = new KWButton( imgBtnMore1, imgBtnMore2, null );// use center anchor
		btnMore.MakeCenterAsAnchor();
		btnMore.localPosition = new Vector2( 314, -50 );
		btnMore.action = CallBack;
		bottomPanel.AddWidget( btnMore, 2 );
		
		// Requests an interstitial each time the menu finishes building, with no callback.
		KWChartBoost.ShowInterstitial( null );
	}
	
	void OnGUI()
	{
		// OnGUI can run several times a frame, so it only draws. All per-frame logic lives in
		// Update.
		mainUI2D.Draw();
	}
	
	private void AndroidBackButtonCheck()
	{
		// On Android the back key arrives as Escape. In-app billing is stopped before the
		// application quits.
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				KWAppleIAP.StopInAppBilling();
				Application.Quit();
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if( Screen.width != screenWidth || Screen.height != screenHeight )
		{
			// For example, a 1024x768 screen gives bgScaleX 1.067, bgScaleY 1.2 and fgScale 1.067.
			bgScaleX = Screen.width / 960.0f;
			bgScaleY = Screen.height / 640.0f;
			fgScale = Mathf.Min( bgScaleX, bgScaleY );

			topBoard.localScaleX = bgScaleX;
			topBoard.localScaleY = bgScaleX;

			bottomPanel.localPosition = new Vector2( Screen.width / 2, Screen.height );// use upper anchor
			bottomPanel.localScaleX = bgScaleX;
			bottomPanel.localScaleY = bgScaleX;
			
	        // The size is recorded only after relayout, so the work repeats just once per change.
	        screenWidth = Screen.width;
	        screenHeight = Screen.height;
		}
		
		// Widgets are updated before the back-key, music and coin checks for this frame.
		mainUI2D.Update();
		
		AndroidBackButtonCheck();
		
		// sound control
		if( config.musicOn && !music.isPlaying )
		{
			// The music is matched to the setting on every frame, so a change made in the settings
			// panel takes effect here without any callback.
			music.Play();
		}
		else if( !config.musicOn && music.isPlaying )
		{
			music.Stop();
		}
		
		// apple review
		if( deviceIs_iPad && !config.m_iPadTouchControlGift )
		{
			// The flag is set and saved before the panel is shown, so the 2000 coins are granted
			// once per saved config even though this check runs every frame.
			config.m_iPadTouchControlGift = true;
			config.m_coins += 2000;
			config.SaveConfig();
			ShowGiftPanel();
		}
		
		
		// The pending coin count is polled every frame. The guard in ShowFreeCoinsPanel keeps a
		// panel from being stacked on an open one.
		if( Config.GetInstance().m_coins_tapjoy > 0 )
		{
			ShowFreeCoinsPanel();
		}
	}

	private void ShowGiftPanel()
	{
		// pop up window
		iPadGiftPanel = new KWPopupPanel();
		// The popup is centred and scaled by fgScale. Layer 10 keeps it above the menu widgets,
		// which use layers 1 and 2.
		iPadGiftPanel.localPosition = new Vector2( Screen.width / 2, Screen.height / 2 );
		iPadGiftPanel.localScaleX = fgScale;
		iPadGiftPanel.localScaleY = fgScale;
		mainUI2D.AddWidget( iPadGiftPanel, 10 );

		KWSprite mask = new KWSprite( config.imgBlackCover );
		mask.MakeCenterAsAnchor();
		// The mask is scaled to twice the screen size around the panel centre, so it still covers
		// the screen after the panel's fgScale. For example, a 1920-wide screen over a 128-wide
		// texture gives 30.
		mask.localScaleX = Screen.width * 2.0f / config.imgBlackCover.width;
		mask.localScaleY = Screen.height * 2.0f / config.imgBlackCover.height;
		// The mask is half transparent, so it dims the menu behind the message box.
		mask.alpha = 0.5f;
		iPadGiftPanel.AddWidget( mask, 0 );
		
		KWSprite msgBox = new KWSprite( config.imgMsgBox );
		msgBox.MakeCenterAsAnchor();
		msgBox.localScaleX = 1.6f;
		msgBox.localScaleY = 1.6f;
		iPadGiftPanel.AddWidget( msgBox, 1 );

		KWLabel label = new KWLabel( 720, 250, fontYellow, false );//Font
		label.localScaleX = 0.8f;
		label.localScaleY = 0.8f;
		label.localPosition = new Vector2( -250, -140 );
		label.text = "We are sorry for the inconvenience \ncaused by the bug of touch control \non iPad in previous release. \nIt has been fixed and you are gifted \nwith 2000 coins.";//Text
		iPadGiftPanel.AddWidget( label, 2 );

		KWButton okButton = new KWButton( config.imgMsgBoxOK1, config.imgMsgBoxOK2, null );
		okButton.MakeCenterAsAnchor();
		okButton.localPosition = new Vector2( 0, 110 );
		okButton.action = GiftPanelCallbackOK;
		iPadGiftPanel.AddWidget( okButton, 2 );
	}
	
	private void GiftPanelCallbackOK( KWWidget widget )
	{
		// The widget is removed and the field cleared. The saved flag in config keeps the panel
		// from opening again.
		mainUI2D.RemoveWidget( iPadGiftPanel );
		iPadGiftPanel = null;
	}
	
	private void ShowFreeCoinsPanel()
	{
		// The method returns when no coins are pending or a panel is already open, so the
		// per-frame polling opens at most one panel.
		if( Config.GetInstance().m_coins_tapjoy <= 0 || freeCoinsPanel != null )
		{
			return;
		}

		// The pending amount moves into m_coins and is zeroed before saving, so later frames do
		// not credit it again. For example, 150 pending adds 150 coins, leaves 0 pending and shows
		// "got 150 free coins".
		int getCoins = Config.GetInstance().m_coins_tapjoy;
		Config.GetInstance().m_coins += getCoins;
		Config.GetInstance().m_coins_tapjoy = 0;
		Config.GetInstance().SaveConfig();

		// pop up window
		freeCoinsPanel = new KWPopupPanel();
		freeCoinsPanel.localPosition = new Vector2( Screen.width / 2, Screen.height / 2 );
		freeCoinsPanel.localScaleX = fgScale;
		freeCoinsPanel.localScaleY = fgScale;
		mainUI2D.AddWidget( freeCoinsPanel, 10 );

		KWSprite mask = new KWSprite( config.imgBlackCover );
		mask.MakeCenterAsAnchor();
		mask.localScaleX = Screen.width * 2.0f / config.imgBlackCover.width;
		mask.localScaleY = Screen.height * 2.0f / config.imgBlackCover.height;
		mask.alpha = 0.5f;
		freeCoinsPanel.AddWidget( mask, 0 );
		
		KWSprite msgBox = new KWSprite( config.imgMsgBox );
		msgBox.MakeCenterAsAnchor();
		msgBox.localScaleX = 1.1f;
		msgBox.localScaleY = 1.0f;
		freeCoinsPanel.AddWidget( msgBox, 1 );

		KWLabel label = new KWLabel( 720, 250, fontYellow, false );
		label.localScaleX = 0.8f;
		label.localScaleY = 0.8f;
		label.localPosition = new Vector2( -130, -45 );
		// The label shows the amount captured before the pending count was cleared.
		label.text = "got " + getCoins.ToString() + " free coins";
		freeCoinsPanel.AddWidget( label, 2 );

		KWButton okButton = new KWButton( config.imgMsgBoxOK1, config.imgMsgBoxOK2, null );
		okButton.MakeCenterAsAnchor();
		okButton.localPosition = new Vector2( 0, 60 );
		okButton.action = FreeCoinsPanelCallbackOK;
		freeCoinsPanel.AddWidget( okButton, 2 );
	}
	
	private void FreeCoinsPanelCallbackOK( KWWidget widget )
	{
		mainUI2D.RemoveWidget( freeCoinsPanel );
		// Clearing the field lets the next pending amount open a new panel.
		freeCoinsPanel = null;
	}
	
	private void ShowLoadingPanel()
	{
		// The loading panel is shared and comes from Config. It is placed at three quarters of the
		// screen height.
		KWPopupPanel loadingPanel = Config.GetInstance().GetLoadingPanel();
		loadingPanel.localPosition = new Vector2( Screen.width / 2, 0.75f * Screen.height );
		mainUI2D.AddWidget( loadingPanel, 100 );// use high frame layer, or it is covered by other panels
	}
	
	private void CallBack( KWWidget widget )
	{
		// The click sound plays for every button before the branch is chosen.
		if( Config.GetInstance().soundOn )	buttonSound.Play();
	
		// main menu
		if( btnMission == widget )
		{
			// The mission and endless buttons differ only in endlessMode. Both drop the more-game
			// panel and its textures, show the loading panel and start loading "WarRoom" without
			// waiting for it.
			Config.GetInstance().endlessMode = false;
			UnloadMoreGameImages();
			ShowLoadingPanel();
			Application.LoadLevelAsync("WarRoom");
		}
		else if( btnEndless == widget )
		{
			Config.GetInstance().endlessMode = true;
			UnloadMoreGameImages();
			ShowLoadingPanel();
			Application.LoadLevelAsync("WarRoom");
		}
		else if( btnSetting == widget )
		{
			// The settings panel is added to the same root and plays the same button sound.
			Config.GetInstance().ShowSettingPanel( mainUI2D, buttonSound );
		}
		else if( btnMore == widget )
		{
			KWWebView.OpenURL( moreGamesURL );
		}
		else if( btnXianMian == widget )
		{
			KWWebView.OpenURL( xianMianURL );
		}
	}
	
	private IEnumerator LoadStartPage()
	{
		// Loads the scene at build index 2 and checks isDone once per frame until the load ends.
		AsyncOperation async = Application.LoadLevelAsync(2);
		while (!async.isDone)
		{
			yield return null;
		}
	}
	
	private void OpenLostChickURL( KWWidget widget )
	{
		Application.OpenURL( lostChickURL );
	}
	
	private void OpenRobladeURL( KWWidget widget )
	{
		Application.OpenURL( robladeURL );
	}
	
	private void MoreGameBack( KWWidget widget )
	{
		if( Config.GetInstance().soundOn )	buttonSound.Play();
		// The panel is only hidden, not removed, so the next ShowMoreGamePanel call reuses it.
		moreGamePanel.visible = false;
	}
	
	private void ShowMoreGamePanel()
	{
		// The panel and its textures are built once, on the first call. Later calls only make it
		// visible.
		if( moreGamePanel == null )
		{
			LoadMoreGameImages();
			moreGamePanel = new KWPopupPanel();
			mainUI2D.AddWidget( moreGamePanel, 1 );
			
			KWSprite mgBG = new KWSprite( imgMoreGameBG );
			// The background is stretched separately on each axis to fill the screen exactly.
			mgBG.localScaleX = (float)Screen.width / imgMoreGameBG.width;
			mgBG.localScaleY = (float)Screen.height / imgMoreGameBG.height;
			moreGamePanel.AddWidget( mgBG, 1 );
			
			// images are oversize
			float icSizeRatio = 1.2f;
			
			// lostchick
			KWButton mgIcon = new KWButton( imgLostChick1, imgLostChick2, null );
			mgIcon.MakeCenterAsAnchor();
			mgIcon.localScaleX = fgScale * icSizeRatio;
			mgIcon.localScaleY = fgScale * icSizeRatio;
			// Positions are 960x640 design coordinates scaled per axis, while sizes scale
			// uniformly by fgScale. At 1136x640, x 240 becomes 284 and y 320 stays 320.
			mgIcon.localPosition = new Vector2( 240 * bgScaleX, 320 * bgScaleY );
			mgIcon.action = OpenLostChickURL;
			moreGamePanel.AddWidget( mgIcon, 2 );
			
			KWSprite mgTitle = new KWSprite( imgLostChickTitle );
			mgTitle.MakeCenterAsAnchor();
			mgTitle.localScaleX = fgScale * icSizeRatio;
			mgTitle.localScaleY = fgScale * icSizeRatio;
			mgTitle.localPosition = new Vector2( 240 * bgScaleX, 510 * bgScaleY );
			moreGamePanel.AddWidget( mgTitle, 2 );
			
			// roblade
			mgIcon = new KWButton( imgRoblade1, imgRoblade2, null );
			mgIcon.MakeCenterAsAnchor();
			mgIcon.localScaleX = fgScale * icSizeRatio;
			mgIcon.localScaleY = fgScale * icSizeRatio;
			mgIcon.localPosition = new Vector2( 720 * bgScaleX, 320 * bgScaleY );
			mgIcon.action = OpenRobladeURL;
			moreGamePanel.AddWidget( mgIcon, 2 );
			
			mgTitle = new KWSprite( imgRobladeTitle );
			mgTitle.MakeCenterAsAnchor();
			mgTitle.localScaleX = fgScale * icSizeRatio;
			mgTitle.localScaleY = fgScale * icSizeRatio;
			mgTitle.localPosition = new Vector2( 720 * bgScaleX, 510 * bgScaleY );
			moreGamePanel.AddWidget( mgTitle, 2 );
			
			// back
			mgIcon = new KWButton( imgBack1, imgBack2, null );
			mgIcon.MakeCenterAsAnchor();
			mgIcon.localScaleX = fgScale;
			mgIcon.localScaleY = fgScale;
			// The back button sits near the top-right corner of the design space.
			mgIcon.localPosition = new Vector2( 900 * bgScaleX, 34 * bgScaleY );
			mgIcon.action = MoreGameBack;
			moreGamePanel.AddWidget( mgIcon, 2 );
		}
		
		moreGamePanel.visible = true;
	}
	
	private void LoadImages()
	{
		// This is the same formula Update uses, so the values match the first relayout.
		bgScaleX = Screen.width / 960.0f;
		bgScaleY = Screen.height / 640.0f;
		fgScale = Mathf.Min( bgScaleX, bgScaleY );
		
		// main menu
		imgBoard1 = (Texture2D)Resources.Load( "Image960/MainMenu/board-1", typeof( Texture2D ) );
		imgBoard2 = (Texture2D)Resources.Load( "Image960/MainMenu/board-2", typeof( Texture2D ) );
		imgBtnMission1 = (Texture2D)Resources.Load( "Image960/MainMenu/mission-1", typeof( Texture2D ) );
		imgBtnMission2 = (Texture2D)Resources.Load( "Image960/MainMenu/mission-2", typeof( Texture2D ) );
		imgBtnEndless1 = (Texture2D)Resources.Load( "Image960/MainMenu/endless-1", typeof( Texture2D ) );
		imgBtnEndless2 = (Texture2D)Resources.Load( "Image960/MainMenu/endless-2", typeof( Texture2D ) );
		imgBtnEndless3 = (Texture2D)Resources.Load( "Image960/MainMenu/endless-3", typeof( Texture2D ) );
		imgBtnSetting1 = (Texture2D)Resources.Load( "Image960/MainMenu/setting-1", typeof( Texture2D ) );
		imgBtnSetting2 = (Texture2D)Resources.Load( "Image960/MainMenu/setting-2", typeof( Texture2D ) );
		imgBtnMore1 = (Texture2D)Resources.Load( "Image960/MainMenu/more-1", typeof( Texture2D ) );
		imgBtnMore2 = (Texture2D)Resources.Load( "Image960/MainMenu/more-2", typeof( Texture2D ) );
		imgBtnXianMian = (Texture2D)Resources.Load( "Image960/Other/限免视频70", typeof( Texture2D ) );
	}

	private void LoadMoreGameImages()
	{
		// The flag makes any repeated call do nothing.
		if( moreGameImageLoaded )
		{
			return;
		}
		moreGameImageLoaded = true;

		imgMoreGameBG = (Texture2D)Resources.Load( "Image960/MoreGame/MoreGameBG", typeof( Texture2D ) );
		imgLostChickTitle = (Texture2D)Resources.Load( "Image960/MoreGame/名字-1", typeof( Texture2D ) );
		imgLostChick1 = (Texture2D)Resources.Load( "Image960/MoreGame/图标1-1", typeof( Texture2D ) );
		imgLostChick2 = (Texture2D)Resources.Load( "Image960/MoreGame/图标1-2", typeof( Texture2D ) );
		imgRobladeTitle = (Texture2D)Resources.Load( "Image960/MoreGame/名字-2", typeof( Texture2D ) );
		imgRoblade1 = (Texture2D)Resources.Load( "Image960/MoreGame/图标2-1", typeof( Texture2D ) );
		imgRoblade2 = (Texture2D)Resources.Load( "Image960/MoreGame/图标2-2", typeof( Texture2D ) );
		imgBack1 = (Texture2D)Resources.Load( "Image960/MoreGame/back-1", typeof( Texture2D ) );
		imgBack2 = (Texture2D)Resources.Load( "Image960/MoreGame/back-2", typeof( Texture2D ) );
	}
	
	private void UnloadMoreGameImages()
	{
		if( moreGamePanel != null )
		{
			// The panel is removed first, so its widgets no longer refer to the textures released
			// below.
			mainUI2D.RemoveWidget( moreGamePanel );
			moreGamePanel = null;
		}
	
		if( !moreGameImageLoaded )
		{
			return;
		}
		imgMoreGameBG = null;
		imgLostChick1 = imgLostChick2 = null;
		imgRoblade1 = imgRoblade2 = null;
		imgBack2 = null;
		
		// UnloadUnusedAssets frees only assets that nothing still references, which is why the
		// fields are cleared first.
		Resources.UnloadUnusedAssets();
	}
}
