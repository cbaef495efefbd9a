// The LoadingScene and Gameplay scenes as the editor would hold them: the game's components, placeholder art and
// labels, clips with their events, button wiring. No logic of their own: what happens, happens in src/.
// Typed play: a shot starts (tutorial skipped, or Next shot) with its kick-off cartoon (1 s) and the initiation
// (0.55 s); then the arrows come. An arrow takes a swipe from 1.425 s of its life on, perfect at 1.5 s; so with the
// menu's shot sets (one arrow a second) the swipes are `wait 3`, `swipe`, then `wait 0.8`, `swipe` for each next one.
using System;
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Shared prefabs that survive across scene builds; each is created at most once, behind a null
	/// check, so every later build reuses the same object instead of making a second prefab.
	/// </summary>
	static GameObject sArrow, sScrollText;

	/// <summary>
	/// Builds the loading screen. The loading bar lives inside a popup under the popups root, and
	/// LoadingController receives both the bar and the popup that holds it.
	/// </summary>
	static void BuildLoading()
	{
		// Popups() runs first so that LoadingPopup becomes one more child of the same "Popups"
		// root that holds the shared popups.
		var popups = Popups();
		var screen = Obj("LoadingScreen");
		Label(screen, "LoadingText", "Loading...");
		var barPopup = Child<Popup>(popups, "LoadingPopup");
		var bar = Child<UIProgressBar>(barPopup.gameObject, "LoadingBar");
		Add<LoadingController>(screen, l => { l.mBar = bar; l.mBarPopup = barPopup; });
	}

	static void BuildGameplay()
	{
		// The arrow prefab is built only on the first call. Later calls reuse sArrow, so the
		// prefab never gets a second Arrow component or label.
		if (sArrow == null)
		{
			sArrow = Host.Prefab("Arrow");
			Add<Arrow>(sArrow);
			Label(sArrow, "ArrowLabel", "arrow");
		}
		var cam = Obj("MainCamera");
		Add<Camera>(cam);
		Add<CameraController>(cam);
		// The GUI camera is kept in a variable because GameLogic receives it below as mGUICam.
		var guiCam = Add<Camera>(Obj("GUICamera"));
		var world = Obj("World");
		Add<GameplayQuality>(world);
		// The cloud clip lasts 10 s. GameplayBackground gets both the Animation and the clip's
		// name as a string, so that string must stay equal to the name passed to Clip here.
		var clouds = Anim(Obj("Clouds", world), Clip("anim_clouds", 10f));
		Add<GameplayBackground>(world, b => { b.mCloudAnimation = clouds; b.mCloudAnimationName = "anim_clouds"; });
		Add<ScoreCalculator>(world);
		Add<LikeServerScoreCalculator>(world);
		var combo = Label(world, "ComboText");
		Add<ComboCalculator>(world, c => c.mText = combo);
		Add<AvatarHandler>(Obj("Avatar", world));

		var arrows = Obj("ArrowHandler");
		// The template is the Arrow component on the shared prefab, so sArrow must already exist
		// here; the guard at the top of this method makes sure it does.
		Add<ArrowHandler>(arrows, a => a.mArrowTemplate = sArrow.GetComponent<Arrow>());
		var timing = Obj("TimingButton");
		Add<BTButton>(timing);
		// The keys (0,0), (0.15,1), (0.3,0) form a pulse that rises to 1 at 0.15 s and falls back
		// to 0 at 0.3 s.
		Add<TimingFeedback>(timing, t => { t.mScaleSpeed = Curve(0f, 0f, 0.15f, 1f, 0.3f, 0f); t.mBlinkColor = Color.yellow; });
		var swipe = Obj("SwipeTrail");
		var trail = Add<TrailRenderer>(swipe);
		// The trail is created before the handler so the initializer can capture it. A speed boom
		// shakes with force 0.3 for 0.2 s.
		Add<SwipeFeedbackHandler>(swipe, s =>
		{
			s.mTrail = trail; s.mParticles = Child<ParticleSystem>(swipe, "SwipeParticles"); s.mSpeedBoomParticles = Child<ParticleSystem>(swipe, "SpeedBoomParticles");
			s.mSwipeStart = Sfx(SwipeSound); s.mSpeedBoom = Sfx(BoomSound); s.mBoomShakeForce = 0.3f; s.mBoomShakeTime = 0.2f;
		});

		// Ratings, one child per ResultRating; supporter tokens fly from the judged arrow to their target.
		var feedback = Obj("Feedback");
		// Enum.GetNames returns the names in declaration order, so the nth child of Ratings
		// carries the nth ResultRating's name, for example "<Name>!". Every rating label starts
		// inactive.
		var ratings = Add<IndicateIndex>(Obj("Ratings", feedback));
		foreach (var r in Enum.GetNames(typeof(ResultRating))) Label(ratings.gameObject, r, r + "!").gameObject.SetActive(false);
		var target = Obj("TokenTarget", feedback);
		// The fixed world point (4, 3, 0) is where the tokens fly to.
		target.transform.position = new Vector3(4f, 3f, 0f);
		Add<FeedbackHandler>(feedback, f =>
		{
			f.mRatings = ratings; f.mTokenTarget = target.transform;
			// Makes three tokens, Token1 to Token3, each with a renderer, a particle system and a
			// SupporterTokenFeedback; dispatching and collecting both play bank sound 7.
			f.mTokens = Enumerable.Range(1, 3).Select(i =>
			{
				var t = Obj("Token" + i, feedback);
				Add<MeshRenderer>(t);
				Add<ParticleSystem>(t);
				return Add<SupporterTokenFeedback>(t, s => { s.mDispatchSFX = Sfx(TokenSound); s.mCollectSFX = Sfx(TokenSound); });
			}).ToArray();
		});

		var power = Obj("PowerBar");
		Add<PowerBar>(power, p =>
		{
			p.mBar = Child<UIProgressBar>(power, "Bar", b => b.width = 4f); p.mTargetIndicator = Obj("PowerTarget", power);
			// The scale curve's last key, at 0.5 s, matches mScaleTime = 0.5, so one pass of the
			// curve fills the whole scale time.
			p.mScaleSpeed = Curve(0f, 0f, 0.25f, 1f, 0.5f, 0f); p.mScaleTime = 0.5f; p.mFireModeSFX = Sfx(FireSound);
			p.mParticleEffect = Child<ParticleSystem>(power, "FireParticles"); p.mBallShine = Child<MeshRenderer>(power, "BallShine"); p.mBall = Obj("PowerBall", power).transform;
		});

		// The ball's launch clips call the final shot effect (its level from the gathered supporter points) and a shake.
		var football = Obj("Football");
		// There is no default clip; both launch clips are added by name. The win clip calls
		// PlayFinalShotFX at 0.3 s and Screenshake at 0.5 s; the fail clip has no events.
		var launch = Anim(football, null, Clip("anim_football_win", 0.99f, (0.3f, "PlayFinalShotFX"), (0.5f, "Screenshake")), Clip("anim_football_fail", 0.99f));
		Add<FootballHandler>(football, f =>
		{
			f.mFootball = Obj("Ball", football).transform; f.mStart = Obj("BallStart", football).transform; f.mEnd = Obj("BallEnd", football).transform;
			// The ball's end point sits 5 units up the y axis.
			f.mEnd.position = new Vector3(0f, 5f, 0f);
			// X and Y share one linear 0→1 curve; the ball's scale shrinks from 1 to 0.5 over the
			// flight.
			f.mXCurve = f.mYCurve = Curve(0f, 0f, 1f, 1f); f.mScaleCurve = Curve(0f, 1f, 1f, 0.5f);
			// Goal and fail launches share one Animation that holds both named clips.
			f.mGoalLaunchAnimation = f.mFailLaunchAnimation = launch; f.mFailShotSFX = Sfx(MissSound);
			// The requirements 0, 1, 2, 3, 5 map in order to levels 1 to 5. For example, index 4
			// makes FinalShotFX5 with mPointsRequirement 5 and the label "Final shot level 5".
			f.mFinalShotFXs = new[] { 0, 1, 2, 3, 5 }.Select((p, i) => Child<FinalShotFX>(football, "FinalShotFX" + (i + 1), x => { x.mPointsRequirement = p; Label(x.gameObject, "FinalShotText", "Final shot level " + (i + 1)); })).ToArray();
		});

		// Cartoons: kick-off, goal and miss; their clips' events play sounds, shake the camera and set the particles.
		var cartoons = Obj("Cartoons");
		// GameLogic refers to the goal and fail cartoons by the strings "GoalCartoon" and
		// "FailCartoon", so those must equal the names given here. The kick-off cartoon runs 0.99
		// s; the other two run 1.49 s.
		var player = Add<CartoonPlayer>(cartoons, p => p.mCartoons = new[]
		{
			Cartoon(cartoons, cam, "StartCartoon", 0.99f, (0.1f, "PlaySFX")),
			Cartoon(cartoons, cam, "GoalCartoon", 1.49f, (0.1f, "PlaySFX"), (0.2f, "UpdateParticle"), (0.3f, "PlayShotDependentSFX"), (0.4f, "PlayTeamDependentSFX"), (0.5f, "Shake")),
			Cartoon(cartoons, cam, "FailCartoon", 1.49f, (0.1f, "PlaySFX")),
		});

		var hud = Obj("HUD");
		// Makes three shot balls, matching the three shots in each shot set; the retry and summary
		// screens build their own rows of three.
		var balls = Balls(hud, 3);
		// Aborting loads the "Menu" level and opens _02MainMenu there.
		AbortButton(hud, "AbortButton", "_02MainMenu", "Leave the game?", "Quit");

		// The tutorial shows at the start while it is on; its clip ends with Done, its skip button calls the proxy.
		var tutorial = Obj("Tutorial", null, false);
		// The Done event sits exactly at the clip's end, 4.99 s, so it fires when the tutorial
		// finishes playing.
		var tutorialAnim = Anim(tutorial, Clip("anim_tutorial", 4.99f, (4.99f, "Done")));
		var tut = Add<GameplayTutorial>(tutorial, t => t.mAnimation = tutorialAnim);
		Label(tutorial, "TutorialText", "Swipe each arrow the way it points, just as it lights up.");
		// The skip button is made with no target and then retargeted to the proxy inside the
		// initializer, so its "Click" reaches SkipTutorialProxy. That retargeting can only happen
		// once the proxy exists.
		Label(Add<SkipTutorialProxy>(Button(tutorial, "SkipTutorialButton", null, "Click").gameObject, s => { s.mGameplayTutorial = tut; s.GetComponent<UIButton>().scriptWithMethodToInvoke = s; }).gameObject, "Text", "Skip");

		// GameLogic: its initiation clip ends by starting the shot's arrows.
		var logic = Obj("GameLogic");
		// StartSetNow is placed at the very end of the 0.55 s clip, which is what lets the arrows
		// follow the initiation.
		var initiation = Anim(logic, Clip("anim_initiation", 0.55f, (0.55f, "StartSetNow")));
		var music = Add<StartMusic>(logic, m => m.mMusicID = "Music/Gameplay");
		// The cartoon names must match the names given to Cartoon above. mIndicators is the HUD's
		// ball row.
		var game = Add<GameLogic>(logic, g =>
		{
			g.mGoalCartoon = "GoalCartoon"; g.mFailCartoon = "FailCartoon"; g.mCartoonPlayer = player; g.mInitiation = initiation;
			g.mTutorial = tut; g.mIndicators = balls; g.mMusicManager = music; g.mGUICam = guiCam;
		});

		// Returns a new "Popups" root for this scene, separate from the one that BuildLoading
		// makes.
		var popups = Popups();
		var menu = Obj("Menu");
		// The get-tokens screen made here goes back to _08Retry, not to the main menu.
		GetTokensScreen(menu, "_08Retry");

		var retry = Obj("_08Retry", menu);
		Label(retry, "RetryText", "Missed! Retry the shot for");
		var price = Label(retry, "RetryPrice");
		// Retry gets its own ball row and price label; its two buttons call "Retry" and "GiveUp"
		// on rc by name.
		var rc = Add<RetryController>(retry, r => { r.mIndicators = Balls(retry, 3); r.mPriceText = price; });
		Btn(retry, "RetryButton", rc, "Retry", "Retry");
		Btn(retry, "GiveUpButton", rc, "GiveUp", "Give up");

		// The score summary counts up through its clips' curves; the buttons show as ScoreSummaryManager decides.
		var sum = Obj("_09ScoreSummary", menu);
		SpriteText L(string name) => Label(sum, name);
		// Row makes a caption label named after the caption without spaces and returns a second
		// label with "Score" appended. For example, "Goal bonus" gives GoalBonus and
		// GoalBonusScore.
		SpriteText Row(GameObject parent, string caption) { Label(parent, caption.Replace(" ", ""), caption); return Label(parent, caption.Replace(" ", "") + "Score"); }
		// Group creates a named child of the summary; it adds a "Text" label only when text is not
		// null.
		GameObject Group(string name, string text) { var g = Obj(name, sum); if (text != null) Label(g, "Text", text); return g; }
		var title = L("SummaryTitle");
		var sub = L("SummarySubTitle");
		var league = Add<IndicateIndex>(Obj("League", sum));
		// Adds the leagues in order Qualifying through Final, with spaces removed from the child
		// names, so a child's index is its league's position.
		foreach (var n in new[] { "Qualifying", "Quarter final", "Semi final", "Final" }) Label(league.gameObject, n.Replace(" ", ""), n);
		var shots = Balls(sum, 3);
		var prev = Group("PreviousShots", null);
		var form = Group("FormBonus", null);
		var points = Group("SupporterPoints", null);
		// Window boundaries for the staggered count-up: power 0–0.5 s, precision 0.5–1 s, goal
		// 1–1.5 s, total 1.5–1.99 s.
		float[] part = { 0f, 0.5f, 1f, 1.5f, 1.99f };
		// For k = 0, FailAnim (0.49 s) ramps all four properties from 0 to 1 together. Otherwise,
		// ScoreAnim (1.99 s) ramps each one inside its own window; for i = 2, goalScoreAnim goes
		// from 0 at 1 s to 1 at 1.5 s. The empty path targets the ScoreSummaryManager on this same
		// object.
		Func<int, AnimationClip> count = k => { var c = Clip(k == 0 ? "FailAnim" : "ScoreAnim", k == 0 ? 0.49f : 1.99f); for (int i = 0; i < 4; i++) c.SetCurve("", typeof(ScoreSummaryManager), new[] { "powerScoreAnim", "precisionScoreAnim", "goalScoreAnim", "totalScoreAnim" }[i], k == 0 ? Curve(0f, 0f, 0.49f, 1f) : Curve(part[i], 0f, part[i + 1], 1f)); return c; };
		// There is no default clip; ScoreAnim and FailAnim are reachable only by name.
		var anim = Anim(sum, null, count(1), count(0));
		var ssm = Add<ScoreSummaryManager>(sum, s =>
		{
			// These are text tag keys for the summary title, not display text.
			s.GOOD_GAME = "SCORE_SUMMARY_GOOD_GAME"; s.GOAL = "SCORE_SUMMARY_GOAL"; s.NICE_TRY = "SCORE_SUMMARY_NICE_TRY"; s.PRACTICE = "SCORE_SUMMARY_PRACTICE";
			s.mTitle = title; s.mSubTitle = sub; s.mLeagueIndicator = league; s.mShotIndicators = shots;
			s.mPreviousShotsObject = prev; s.mPreviousShotsScore = Row(prev, "Previous shots");
			s.mPowerScore = Row(sum, "Power"); s.mPrecisionScore = Row(sum, "Precision"); s.mGoalScore = Row(sum, "Goal bonus");
			s.mFormBonusObject = form; s.mFormBonusScore = Row(form, "Form bonus"); s.mTotalScore = Row(sum, "Total");
			s.mSupportPointsGainedObject = points; s.mSupportPointsText = Row(points, "Supporter points");
			s.mDoCombos = Group("DoCombos", "Swipe combos to earn supporter points!"); s.mPlayChallengeObject = Group("PlayChallenge", "Play a challenge to win prizes!");
			s.mShareToFacebook = Group("Share", "Share"); s.mScoreAnim = anim; s.mScoreCount = Sfx(CountSound);
		});
		Add<HintController>(sum, h => { h.mChallengeHint = L("ChallengeHint"); h.mPracticeHint = L("PracticeHint"); });
		// These buttons are assigned after Add because they target ssm itself; ssm has to exist
		// before a button can point at it.
		ssm.mFinishCountingButton = Btn(sum, "FinishCountingButton", ssm, "FinishCounting", "Skip").gameObject;
		// Next shot calls BeginNextSet on GameLogic, reaching from the menu screen over to the
		// logic object.
		ssm.mForwardToNextShot = Btn(sum, "NextShotButton", game, "BeginNextSet", "Next shot").gameObject;
		// All four quit and forward buttons load the Menu level; they differ only in the screen
		// they open and in their popup wording.
		ssm.mCancelToMainMenu = AbortButton(sum, "QuitToMenuButton", "_02MainMenu", "Leave the game?", "Quit");
		ssm.mCancelToSelectChallenge = AbortButton(sum, "QuitToChallengesButton", "_03SelectChallenge", "Leave the game?", "Quit");
		ssm.mForwardToMainMenu = AbortButton(sum, "MainMenuButton", "_02MainMenu", "Back to the main menu?", "Main menu");
		ssm.mForwardToSelectChallenge = AbortButton(sum, "ChallengesButton", "_03SelectChallenge", "Back to the challenges?", "Challenges");
		// MenuManager is added only after every screen exists under Menu.
		Add<MenuManager>(menu);
	}

	// Sound bank indices the scene's effects play (the menu scene's SoundBank holds them).
	const int SwipeSound = 5, BoomSound = 6, TokenSound = 7, FireSound = 8, MissSound = 9, CountSound = 10, CartoonSound = 11;

	/// <summary>
	/// The sound effect wraps only a bank index.
	/// </summary>
	static SoundEffect Sfx(int index) { return new SoundEffect { mSound = new SoundPosition { mSoundIndex = index } }; }

	/// <summary>
	/// Takes flat time/value pairs. Curve(0,0,1,1) gives the keys (0,0) and (1,1); with an odd
	/// count, integer division drops the last value, so five values give two keys.
	/// </summary>
	static AnimationCurve Curve(params float[] timeValue)
	{
		return new AnimationCurve(Enumerable.Range(0, timeValue.Length / 2).Select(i => new Keyframe(timeValue[2 * i], timeValue[2 * i + 1])).ToArray());
	}

	/// <summary>
	/// clip becomes the default clip and may be null. Every clip in more is added under its own
	/// name.
	/// </summary>
	static Animation Anim(GameObject go, AnimationClip clip, params AnimationClip[] more)
	{
		return Add<Animation>(go, a => { a.clip = clip; foreach (var c in more) a.AddClip(c, c.name); });
	}

	/// <summary>
	/// A button aimed at target.method, with a "Text" child showing text.
	/// </summary>
	static UIButton Btn(GameObject parent, string name, MonoBehaviour target, string method, string text)
	{
		var b = Button(parent, name, target, method);
		Label(b.gameObject, "Text", text);
		return b;
	}

	// A row of shot balls, one look per ShotIndicator (goal, miss, current, to come).
	static ShotIndicatorBall[] Balls(GameObject parent, int count)
	{
		return Enumerable.Range(1, count).Select(i => Child<ShotIndicatorBall>(parent, "Shot" + i, b =>
			b.mLooks = new[] { "goal", "miss", "now", "next" }.Select(t => { var l = Obj(t, b.gameObject, false); Label(l, "Text", "shot " + i + ": " + t); return l; }).ToArray())).ToArray();
	}

	/// <summary>
	/// Every abort button asks with the same body text, "The game ends here.", and differs in
	/// title, target screen and caption.
	/// </summary>
	static GameObject AbortButton(GameObject parent, string name, string screen, string title, string text)
	{
		var b = ActionButton<ButtonAbortPlay>(parent, name, a => { a.mLevel = "Menu"; a.mMenuScreenOnLoad = screen; a.mRequest = new ChoicePopups.ChoicePopupRequest { Title = title, Text = "The game ends here." }; });
		Label(b.gameObject, "Text", text);
		return b.gameObject;
	}

	/// <summary>
	/// The clip is named "anim_" + name. Shake values i = 1 to 5 give forces and times from 0.1 to
	/// 0.5. The confetti list holds five child particle systems under the id "confetti".
	/// </summary>
	static AnimationCartoon Cartoon(GameObject parent, GameObject cam, string name, float length, params (float, string)[] events)
	{
		var go = Obj(name, parent);
		var anim = Anim(go, Clip("anim_" + name, length, events));
		// Five effects, all on bank sound 11; the one array instance is handed to all three SFX
		// components.
		var sfx = Enumerable.Range(0, 5).Select(i => Sfx(CartoonSound)).ToArray();
		Add<CartoonPlaySFX>(go, s => s.mSoundEffects = sfx);
		Add<CartoonPlaySFXShotDependent>(go, s => s.mSoundEffects = sfx);
		// SelectedTeam is read from TeamCentralControl.Team at build time.
		Add<CartoonPlaySFXTeamDependent>(go, s => { s.mSoundEffects = sfx; s.SelectedTeam = TeamCentralControl.Team; });
		Add<CartoonControlledCamShake>(go, s => { s.mTrans = cam.transform; s.mShakeValues = Enumerable.Range(1, 5).Select(i => new ShakeValue { mForce = 0.1f * i, mTime = 0.1f * i }).ToArray(); });
		Add<CartoonParticleEnabler>(go, p => p.mListOfParticles = new[] { new ParticleLists { mID = "confetti", mParticles = Enumerable.Range(1, 5).Select(i => Child<ParticleSystem>(go, "Confetti" + i)).ToArray() } });
		return Add<AnimationCartoon>(go, c => c.mAnimations = new[] { anim });
	}

	// The scene's popups: PopupManager's notification, toasts, choice and text popups, the spinner.
	static GameObject Popups()
	{
		var go = Obj("Popups");
		// Pop adds one label per name. Names ending in "Error" get "(!)"; the others start empty.
		Popup Pop(string name, params string[] labels) { var p = Child<Popup>(go, name); foreach (var l in labels) Label(p.gameObject, l, l.EndsWith("Error") ? "(!)" : ""); return p; }
		// T looks up a direct child by name, so the name must be one of the labels that Pop made
		// for that popup.
		SpriteText T(Popup p, string name) { return p.transform.Find(name).GetComponent<SpriteText>(); }
		GameObject Choice(Popup p, string name, bool a, string symbol)
		{
			// ChooseA is true for the A buttons and false for the B buttons.
			var b = ActionButton<ButtonABChoice>(p.gameObject, name, c => c.ChooseA = a);
			Label(b.gameObject, "Text");
			Label(Obj("Symbol", b.gameObject), "Text", symbol);
			return b.gameObject;
		}
		var note = Pop("Notification", "NotificationText");
		Add<PopupManager>(go, m => { m.mNotification = note; m.mNotificationText = T(note, "NotificationText"); });
		var toast = Pop("Toast", "ToastTitle", "ToastText");
		ActionButton<ButtonDismissToast>(toast.gameObject, "ToastOKButton", b => b.mPopup = toast);
		Add<ToastManager>(go, t => { t.mToast = toast; t.mTitle = T(toast, "ToastTitle"); t.mMessage = T(toast, "ToastText"); });
		var choice = Pop("ChoicePopup", "ChoiceTitle", "ChoiceText", "ChoiceError");
		var small = Pop("SmallChoicePopup", "SmallChoiceTitle", "SmallChoiceText", "SmallChoiceError");
		// The order A, B, small A, small B is relied on below: texts[0] to texts[3] follow it.
		var buttons = new[] { Choice(choice, "ChoiceA", true, "(x)"), Choice(choice, "ChoiceB", false, "(v)"), Choice(small, "SmallChoiceA", true, "(x)"), Choice(small, "SmallChoiceB", false, "(v)") };
		Add<ChoicePopups>(go, c =>
		{
			c.mPopup = choice; c.mTitle = T(choice, "ChoiceTitle"); c.mText = T(choice, "ChoiceText"); c.mError = T(choice, "ChoiceError").gameObject;
			c.mSmallPopup = small; c.mSmallTitle = T(small, "SmallChoiceTitle"); c.mSmallText = T(small, "SmallChoiceText"); c.mSmallError = T(small, "SmallChoiceError").gameObject;
			var texts = buttons.Select(b => b.transform.Find("Text").GetComponent<SpriteText>()).ToArray();
			c.mA_ButtonText = texts[0]; c.mB_ButtonText = texts[1]; c.mA_SmallButtonText = texts[2]; c.mB_SmallButtonText = texts[3];
			c.mTexts = texts.Select(t => t.gameObject).ToArray(); c.mSymbols = buttons.Select(b => b.transform.Find("Symbol").gameObject).ToArray();
		});
		// The scroll-text prefab is made only once, even though Popups runs for every scene build.
		if (sScrollText == null) Label(sScrollText = Host.Prefab("ScrollText"), "Text");
		var text = Pop("TextPopup", "TextTitle", "TextError");
		var smallText = Pop("SmallTextPopup", "SmallTextTitle", "SmallTextText", "SmallTextError");
		ActionButton<ButtonDismissPopup>(text.gameObject, "TextOKButton", b => b.mPopup = text);
		ActionButton<ButtonDismissPopup>(smallText.gameObject, "SmallTextOKButton", b => b.mPopup = smallText);
		Add<TextScrollPopups>(go, t =>
		{
			t.mPopup = text; t.mTitle = T(text, "TextTitle"); t.mError = T(text, "TextError").gameObject; t.mScroll = Child<UIScrollList>(text.gameObject, "TextScroll");
			t.mScrollTextTemplate = sScrollText; t.mScrollImageContainer = Obj("TextImage", text.gameObject); t.mScrollImage = Add<MeshRenderer>(t.mScrollImageContainer);
			t.mSmallPopup = smallText; t.mSmallTitle = T(smallText, "SmallTextTitle"); t.mSmallText = T(smallText, "SmallTextText"); t.mSmallError = T(smallText, "SmallTextError").gameObject;
		});
		var spinner = Pop("SpinnerPopup", "SpinnerHint");
		Add<SpinningFootballManager>(go, s => { s.mSpinningFootball = spinner; s.mHintText = T(spinner, "SpinnerHint"); });
		return go;
	}

	// The get-tokens screen the retry opens when credits are short; back (Escape) returns to the given screen.
	static void GetTokensScreen(GameObject menu, string back)
	{
		var go = Obj("_07GetTokens", menu);
		var list = Child<UIScrollList>(go, "Products");
		// The product button has no target and no method; it is handed to GetTokensManager as
		// mProductButton.
		var product = Btn(go, "ProductButton", null, null, "");
		var status = new[] { "Loading the shop...", "", "" }.Select((t, i) => { var s = Obj("Status" + i, go); Label(s, "Text", t); return s; }).ToArray();
		var message = Label(status[(int)TokenManagerStatus.Message], "GetTokensMessage");
		Add<GetTokensManager>(go, g => { g.mMessageText = message; g.mProductList = list; g.mProductButton = product; g.mStatusObjects = status; });
		Add<BackToMenu>(go, b => b.mMenuScreenID = back);
	}
}
