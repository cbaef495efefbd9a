// The rules the jobs rest on that need no server, each through the game's own classes, in-process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MiniJSON;
using UnityEngine;
using Xunit;
using static LikeServerScoreCalculator;

// The engine stand-in's world is static: the singletons the rules reach are made once; each test gets a fresh save folder.
static class World
{
	/// <summary>
	/// Created on the first Fresh call and kept for the process. Its null value tells Fresh that
	/// the shared components still need building.
	/// </summary>
	public static TextScrollPopups Popups;

	/// <summary>
	/// Call this first in any test that touches saved data, popups, the spinner or the components
	/// below. Tests that only parse JSON skip it.
	/// </summary>
	public static void Fresh()
	{
		// Each call gets a new temporary folder, so highscores and prefs written by one test are
		// never seen by the next.
		Host.SaveFolder = Directory.CreateTempSubdirectory("rules").FullName;
		// The network defaults to reachable. A test that wants the offline path sets NotReachable
		// itself after this call.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		SpinningFootballManager.DisableSpinningFootball();
		if (Popups == null)
		{
			// These are built once and reused by later calls. The team list starts empty.
			Make<TeamCentralControl>(t => t.mTeamData = new TeamData[0]);
			Make<WebRequester>();
			Make<LikeServerScoreCalculator>();
			Make<ScoreCalculator>();
			// The bar, target indicator and shine are filled in before the power bar activates,
			// because Make runs init while the object is still inactive.
			Make<PowerBar>(p => { p.mBar = Make<UIProgressBar>(); p.mTargetIndicator = new GameObject(); p.mBallShine = Make<Renderer>(); });
			Popups = Make<TextScrollPopups>(t => t.mScrollImageContainer = new GameObject());
			BonusData.SetPlayer(Make<Player>());
		}
		// The queue is emptied on every call, so a test's assertions see only its own popups.
		Popups.mRequests = new Queue();
	}

	/// <summary>
	/// T is added while its new GameObject is inactive, then init runs, then active is applied.
	/// Unity runs Awake and OnEnable only when the object becomes active, so init can first set the
	/// fields those methods read. With active set to false they never run, and the test drives the
	/// component itself.
	/// </summary>
	public static T Make<T>(Action<T> init = null, bool active = true) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		init?.Invoke(c);
		go.SetActive(active);
		return c;
	}

	// JSON written with ' for ", read as the game reads answers.
	public static object J(string json) { return Json.Deserialize(json.Replace('\'', '"')); }
	/// <summary>
	/// This throws InvalidCastException if the top-level JSON is not an object. Because every '
	/// becomes ", the text cannot hold an apostrophe of its own.
	/// </summary>
	public static Dictionary<string, object> Dict(string json) { return (Dictionary<string, object>)J(json); }
}

public class ScoringTests
{
	static SwipeData S(double ms, double degrees) { return new SwipeData { TimingOffset = ms, AngleOffset = degrees }; }
	static readonly SwipeData P = S(0, 0), Miss = S(1000, 1000), Quarter = S(93.75, 7.5), Good = S(45, 3.5);

	// Plays a shot; the power bar's goal must agree with the calculator's.
	static double Shot(int index, params SwipeData[] swipes)
	{
		// BeginShot must come before PowerTarget is read, because the target depends on the shot
		// index and the session.
		BeginShot(index, swipes.Length);
		PowerBar.Initiate(swipes.Length, PowerTarget);
		foreach (var s in swipes) Swipe(s, 1f);
		bool goal = PowerBar.IsGoal();
		double score = EndShot();
		Assert.Equal(goal, score > 0);
		return score;
	}

	[Fact]
	public void SwipeScalesWithItsOffsetsAndIsLogged()
	{
		World.Fresh();
		BeginSession(1, 0, 0);
		BeginShot(0, 4);
		// A 62.5 ms timing offset with no angle error takes the swipe from 1 to 0.75.
		Assert.Equal(1, Swipe(P, 1f), 6);
		Assert.Equal(0.75, Swipe(S(62.5, 0), 1f), 6);
		Assert.Equal(0, Swipe(Miss, 1f));
		Assert.Equal(0, Swipe(S(-1000, -1000), 1f)); // an offset is judged by its size, late or early
		// The third swipe, Miss, is logged with its raw timing of 1000 even though it scored 0.
		Assert.Equal(1000, GetResult().mShots[0].mScoreResults[2].mRawTiming);
	}

	[Fact]
	public void ArrowsAreJudgedByTimingAndDirection()
	{
		World.Fresh();
		BeginSession(1, 0, 0);
		BeginShot(0, 2);
		// The swipe (30,30) points up-right, which matches mDirection. The timer is 0.0625 s past
		// perfect, the same 62.5 ms that gave 0.75 for a plain swipe.
		var arrow = World.Make<Arrow>(a => { a.mDirection = ArrowDirection.UpRight; a.HasSwiped = true; a.Swipe = new Vector2(30, 30); a.Timer = ArrowHandler.PerfectTime + 0.0625f; });
		Assert.Equal(0.75, ScoreCalculator.CalculateResult(arrow), 3);
		arrow.HasSwiped = false;
		// An arrow that was never swiped scores zero. The assert below shows it is logged with a
		// raw angle of 1000, as the Miss swipe was.
		Assert.Equal(0, ScoreCalculator.CalculateResult(arrow));
		Assert.Equal(1000, GetResult().mShots[0].mScoreResults[1].mRawAngle);
	}

	[Fact]
	public void PowerTargetRisesWithShotAndRound()
	{
		World.Fresh();
		BeginSession(5, 0, 1);
		BeginShot(4, 3);
		// Shot index 4 with 1 as BeginSession's third argument gives 0.5 + 0.16 + 0.08 = 0.74.
		Assert.Equal(0.5 + 4 * 0.04 + 0.08, PowerTarget, 5);
		BeginSession(1, 0, 0);
		BeginShot(0, 3);
		Assert.Equal(0.5, PowerTarget, 5);
	}

	[Fact]
	public void OnlyGoalsScoreAndFormAddsToTheSession()
	{
		World.Fresh();
		BeginSession(2, 0.5, 0);
		// Three perfect swipes score 180000 when BeginSession's first argument is 2.
		Assert.Equal(2 * 3 * 15000 * 2, Shot(0, P, P, P), 6);
		// Three Quarter swipes miss the goal, so the shot scores 0 and its power, precision and
		// goal parts read 0 afterwards.
		Assert.Equal(0, Shot(1, Quarter, Quarter, Quarter));
		Assert.Equal(0, GetPowerScore() + GetPrecisionScore() + GetGoalScore());
		// Only the goal counts. Its 180000, scaled by 1 + 0.5 * 0.075 for the 0.5 passed as
		// BeginSession's second argument, gives 186750.
		Assert.Equal(180000 * (1 + 0.5 * 0.075), EndSession(), 6);
	}

	[Fact]
	public void StreaksOfThreeInAGoalGiveSupporterPoints()
	{
		World.Fresh();
		BeginSession(4, 0, 0);
		// A miss in the third swipe breaks the run, so no points are gained.
		Shot(0, P, P, Miss);
		Assert.Equal(0, GetGainedSupporterPoints());
		Shot(1, P, P, P);
		// Three perfects count in the perfect, excellent and good streaks: 3*16*3*16 + (3*16+3*8)*3*8 + (3*16+3*8+3*4)*3*4.
		double three = 0.25 * Math.Sqrt(2304 + 1728 + 1008);
		Assert.Equal(three, GetGainedSupporterPoints(), 6);
		// Fifteen Good swipes make no goal. The total checked after the next shot shows this shot
		// added no points.
		Assert.Equal(0, Shot(2, Enumerable.Repeat(Good, 15).ToArray()));
		Shot(3, P, P, P);
		Assert.Equal(2 * three, GetGainedSupporterPoints(), 6);
	}
}

public class WebResultTests
{
	static WebResult Complete(Dictionary<string, object> data)
	{
		var r = new WebResult();
		int fired = 0;
		// The handler calls are counted so the helper can assert that the event fires exactly once
		// per Complete.
		r.OnCompleteEvent += _ => fired++;
		r.Complete(data);
		Assert.True(r.IsDone && fired == 1);
		return r;
	}

	[Fact]
	public void OutcomeFollowsTheResultField()
	{
		var ok = Complete(World.Dict("{'Result':'Success','Credits':5}"));
		Assert.True(ok.Success);
		Assert.Null(ok.Error);
		var error = Complete(World.Dict("{'Result':'NotEnoughCredits'}"));
		Assert.False(error.Success);
		Assert.Equal("NotEnoughCredits", error.Error);
		// Completing with null data still fires the event and marks the result done, with a fixed
		// error message.
		var none = Complete(null);
		Assert.False(none.Success);
		Assert.Equal("No result in response.", none.Error);
	}

	[Fact]
	public void InvalidTokenSignsOutAndOpensSignInOnTheNextMenu()
	{
		World.Fresh();
		var menu = new GameObject("Menu");
		// The menu stays inactive until both screen children exist and MenuManager is added, so
		// the manager wakes with its screens in place.
		menu.SetActive(false);
		foreach (var id in new[] { "_02MainMenu", "_12SignIn" }) new GameObject(id).transform.parent = menu.transform;
		menu.AddComponent<MenuManager>();
		menu.SetActive(true);
		PlayerPrefs.SetString("AccountTokenID", "t1");
		Assert.True(AccountHandler.IsLoggedIn);
		// The spinner is turned on so the test can show that the invalid-token answer turns it
		// off.
		SpinningFootballManager.IncreaseSpinningFootball();
		Assert.Equal("InvalidTokenId", Complete(World.Dict("{'Result':'InvalidTokenId'}")).Error);
		Assert.False(AccountHandler.IsLoggedIn);
		Assert.False(SpinningFootballManager.IsActive);
		// Asking for the main menu after the sign-out opens the sign-in screen instead.
		MenuManager.ShowOnLoadScreen("_02MainMenu");
		Assert.True(MenuManager.IsScreenActive("_12SignIn"));
	}

	[Fact]
	public void AccountRequestsWithEmptyDataOrNoInternetAreNotSent()
	{
		World.Fresh();
		// An empty first argument means nothing is sent: the spinner stays off and no popup is
		// queued.
		AccountHandler.SignIn("", "secret");
		Assert.False(SpinningFootballManager.IsActive);
		Assert.Empty(World.Popups.mRequests);
		Application.internetReachability = NetworkReachability.NotReachable;
		AccountHandler.SignIn("demo@example.com", "secret");
		Assert.False(SpinningFootballManager.IsActive);
		// When offline, the request is not sent, and an error popup with the no-internet text is
		// queued instead.
		var popup = (TextScrollPopups.ScrollTextPopupRequest)World.Popups.mRequests.Dequeue();
		Assert.Equal(("POPUP_NO_INTERNET_DESC", true), (popup.Text, popup.Error));
	}
}

public class StoredDataTests
{
	[Fact]
	public void HighscoresRankDescendingAndPersist()
	{
		World.Fresh();
		PlayerPrefs.SetString("HScore0", "500|Cup|2024-01-01");
		PlayerPrefs.SetString("HScore1", "300|Derby|2024-01-02");
		// A score of 400 enters the list behind 500, but TestScore returns true only for a new
		// best such as 600.
		Assert.False(HighscoreHandler.TestScore(400, "A"));
		Assert.True(HighscoreHandler.TestScore(600, "B"));
		Assert.False(HighscoreHandler.TestScore(300, "C"));
		// Six scores of 100 plus a 50 push past ten entries. Only ten are kept, so one 100 and the
		// 50 drop out.
		for (int i = 0; i < 5; i++) HighscoreHandler.TestScore(100, "D");
		HighscoreHandler.TestScore(50, "E");
		var scores = HighscoreHandler.GetHighscores();
		Assert.Equal(new[] { 600, 500, 400, 300, 300, 100, 100, 100, 100, 100 }, scores.Select(s => s.mScoreValue));
		// C's 300 ranks after the stored 300, so the earlier entry stays ahead on a tie.
		Assert.Equal("C", scores[4].mCompetitionName);
		// Each rank is saved under HScore plus its index, as score|name|…, and is rewritten when
		// ranks shift.
		Assert.StartsWith("600|B|", PlayerPrefs.GetString("HScore0"));
		Assert.StartsWith("300|C|", PlayerPrefs.GetString("HScore4"));
	}

	[Fact]
	public void TextsFallBackToEnglishThenToTheKey()
	{
		World.Fresh();
		PeldevioLanguageManager.Load("French");
		Assert.Equal("French", PeldevioLanguageManager.UsedLanguage);
		Assert.Equal("Oui", PeldevioLanguageManager.Get("BUTTON_YES"));
		// A key that is missing in French takes the English text.
		Assert.Equal(CSVParser.Load("English")["ERROR_GOOGLE_SERVER"], PeldevioLanguageManager.Get("ERROR_GOOGLE_SERVER"));
		// A key found in neither language comes back as itself, and HasKey reports it missing.
		Assert.Equal("NO_SUCH_KEY", PeldevioLanguageManager.Get("NO_SUCH_KEY"));
		Assert.False(PeldevioLanguageManager.HasKey("NO_SUCH_KEY"));
	}

	[Fact]
	public void MarketItemsParseWithMissingFieldsAtDefaults()
	{
		// The second item has only its id, so worth, Disabled and OnceOnly take 0 and false.
		var items = MarketItemParser.Parse(World.J("[{'MarketId':'credits-500','IGCWorth':500,'Disabled':true,'OnceOnly':true},{'MarketId':'credits-100'}]"));
		Assert.Equal(("credits-500", 500L, true, true), (items[0].MarketID, items[0].ICGWorth, items[0].Disabled, items[0].OnceOnly));
		Assert.Equal(("credits-100", 0L, false, false), (items[1].MarketID, items[1].ICGWorth, items[1].Disabled, items[1].OnceOnly));
	}
}

public class ChallengeTests
{
	// A challenge as the server sends it (stubs/Server/Api.cs Details), ended and without divisions.
	static string Challenge(string id, string name = "old")
	{
		// The 2020 dates put the challenge in the past. Name is what the tests vary to see whether
		// an entry was refetched.
		return "{'ChallengeId':'" + id + "','Name':'" + name + "','Rules':'','Prizes':[],'StartDate':'2020-01-01T00:00:00Z','EndDate':'2020-02-01T00:00:00Z','Rounds':[],'Prerequisites':[],'PrerequisitesMet':true}";
	}

	[Fact]
	public void ChallengesParseAsTheServerSendsThem()
	{
		var list = ChallengeList.Parse(World.J("[{'ChallengeId':'cup','Name':'Champions Cup','Rules':'Best score counts.','Prizes':['Signed shirt','http://h/img/cup.png'],"
			+ "'StartDate':'2020-01-01T00:00:00Z','EndDate':'2099-01-01T00:00:00Z','Rounds':["
			+ "{'Name':'Qualifying','Type':'League','StartDate':'2020-01-01T00:00:00Z','EndDate':'2020-01-04T00:00:00Z','QualifyingPlayers':3,"
			+ "'Division':{'Status':'Ended','DivisionNumber':1,'HighestScore':1200.5,'HighestPlayerName':'Rival','LowestQualifying':{'DisplayName':'Demo','Score':800},'Score':800}},"
			+ "{'Name':'Final','Type':'Final','StartDate':'2098-01-01T00:00:00Z','EndDate':'2099-01-01T00:00:00Z','QualifyingPlayers':1,'Division':null}],"
			+ "'WinnerScores':[],'Prerequisites':[],'PrerequisitesMet':true},"
			+ "{'ChallengeId':'gala','Name':'Gala Night','Rules':'','Prizes':['Dinner'],'StartDate':'2098-01-01T00:00:00Z','EndDate':'2099-01-01T00:00:00Z',"
			+ "'Rounds':[{'Name':'League','Type':'League','StartDate':'2098-01-01T00:00:00Z','EndDate':'2099-01-01T00:00:00Z','QualifyingPlayers':5}],"
			+ "'WinnerScores':[{'DisplayName':'Demo','Score':900}],'Prerequisites':['pass-gala'],'PrerequisitesMet':false}]"));
		var cup = list[0];
		// The challenge counts as started because its start date is past, and as AVAILABLE because
		// its prerequisites are met.
		Assert.Equal(("cup", "Champions Cup", 2, true, ChallengeAvailability.AVAILABLE), (cup.mChallengeID, cup.mName, cup.mPrizes.Length, cup.mHasStarted, cup.mAvailability));
		Assert.Equal((new DateTime(2020, 1, 4), DateTimeKind.Utc, 3L), (cup.mRounds[0].mEndDate, cup.mRounds[0].mEndDate.Kind, cup.mRounds[0].mQualifyingPlayers));
		var d = cup.mRounds[0].Division;
		Assert.Equal(("Ended", 1, 1200.5, "Rival", 800.0, 800.0), (d.mStatus, d.mDivisionNumber, d.mHighestScore, d.mHighestPlayerName, d.mQualifyingScore.Score, d.mOwnScore));
		// An explicit null Division still yields an uninitialised Division object, whereas gala's
		// round with no Division key gets null.
		Assert.False(cup.mRounds[1].Division.mInitiaited);
		var gala = list[1];
		// Unmet prerequisites make the challenge CAN_UNLOCK.
		Assert.Equal((false, ChallengeAvailability.CAN_UNLOCK, "pass-gala", 900.0), (gala.mHasStarted, gala.mAvailability, gala.mPrerequisites[0], gala.Winners[0].Score));
		Assert.Null(gala.mRounds[0].Division);
	}

	[Fact]
	public void CachedChallengeRoundTripsAndGoesStale()
	{
		var c = new CachedChallenge { mChallenge = "cup", mData = World.Dict(Challenge("cup")), mLastUpdated = DateTime.UtcNow.AddMinutes(-4) };
		var back = CachedChallenge.Parse(c.ToString());
		Assert.Equal((c.mChallenge, c.mLastUpdated, Json.Serialize(c.mData)), (back.mChallenge, back.mLastUpdated, Json.Serialize(back.mData)));
		// Four minutes old is still fresh and six minutes is stale, so the limit lies between
		// them.
		Assert.False(back.ShouldUpdate());
		back.mLastUpdated = DateTime.UtcNow.AddMinutes(-6);
		Assert.True(back.ShouldUpdate());
	}

	static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
	/// <summary>
	/// This private static property is read and replaced by reflection, so tests can seed and
	/// inspect the updater's cache.
	/// </summary>
	static readonly PropertyInfo Cache = typeof(ChallengeUpdater).GetProperty("CachedChallenges", Private);

	static CachedChallenge[] Cached() { return (CachedChallenge[])Cache.GetValue(null); }

	static CachedChallenge Entry(string id, double minutesOld, bool data = true)
	{
		// When data is false the entry has null data, as a challenge never fetched would.
		return new CachedChallenge { mChallenge = id, mData = data ? World.Dict(Challenge(id)) : null, mLastUpdated = DateTime.UtcNow.AddMinutes(-minutesOld) };
	}

	// Hands the updater a finished answer as its pending request, then runs its frame.
	static void Answer(ChallengeUpdater u, string request, string json)
	{
		var r = new WebResult();
		r.Complete(World.Dict(json));
		// Make leaves the updater inactive, so Update never runs by itself. Invoking it here
		// processes exactly this one answer.
		typeof(ChallengeUpdater).GetField(request, Private).SetValue(u, r);
		typeof(ChallengeUpdater).GetMethod("Update", Private).Invoke(u, null);
	}

	[Fact]
	public void UpdaterDropsGoneChallengesAndFetchesStaleOnes()
	{
		World.Fresh();
		var manager = World.Make<SelectChallengeManager>(m => { m.mChallengeList = m.gameObject.AddComponent<UIScrollList>(); m.mDotCenter = m.transform; }, false);
		var u = World.Make<ChallengeUpdater>(x => x.mManager = manager, false);
		var pending = typeof(ChallengeUpdater).GetField("mChallengeResult", Private);
		// Entry a is fresh, b is 10 minutes old, gone is absent from the server's ids, and d has
		// no data.
		Cache.SetValue(null, new[] { Entry("a", 1), Entry("b", 10), Entry("gone", 0), Entry("d", 0, false) });
		string ids = "{'Result':'Success','ChallengeIds':['a','b','d']}";
		Answer(u, "mIdResult", ids);
		// The id answer drops gone and the data-less d, keeps a and b, and starts a details
		// request.
		Assert.Equal(new[] { "a", "b" }, Cached().Select(c => c.mChallenge));
		Assert.NotNull(pending.GetValue(u));
		Answer(u, "mChallengeResult", "{'Result':'Success','ChallengeDetails':[" + Challenge("b", "new") + "," + Challenge("d", "new") + "]}");
		var cached = Cached();
		// The details answer replaces stale b and adds d, while fresh a keeps its old data.
		Assert.Equal(new[] { "a", "b", "d" }, cached.Select(c => c.mChallenge));
		Assert.Equal(new[] { "old", "new", "new" }, cached.Select(c => (string)c.mData["Name"]));
		Assert.DoesNotContain(cached, c => c.ShouldUpdate());
		Answer(u, "mIdResult", ids);
		// With nothing stale or missing, the id answer starts no details request.
		Assert.Null(pending.GetValue(u));
		Cache.SetValue(null, new[] { Entry("a", 1), Entry("b", 10), Entry("d", 1) });
		Answer(u, "mIdResult", ids);
		// Stale b triggers a details request again.
		Assert.NotNull(pending.GetValue(u));
	}
}
