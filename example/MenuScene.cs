// The Menu scene (scene 0) as the editor would hold it: the game's components, placeholder art and labels, button
// wiring. No logic of its own: what happens, happens in src/.
// Persistent objects (kept by their own Awake with DontDestroyOnLoad; made here since scene 0 loads first):
//   TeamCentralControl (one team, TEST status, mURLTest = ServerURL, mAPIKeyTest "test-api-key", English + French),
//   WebRequester, SyncedWebLanguageRequester, VeldeRiaNotifications (+ PushNotificationsAndroid),
//   SoundManager (its sources, and as children the SoundBank and the AmbiencePlayer), EliasMusicManager (+ LolPool),
//   the Player clones of PlayerManager (prefabs Rookie/Winger/Striker/Legend, ids player-*, Avatar prefabs).
// SoundBank indices (Sound name): 0 Click, 1 ToggleOn, 2 ToggleOff, 3 Unlock, 4 Ambience (loop), 5 Swipe, 6 Boom,
//   7 Token, 8 Fire, 9 Miss, 10 Count, 11 Cartoon, 12 Crowd (loop).
// Shot sets (prefabs, kept across loads): BoostPlayerManager.mPracticeSession (3 shots: Up; Right Up; Left Up Right)
//   and mLeagueSessions[League] (3 shots each), arrows not dispersed, lifetime 2 s, one every 1 s.
// Button wiring: a UIButton calls a method by name; a call with arguments (a screen change, a static method) goes
//   through SceneCall. Helpers here: Go, To, BT, Tag, Small, Page; from GameplayScene.cs: Btn, Sfx, Curve, Popups,
//   GetTokensScreen.
using System;
using System.Linq;
using UnityEngine;
using static Build;

// A button's stored call with its arguments, as the editor keeps a button's target (e.g. a screen change).
public class SceneCall : MonoBehaviour
{
	/// <summary>
	/// The action that Press runs; Go sets it when it builds a button.
	/// </summary>
	public Action mCall;
	/// <summary>
	/// Press is the method name that Go's buttons invoke; it calls mCall with no null check.
	/// </summary>
	public void Press() { mCall(); }
}

public static partial class Scenes
{
	static GameObject sChallenge, sPlayerCard, sDot, sLanguageButton, sAudio, sPractice;
	static GameSessionData[] sLeagues;
	static Player[] sPlayers;

	/// <summary>
	/// Go builds the button with no target, then points it at a SceneCall on the button itself,
	/// which holds the closure. This is how a button makes a call that needs arguments.
	/// </summary>
	static UIButton Go(GameObject parent, string name, Action call, string text)
	{
		var b = Btn(parent, name, null, "Press", text);
		b.scriptWithMethodToInvoke = Add<SceneCall>(b.gameObject, c => c.mCall = call);
		return b;
	}

	/// <summary>
	/// A button that changes the menu screen to the given id.
	/// </summary>
	static UIButton To(GameObject parent, string name, string id, string text) { return Go(parent, name, () => MenuManager.GoToMenuScreen(id), text); }

	/// <summary>
	/// A BTButton child whose target and method are set in its initializer, plus a "Text" label.
	/// </summary>
	static BTButton BT(GameObject parent, string name, MonoBehaviour target, string method, string text)
	{
		var b = Child<BTButton>(parent, name, x => { x.scriptWithMethodToInvoke = target; x.methodToInvoke = method; });
		Label(b.gameObject, "Text", text);
		return b;
	}

	/// <summary>
	/// A label showing text, with a TextGetTag component that is given the tag key.
	/// </summary>
	static SpriteText Tag(GameObject parent, string name, string key, string text)
	{
		var t = Label(parent, name, text);
		Add<TextGetTag>(t.gameObject, g => g.mTag = key);
		return t;
	}

	/// <summary>
	/// A small scroll-text popup request flagged as an error, whose Text is a tag key; the title is
	/// empty.
	/// </summary>
	static TextScrollPopups.ScrollTextPopupRequest Small(string key) { return new TextScrollPopups.ScrollTextPopupRequest { Small = true, UseTag = true, Error = true, Text = key, Title = "" }; }

	/// <summary>
	/// A menu screen whose back action goes to _02MainMenu.
	/// </summary>
	static GameObject Page(GameObject menu, string id)
	{
		var s = Obj(id, menu);
		Add<BackToMenu>(s, b => b.mMenuScreenID = "_02MainMenu");
		return s;
	}

	/// <summary>
	/// The early return checks sChallenge, which is assigned partway down. So after one full run,
	/// every later call skips all the prefab building and reuses the same static prefabs and
	/// arrays.
	/// </summary>
	static void Prefabs()
	{
		if (sChallenge != null) return;
		sAudio = Host.Prefab("MusicSource");
		Add<AudioSource>(sAudio);
		sDot = Host.Prefab("Dot");
		Add<UIButton>(sDot);
		Add<ButtonMakeScrollListScrollToItem>(sDot);
		sLanguageButton = Host.Prefab("LanguageButton");
		// The UIButton is added inside the initializer; the label and the "(chosen)" marker are
		// children of the prefab.
		Add<LanguageSettingButton>(sLanguageButton, b => { Add<UIButton>(sLanguageButton); b.mLabel = Label(sLanguageButton, "Text"); b.mChosen = Label(sLanguageButton, "Chosen", "(chosen)").gameObject; });

		// A challenge page: title, prize, four league buttons, scores, stamps; its buttons call the page.
		sChallenge = Host.Prefab("Challenge");
		var c = Add<ChallengeTemplate>(sChallenge);
		// G creates a named child of the challenge page and adds a "Text" label only when text is
		// given.
		GameObject G(string name, string text = null) { var g = Obj(name, sChallenge); if (text != null) Label(g, "Text", text); return g; }
		SpriteText L(GameObject p, string name) => Label(p, name);
		c.mChallengeTitle = L(sChallenge, "ChallengeTitle"); c.mPrizeIntro = L(sChallenge, "PrizeIntro"); c.mShortPrize = L(sChallenge, "ShortPrize");
		// Builds four league buttons, League1 to League4. Each root carries a UIButton and a
		// ButtonMarkLeague, plus child objects for its button, gray state, marker and qualify
		// stamp.
		c.mLeagueButtons = Enumerable.Range(1, 4).Select(i =>
		{
			var root = G("League" + i);
			Add<UIButton>(root);
			Add<ButtonMarkLeague>(root);
			return new LeagueButton { mRootObject = root, mLeagueTitle = L(root, "LeagueTitle"), mLeagueDate = L(root, "LeagueDate"), mLeagueButton = Obj("Button", root), mGrayButton = Obj("Gray", root), mLeagueConnector = Label(root, "Marked", "(marked)").gameObject, mLeagueQualify = Label(root, "Qualify", "(qualify)").gameObject };
		}).ToArray();
		c.mDVHdivision = L(sChallenge, "Division");
		c.mTopScoreObject = G("TopScore", "Top score:"); c.mTopScore = L(c.mTopScoreObject, "Score"); c.mTopScoreName = L(c.mTopScoreObject, "Name");
		c.mLowQualObject = G("LowestQualifying", "Lowest qualifying:"); c.mLowQual = L(c.mLowQualObject, "Score"); c.mLowQualName = L(c.mLowQualObject, "Name");
		c.mYouWinMessageObject = G("YouWin", "You won!");
		c.mBestScoreObject = G("BestScore", "Your best:"); c.mBestScore = L(c.mBestScoreObject, "Score"); c.mBestScoreName = L(c.mBestScoreObject, "Name");
		c.mBestScoreSlider = Child<UISlider>(c.mBestScoreObject, "Bar"); c.mBestScorePercentage = L(c.mBestScoreObject, "Percentage");
		c.mShareButton = G("ShareButton", "Share");
		c.mOtherMessageObject = G("Message"); c.mOtherMessage = L(c.mOtherMessageObject, "Text");
		c.mRulesButton = Btn(sChallenge, "RulesButton", c, "ViewRules", "Rules");
		c.mPrizeButton = Btn(sChallenge, "PrizeButton", c, "ViewPrize", "Prize");
		c.mSTAMPCurrentlyQualified = G("StampCurrentlyQualified", "[currently qualified]"); c.mSTAMPCurrentTopScore = G("StampTopScore", "[top score]");
		c.mSTAMPQualified = G("StampQualified", "[qualified]"); c.mSTAMPWinner = G("StampWinner", "[winner]"); c.mLockedSymbol = G("Locked", "[locked]");
		// These are text tag keys that ChallengeTemplate uses, not display strings.
		c.ENDS = "SELECT_CHALLENGE_ENDS"; c.ENDS_IN = "SELECT_CHALLENGE_ENDS_IN"; c.ENDED = "SELECT_CHALLENGE_ENDED"; c.CUR_STAN_DIV = "SELECT_CHALLENGE_CUR_STAN_DIV";
		c.CUR_STAN_FIN = "SELECT_CHALLENGE_CUR_STAN_FIN"; c.DIVISION = "SELECT_CHALLENGE_DIVISION"; c.FINAL_RESULT = "SELECT_CHALLENGE_FINAL_RESULT";
		c.USERS_QUALIFY = "SELECT_CHALLENGE_USERS_QUALIFY"; c.USERS_QUALIFIED = "SELECT_CHALLENGE_USERS_QUALIFIED"; c.LEAGUE_STARTS = "SELECT_CHALLENGE_LEAGUE_STARTS";
		c.LEAGUE_STARTS_IN = "SELECT_CHALLENGE_LEAGUE_STARTS_IN"; c.LEAGUE_ENDS = "SELECT_CHALLENGE_LEAGUE_ENDS"; c.LEAGUE_ENDS_IN = "SELECT_CHALLENGE_LEAGUE_ENDS_IN";
		c.NOT_PARTICIPATE = "SELECT_CHALLENGE_NOT_PARTICIPATE"; c.PLAY_TO_COMPETE = "SELECT_CHALLENGE_PLAY_TO_COMPETE";

		// A player card: name, description, bars, unlock progress; an unlocked card's Choose button calls the card.
		sPlayerCard = Host.Prefab("PlayerCard");
		var p = Add<PlayerTemplate>(sPlayerCard);
		p.mPlayerLabel = L(sPlayerCard, "PlayerName"); p.mPlayerDescription = L(sPlayerCard, "PlayerDescription");
		p.mPlayerPortait = Child<MeshRenderer>(sPlayerCard, "Portrait");
		p.mPowerBar = Child<UISlider>(sPlayerCard, "PowerBar"); p.mPrecisionBar = Child<UISlider>(sPlayerCard, "PrecisionBar");
		p.mUnlockProgressObject = Obj("UnlockProgress", sPlayerCard); p.mUnlockSlider = Child<UISlider>(p.mUnlockProgressObject, "Bar");
		p.mUnlockProgressText = L(p.mUnlockProgressObject, "Text");
		p.mUnlockTextsObject = Obj("UnlockTexts", sPlayerCard); Label(p.mUnlockTextsObject, "Text", "points to unlock");
		p.mUnlockRequirementsObject = Obj("UnlockRequirements", sPlayerCard); Label(p.mUnlockRequirementsObject, "Text", "Unlock first:");
		p.mUnlockRequirementsText = L(p.mUnlockRequirementsObject, "Name");
		p.mSTAMPLocked = Label(sPlayerCard, "StampLocked", "[locked]").gameObject;
		// The ready stamp is itself the Choose button, aimed at the card's ChoosePlayer.
		p.mSTAMPReady = Btn(sPlayerCard, "ChoosePlayer", p, "ChoosePlayer", "Choose").gameObject;

		// Players: a prefab each (kept by PlayerManager's clones), with the server's ids; costs come from the prices.
		string[] names = { "Rookie", "Winger", "Striker", "Legend" };
		// Index i picks each stat from the parallel arrays. For example, Striker (i = 2) gets
		// timing 30, angle 20, progress cost 300, coin cost 600 and the GUID "player-striker".
		// Unlocking plays bank sound 3.
		sPlayers = names.Select((n, i) =>
		{
			var avatar = Add<Avatar>(Host.Prefab(n + "Avatar"));
			Label(avatar.gameObject, "Text", n);
			return Add<Player>(Host.Prefab(n), x =>
			{
				x.mPlayerInfo = new[] { new PlayerInfo { mName = n } }; x.mGUID = "player-" + n.ToLower(); x.mPlayerIndex = i; x.mAvatar = avatar;
				x.mTimingBonus = new[] { 0, 10, 30, 50 }[i]; x.mAngleBonus = new[] { 0, 20, 20, 50 }[i]; x.mUnlockSound = Sfx(3);
				x.mProgressCost = new[] { 0, 100, 300, 800 }[i]; x.mCoinCost = new[] { 0, 300, 600, 1200 }[i];
			});
		}).ToArray();

		// Shot sets: practice, then one session per league, each a GameSessionData over its GameDataSets.
		GameSessionData Session(string name, int round, params ArrowDirection[][] shots)
		{
			var s = Add<GameSessionData>(Host.Prefab(name), x => x.mRoundNumber = round);
			s.mShots = shots.Select((d, i) => Child<GameDataSet>(s.gameObject, "Shot" + (i + 1), g => { g.mDirections = d; g.mRandomArrowDispersal = false; g.mArrowLifetime = 2f; g.mArrowDispatchDelay = 1f; })).ToArray();
			return s;
		}
		const ArrowDirection U = ArrowDirection.Up, R = ArrowDirection.Right, D = ArrowDirection.Down, Le = ArrowDirection.Left, UR = ArrowDirection.UpRight, UL = ArrowDirection.UpLeft;
		sPractice = Session("PracticeSession", 0, new[] { U }, new[] { R, U }, new[] { Le, U, R }).gameObject;
		// Each league's third shot takes the first 2 + i % 3 of Le, R, D, U. So i = 0 gives two
		// arrows, i = 1 three, i = 2 four, and i = 3 two again. The round number is i.
		sLeagues = Enumerable.Range(0, 4).Select(i => Session(((League)i) + "Session", i, new[] { U, R }, new[] { UL, UR, U }, new[] { Le, R, D, U }.Take(2 + i % 3).ToArray())).ToArray();
	}

	static void BuildMenu()
	{
		// Prefabs must run first because the templates, players and sessions below read the static
		// fields it fills.
		Prefabs();

		// The team's settings: the test status points at the server stand-in.
		var team = new TeamData
		{
			TeamName = "Northfield", Team = Team.NONE, PackageName = "com.example.shootout", ProductName = "Shoot-out", TeamDomain = "northfield",
			URLLive = "", APIKeyLive = "", URLStaging = "", APIKeyStaging = "", BackendVersion = 2, AndroidLicenseKey = "test-license-key",
			RemoveFromIAPTitle = "(Shoot-out)", ITunesAppID = "", PushwooshAppID = "PW-TEST", PushwooshAppIDTest = "PW-TEST", PushwooshProjectID = "1",
			FacebookDisplayName = "Shoot-out", FacebookAppID = "100", FacebookPageID = "200", FacebookAppNamespace = "shootout",
			ApplifierAndroidGameID = "12345", ApplifierAndroidZoneID = "rewarded", ApplifierIOSGameID = "", ApplifierIOSZoneID = "",
			Languages = new AvailableLanguage { English = true, French = true },
		};
		// This is the only team entry. The TEST status selects mURLTest and mAPIKeyTest, which are
		// set here.
		Add<TeamCentralControl>(Obj("TeamCentralControl"), t => { t.CurrentAppStatus = AppStatus.TEST; t.mURLTest = ServerURL; t.mAPIKeyTest = "test-api-key"; t.mTeamData = new[] { team }; });
		Add<WebRequester>(Obj("WebRequester"));
		Add<SyncedWebLanguageRequester>(Obj("SyncedWebLanguageRequester"));
		var push = Obj("Notifications");
		// Both platform push components sit on the same object and are handed to
		// VeldeRiaNotifications.
		Add<VeldeRiaNotifications>(push, v => { v.mAndroid = Add<PushNotificationsAndroid>(push); v.mIOS = Add<PushNotificationsIOS>(push); });

		// Sound: the manager's sources, the bank of placeholder sounds, ambience and the music pool.
		var sound = Obj("SoundManager");
		// Creates one one-shot source, two looping sources and two repeat-pitch sources, all on
		// the SoundManager object.
		Add<SoundManager>(sound, s => { s.mOneShotSource = Add<AudioSource>(sound); s.mLoopSource1 = Add<AudioSource>(sound, a => a.loop = true); s.mLoopSource2 = Add<AudioSource>(sound, a => a.loop = true); s.mRepeatPitchSources = new[] { Add<AudioSource>(sound), Add<AudioSource>(sound) }; });
		string[] sounds = { "Click", "ToggleOn", "ToggleOff", "Unlock", "Ambience", "Swipe", "Boom", "Token", "Fire", "Miss", "Count", "Cartoon", "Crowd" };
		// A sound's index is its position in sounds. Ambience and Crowd are loops; the rest are
		// one-shots. Each sound has one AudioClip with the sound's name.
		Child<SoundBank>(sound, "SoundBank", b => b.mSounds = sounds.Select(n => new Sound { Name = n, mFamily = n == "Ambience" || n == "Crowd" ? SoundFamily.Loop : SoundFamily.OneShot, mAudioClips = new[] { new AudioClip { name = n } } }).ToArray());
		// Index 4 in sounds is Ambience.
		Child<AmbiencePlayer>(sound, "Ambience", a => a.mSound = Sfx(4));
		var music = Obj("EliasMusicManager");
		// The music pool clones sAudio and starts with two sources.
		Add<EliasMusicManager>(music, m => m.mAudioSourcePool = Child<LolPool>(music, "MusicPool", l => { l.mObjectTemplate = sAudio; l.defaultAmount = 2; }));

		var ui = Obj("UICamera");
		Add<UIManager>(ui);
		Add<Camera>(ui);
		Add<AddCameraToUIManager>(ui);
		// Clone gives the manager its own array, but both arrays refer to the same Player objects.
		Add<PlayerManager>(Obj("PlayerManager"), m => m.mPlayers = (Player[])sPlayers.Clone());
		Add<ICApplifier>(Obj("Applifier"));
		Add<IAPManager>(Obj("IAPManager"));

		// Developer tools: LionDrive's Log Out / Clear Prefs, resolutions, particles (Menu key toggles them), price and
		// challenge list checks.
		var dev = Obj("DevTools");
		Add<LionDrive>(dev);
		// ScriptStateController below targets this resolution tester.
		var res = Add<ScreenResolutionTesting>(dev, r => r.mResolution = new[] { new Vector2(800, 480), new Vector2(1280, 720) });
		Add<ParticleControllerUI>(dev, p => p.mParticles = new[] { Child<ParticleSystem>(dev, "Sparks"), Child<ParticleSystem>(dev, "Confetti") });
		Add<ScriptStateController>(dev, s => s.mTarget = res);
		Add<TestPriceGet>(dev);
		Add<ChallengeDataTest>(dev);

		// The screens under MenuManager, named by screen id (made before the popups: back is checked before they close).
		var menu = Obj("Menu");
		var splash = Obj("_01Splash", menu);
		Label(splash, "SplashText", "Connecting...");
		// Created outside Menu and moved under the popups root further down, so the back handling
		// loop also covers it.
		var wrongVersion = Obj("WrongVersionPopup");
		Add<SplashManager>(splash, s =>
		{
			s.mMainMenuID = "_02MainMenu";
			// Both requests use tag keys (UseTags) and differ only in their title and description
			// keys.
			s.mNoInternetRequest = new ChoicePopups.ChoicePopupRequest { Title = "ERROR_NO_INTERNET_CONNECTION", Text = "POPUP_NO_INTERNET_DESC", A_ButtonText = "BUTTON_PLAY_OFFLINE", B_ButtonText = "BUTTON_RETRY", UseTags = true, Error = true };
			s.mNoServerRequest = new ChoicePopups.ChoicePopupRequest { Title = "POPUP_NO_SERVER_TITLE", Text = "POPUP_NO_SERVER_DESC", A_ButtonText = "BUTTON_PLAY_OFFLINE", B_ButtonText = "BUTTON_RETRY", UseTags = true, Error = true };
			s.mWrongVersionPopup = Add<Popup>(wrongVersion);
		});

		var main = Obj("_02MainMenu", menu);
		Add<AndroidKeyListener>(main);
		Label(main, "Title", "Main menu");
		Add<TeamText>(Label(main, "TeamName").gameObject, t => t.AddTextBefore = "Team: ");
		Label(main, "WalletText", "Tokens:");
		Add<ShowWalletAmount>(Label(main, "Wallet").gameObject);
		Tag(main, "Tip", "HINT_0", "");
		var play = To(main, "PlayButton", "_03SelectChallenge", "Play");
		Add<MeshRenderer>(play.gameObject);
		Add<PlayGlow>(play.gameObject, g => { g.mStartColor = Color.white; g.mEndColor = Color.yellow; g.mTime = 1f; g.mGlowCurve = Curve(0f, 0f, 0.5f, 1f, 1f, 0f); });
		// Made with no target; its target is set to the boost manager once that manager exists.
		var practice = Button(main, "PracticeButton", null, "ForPractice");
		Tag(practice.gameObject, "Text", "SCORE_SUMMARY_PRACTICE", "Practice");
		To(main, "PlayersButton", "_05SelectPlayer", "Players");
		To(main, "HallOfFameButton", "_04HallOfFame", "Hall of fame");
		// A method group serves as the Action, so the button calls GetTokensManager.ShowGetTokens
		// directly.
		Go(main, "TokensButton", GetTokensManager.ShowGetTokens, "Get tokens");
		To(main, "SettingsButton", "_13Settings", "Settings");
		To(main, "AboutButton", "_14About", "About");
		ActionButton<OpenWebPage>(main, "SupportButton", o => Label(o.gameObject, "Text", "Support"));
		Go(main, "FacebookPageButton", () => Application.OpenURL(TeamCentralControl.FacebookURL), "Facebook");
		// The muted look is a separate label on the main screen. Toggling on and off plays bank
		// sounds 1 and 2.
		var toggle = ActionButton<ButtonToggleSound>(main, "SoundButton", t => { t.mMutedLook = Label(main, "SoundOff", "Sound off").gameObject; t.mON = Sfx(1); t.mOFF = Sfx(2); });
		Label(toggle.gameObject, "Text", "Sound");
		Add<SignUpButtonManager>(main, m =>
		{
			m.SignUpButton = To(main, "MenuSignUp", "_10SignUp", "Sign up").gameObject;
			m.ProfileButton = To(main, "MenuProfile", "_11Account", "Profile").gameObject;
			m.GoOnlineButton = To(main, "MenuGoOnline", "_01Splash", "Go online").gameObject;
		});

		// Challenge list and hall of fame: pages in a scroll list (the one at SelectedSpot is selected), dots, arrows.
		SelectChallengeManager Challenges(string id, bool hof)
		{
			var s = Page(menu, id);
			Label(s, "Title", hof ? "Hall of fame" : "Challenges");
			var m = Add<SelectChallengeManager>(s, x =>
			{
				x.beHallOfFame = hof; x.mChallengeTemplate = sChallenge.GetComponent<ChallengeTemplate>(); x.mDotTemplate = sDot;
				x.mChallengeList = Child<UIScrollList>(s, "ChallengeList", l => l.itemSpacing = 20f);
				x.mChallengeNearestThisIsSelected = Obj("SelectedSpot", s).transform; x.mDotCenter = Obj("Dots", s).transform;
				x.mDotPosDiff = new Vector3(1f, 0f, 0f); x.mSelectedDotScale = 1.5f; x.mSelectedDotScaleSpeed = 3f;
				x.mNoChallengeMessage = Label(s, "NoChallenges", "No challenges right now.").gameObject;
				x.NoHofChallangesText = Label(s, "NoEndedChallenges", hof ? "No ended challenges yet." : "").transform;
				x.mUnlockChallengeSFX = Sfx(3);
			});
			// The closures capture m, which Add has already returned, so the arrows call
			// ScrollLeftRight with −1 or +1.
			m.mLeftArrow = Go(s, hof ? "HofLeft" : "ChallengeLeft", () => m.ScrollLeftRight(-1), "<").gameObject;
			m.mRightArrow = Go(s, hof ? "HofRight" : "ChallengeRight", () => m.ScrollLeftRight(1), ">").gameObject;
			Add<ChallengeUpdater>(s, u => { u.mManager = m; u.mHallOfFame = hof; u.mSignUpID = "_10SignUp"; u.mTimeOutMenu = "_02MainMenu"; u.mNoInternetConnection = Small("POPUP_NO_INTERNET_DESC"); });
			return m;
		}
		var select = Challenges("_03SelectChallenge", false);
		var sc = select.gameObject;
		// Like the practice button, Go starts with no target; it is aimed at the boost manager
		// below.
		select.mGoButton = Btn(sc, "GoButton", null, "ForChallenge", "Go").gameObject;
		select.mBuyButton = ActionButton<ButtonBuyChallenge>(sc, "BuyChallengeButton", b => b.mManager = select).gameObject;
		Label(select.mBuyButton, "Text", "Unlock for");
		select.mBuyCost = Label(sc, "BuyChallengeCost");
		select.mNoBuyButton = Label(sc, "CannotBuy", "Locked").gameObject;
		select.mNoBuyCost = Label(sc, "CannotBuyCost");
		select.mAddTokensButton = Go(sc, "AddTokensButton", GetTokensManager.ShowGetTokens, "+").gameObject;
		Challenges("_04HallOfFame", true);

		// Select player: cards in a scroll list, dots, arrows, buy and forward buttons.
		var sp = Page(menu, "_05SelectPlayer");
		var players = Add<SelectPlayerManager>(sp, x =>
		{
			x.mPlayerTemplate = sPlayerCard.GetComponent<PlayerTemplate>(); x.mDotTemplate = sDot;
			x.mPlayerList = Child<UIScrollList>(sp, "PlayerList", l => l.itemSpacing = 20f);
			x.mPlayerNearestThisIsSelected = Obj("SelectedSpot", sp).transform; x.mDotCenter = Obj("Dots", sp).transform;
			x.mDotPosDiff = new Vector3(1f, 0f, 0f); x.mSelectedDotScale = 1.5f; x.mSelectedDotScaleSpeed = 3f;
			x.mForwardObject = To(sp, "PlayerForward", "_02MainMenu", "OK").gameObject;
			x.mBuyObject = Label(sp, "BuyPlayer", "Buy for").gameObject; x.mBuyCost = Label(x.mBuyObject, "Cost");
			x.mNoBuyObject = Label(sp, "PlayerLocked", "Locked, buy for").gameObject; x.mNoBuyCost = Label(x.mNoBuyObject, "Cost");
			x.mLeftArrow = Obj("PlayerLeft", sp); x.mRightArrow = Obj("PlayerRight", sp);
		});
		// Both buy buttons, for the buyable and the locked state, drive the same
		// SelectPlayerManager.
		ActionButton<ButtonBuyPlayer>(players.mBuyObject, "BuyPlayerButton", b => b.mManager = players);
		ActionButton<ButtonBuyPlayer>(players.mNoBuyObject, "BuyLockedPlayerButton", b => b.mManager = players);
		// Pairs each arrow object with its scroll direction, −1 for left and +1 for right.
		foreach (var (arrow, dir) in new[] { (players.mLeftArrow, -1), (players.mRightArrow, 1) })
		{
			Add<UIButton>(arrow);
			Add<ButtonScrollPlayers>(arrow, b => { b.mManager = players; b.mDir = dir; });
			Label(arrow, "Text", dir < 0 ? "<" : ">");
		}

		// Boosts before a game: four boost buttons, Play; practice and challenge shot sets.
		var boost = Page(menu, "_06Boost");
		string[] boosts = { "energydrink", "energybar", "shoes", "laces" };
		var bpm = Add<BoostPlayerManager>(boost, b =>
		{
			// Boost ids are the names with a "boost-" prefix, for example "boost-energydrink", in
			// the same order as the buttons.
			b.mBoostIDs = boosts.Select(n => "boost-" + n).ToArray();
			b.mBoostButtons = boosts.Select(n =>
			{
				var go = Obj("Boost_" + n, boost);
				Label(go, "Text", n);
				return new BoostPlayerButton { mButton = Add<UIButton>(go), mNotSelected = Obj("Off", go), mSelected = Label(go, "On", "(chosen)").gameObject, mGrey = Obj("Grey", go), mToggleOn = Sfx(1), mToggleOff = Sfx(2) };
			}).ToArray();
			b.mSelectChallenge = select; b.mPracticeSession = sPractice.GetComponent<GameSessionData>(); b.mLeagueSessions = sLeagues;
		});
		Btn(boost, "BoostPlay", bpm, "Play", "Play");
		// Both entry points into a game, Practice and Go, call their methods on the boost manager.
		practice.scriptWithMethodToInvoke = bpm;
		select.mGoButton.GetComponent<UIButton>().scriptWithMethodToInvoke = bpm;

		// After the screen is built, it is found again by the name "_07GetTokens", so that name
		// must match the one GetTokensScreen uses.
		GetTokensScreen(menu, "_02MainMenu");
		var tokens = menu.transform.Find("_07GetTokens").GetComponent<GetTokensManager>();
		Btn(tokens.gameObject, "VideoButton", tokens, "PressVideo", "Watch a video");

		// Sign up: fields, terms tick, e-mail and Facebook sign-up.
		var su = Page(menu, "_10SignUp");
		var signUp = Add<GUISignUpManager>(su, g =>
		{
			g.mDisplayNameText = Label(su, "SignUpName"); g.mEmailText = Label(su, "SignUpEmail"); g.mRetypeEmailText = Label(su, "SignUpEmail2"); g.mPasswordText = Label(su, "SignUpPassword");
			g.mTermsCheck = Label(su, "TermsTick", "(terms accepted)").gameObject;
		});
		Btn(su, "TermsButton", signUp, "PressTerms", "I accept the terms");
		signUp.mFacebookButton = BT(su, "SignUpFacebook", signUp, "PressFacebookSignUp", "Sign up with Facebook");
		// The Facebook button is both mFacebookButton and the second entry in mSignUpButtons.
		signUp.mSignUpButtons = new[] { BT(su, "SignUpButton", signUp, "PressSignUp", "Sign up"), signUp.mFacebookButton };
		To(su, "HaveAccount", "_12SignIn", "I have an account");

		// Account settings: the form loads the account's name and e-mail; Facebook accounts update from Facebook.
		var ac = Page(menu, "_11Account");
		Add<ChangeAccountSettingsManager>(ac, m =>
		{
			m.mNameTooShort = Small("POPUP_NAME_TOO_SHORT_DESC"); m.mWrongEmailFormat = Small("POPUP_WRONG_E-MAIL_FORMAT_DESC"); m.mNewPasswordTooShort = Small("POPUP_PASSWORD_TOO_SHORT_DESC");
			m.mSameEmailAsOtherPlayer = Small("POPUP_DUPLICATE_E-MAIL_DESC"); m.mIncorrectPassword = Small("POPUP_INCORRECT_PASSWORD_DESC"); m.mSuccess = Small("POPUP_ACCOUNT_CHANGED_SUCCESS_DESC");
			var form = m.mChangeAccountSettingsMenu = Obj("AccountForm", ac);
			// The same field object fills two members each: name for mDNameField and
			// mDisplayNameText, e-mail for mEmailField and mEmailText.
			m.mDNameField = m.mDisplayNameText = Child<UITextField>(form, "AccountName"); m.mEmailField = m.mEmailText = Child<UITextField>(form, "AccountEmail");
			m.mNewPasswordText = Child<UITextField>(form, "AccountNewPassword"); m.mPasswordText = Child<UITextField>(form, "AccountPassword");
			m.mAcceptButton = BT(form, "AccountAccept", m, "ChangeSettings", "Save");
			m.mGoSignIn = Obj("AccountSignedOut", ac); Label(m.mGoSignIn, "Text", "Sign in to change your account."); To(m.mGoSignIn, "AccountGoSignIn", "_12SignIn", "Sign in");
			m.mSpinningFootBall = Label(ac, "AccountLoading", "Loading...").gameObject;
			m.mSignedInWithFacebook = Obj("AccountFacebook", ac); Go(m.mSignedInWithFacebook, "FacebookUpdate", AccountHandler.UpdateFacebookInfo, "Update from Facebook");
		});
		To(ac, "AccountBack", "_02MainMenu", "Back");

		var si = Page(menu, "_12SignIn");
		var signIn = Add<GUISignInManager>(si, g => { g.mEmailText = Label(si, "SignInEmail"); g.mPasswordText = Label(si, "SignInPassword"); });
		Btn(si, "SignInButton", signIn, "PressSignIn", "Sign in");
		signIn.mFacebookButton = BT(si, "SignInFacebook", signIn, "PressFacebookSignIn", "Sign in with Facebook");
		To(si, "NoAccount", "_10SignUp", "Create an account");

		// Settings: quality list (Low, Medium, High) with arrows, tutorial on/off, language choice.
		var st = Page(menu, "_13Settings");
		var quality = Child<UIScrollList>(st, "QualityList", l => l.itemSpacing = 10f);
		// Quality items are added in the enum's declaration order, so a list position matches the
		// level's order in the enum.
		foreach (var q in Enum.GetNames(typeof(GameplayQualityLevel))) quality.AddItem(Label(quality.gameObject, q, q).gameObject);
		var settings = Add<SettingsManager>(st, s => { s.mQualityList = quality; s.mTutorialOn = Label(st, "TutorialOn", "Tutorial: on").gameObject; });
		// Down scrolls the quality list by −1 and up by +1.
		foreach (var (name, dir) in new[] { ("QualityDown", -1), ("QualityUp", 1) })
			Label(ActionButton<ButtonScrollListItem>(st, name, b => { b.mUIScrollList = quality; b.mDir = dir; }).gameObject, "Text", dir < 0 ? "<" : ">");
		Btn(st, "TutorialButton", settings, "ToggleTutorial", "Tutorial on/off");
		Go(st, "LanguageButton", LanguageChoicePopup.ShowLanguageSelect, "Language");

		// About: credit blocks scrolling up in a loop; a press returns to the main menu.
		var ab = Page(menu, "_14About");
		// The scroll top is placed at y = 10.
		Add<AboutManager>(ab, a => { a.mScrollTop = Obj("ScrollTop", ab).transform; a.mScrollTop.position = new Vector3(0f, 10f, 0f); });
		// Credit blocks sit at y = 0, −5 and −10. Each has a bottom point 5 units below it.
		foreach (var (i, text) in new[] { (0, "A football shoot-out game"), (1, "Made with the club's supporters"), (2, "Thanks for playing!") })
		{
			var block = Obj("Credits" + i, ab);
			block.transform.position = new Vector3(0f, -5f * i, 0f);
			Label(block, "Text", text);
			Add<ScrollObject>(block, o => { o.mTrans = block.transform; o.mBotPosition = Obj("Bottom", block).transform; o.mBotPosition.localPosition = new Vector3(0f, -5f, 0f); });
		}
		Add<MenuManager>(menu);

		// Popups: the shared set, the wrong-version popup and the language choice; back closes them and blocks back.
		var popups = Popups();
		// Gets the prize image container made by TextScrollPopups in Popups(); UIListItemContainer
		// is added only when it is not already there.
		var image = popups.GetComponent<TextScrollPopups>().mScrollImageContainer;
		if (image.GetComponent<UIListItemContainer>() == null) Add<UIListItemContainer>(image);
		Label(image, "Text", "[prize image]");
		// Moving the wrong-version popup under the popups root before the loop below gives it back
		// handling too.
		wrongVersion.transform.parent = popups.transform;
		Tag(wrongVersion, "Text", "IncorrectVersionId", "Please update the game.");
		Go(wrongVersion, "UpdateButton", () => Application.OpenURL(TeamCentralControl.UpdateURL), "Update");
		var lang = Obj("LanguagePopup", popups);
		Add<LanguageSettingsManager>(lang);
		Label(lang, "Title", "Language");
		Add<LanguageChoicePopup>(lang, l => { l.mLanguageButtonPrefab = sLanguageButton.GetComponent<LanguageSettingButton>(); l.mPopUpTrans = lang.transform; l.mMaxHorizontal = 4f; l.mVerticalSpacing = 1f; });
		// true includes inactive popups. Every popup except Notification and SpinnerPopup gets
		// BlockBackToMenu, plus a BackDismissPopup that closes that same popup.
		foreach (var p in popups.GetComponentsInChildren<Popup>(true))
			if (p.name != "Notification" && p.name != "SpinnerPopup") { Add<BlockBackToMenu>(p.gameObject); Add<BackDismissPopup>(p.gameObject, b => b.mPopup = p); }
		// The close button calls Deactivate on the language popup.
		Btn(lang, "LanguageClose", lang.GetComponent<LanguageChoicePopup>(), "Deactivate", "Close");
	}
}
