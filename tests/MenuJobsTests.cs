// One test per menu-side job: the start run with typed actions against the server stand-in, checking
// what the user sees (screens, popups, toasts, labels).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Tests in this collection run one after another, not in parallel. xUnit hands the constructor the
/// one Server the collection shares, so accounts, tokens and scores made by one test stay on it for
/// the tests after.
/// </summary>
[Collection("server")]
public class MenuJobsTests
{
	readonly Server mServer;

	public MenuJobsTests(Server server) { mServer = server; }

	/// <summary>
	/// Closes the SmallTextPopup left by the step before and gives it a second to go.
	/// </summary>
	const string Dismiss = "press SmallTextOKButton; wait 1";
	/// <summary>
	/// Signs in the demo account already held in the server's data. ChoiceA says no to
	/// notifications, which Notifications shows sets the tag to 0. The two OK presses then close
	/// the signed-in popup and the "Notifications off" text popup.
	/// </summary>
	const string SignInDemo = "wait 2; press MenuSignUp; press HaveAccount; type SignInEmail demo@example.com; type SignInPassword demo1234; press SignInButton; wait 2; press ChoiceA; wait 1; press SmallTextOKButton; wait 1; press TextOKButton; wait 1";

	static string NewEmail() { return "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com"; }

	// Signs up a new account, says no to notifications and closes the popups that follow.
	static string SignUp(string email) { return "wait 2; press MenuSignUp; press TermsButton; type SignUpName Tester; type SignUpEmail " + email + "; type SignUpEmail2 " + email + "; type SignUpPassword secret1; press SignUpButton; wait 2; press ChoiceA; wait 1; " + Dismiss + "; press TextOKButton; wait 1; press ToastOKButton; wait 1"; }

	/// <summary>
	/// Actions are split on "; " exactly, so one action may hold spaces but not that pair. Passing
	/// the same save directory to two runs lets the second start with what the first stored.
	/// </summary>
	string Run(string actions, string save = null) { return Play.Run(mServer, actions.Split("; "), save); }

	/// <summary>
	/// Each call makes a new, empty directory, so runs that share no directory share no stored
	/// state.
	/// </summary>
	static string Save() { return Directory.CreateTempSubdirectory("save").FullName; }

	// The screens that `look` reported, in order.
	static string[] Screens(string output) { return Regex.Matches(output, "^screen: (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray(); }

	static string RunAt(string url, string actions) { return Play.Run(url, actions.Split("; ")); }

	[Fact]
	public void StartAndConnect()
	{
		var save = Save();
		// The first run only creates the account in the save directory. The second starts from it
		// already signed in, and new server accounts hold 500 credits, hence "Tokens: | 500".
		Run(SignUp(NewEmail()), save);
		var online = Run("wait 6; look", save);
		Assert.Contains("screen: _02MainMenu", online);
		Assert.Contains("Tokens: | 500", online);
		Assert.Contains("Profile", online);
		Assert.Matches("(?m)^50$", online); // TestPriceGet: the retry's price has loaded

		// Nothing is expected to answer on port 1. ChoiceA on the "No connection" popup then
		// leaves the game on the main menu, offering "Go online".
		var down = RunAt("http://localhost:1/", "wait 3; look; press ChoiceA; wait 1; look");
		Assert.Contains("[popup] ChoicePopup: No connection | The game server could not be reached.", down);
		Assert.Equal(new[] { "_01Splash", "_02MainMenu" }, Screens(down));
		Assert.Contains("Go online", down.Substring(down.LastIndexOf("screen:")));

		// Binding to port 0 lets the system pick a free port, which is read and released so the
		// second server can listen on it.
		var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		port.Start();
		int free = ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
		port.Stop();
		// Program reads port, API key and version id from its arguments. With version id 3, which
		// the game does not send, initgame answers IncorrectVersionId.
		using var server = Play.Launch("Server.dll", free + " test-api-key 3");
		// The game starts only after the server has printed its listening line. If the output ends
		// first, ReadLine gives null and the loop stops.
		while (server.StandardOutput.ReadLine() is string line && !line.StartsWith("Server listening")) { }
		var wrong = RunAt("http://localhost:" + free + "/", "wait 3; look");
		// The process is killed before the assertion, so a failing check does not leave it
		// running.
		server.Kill();
		Assert.Contains("[popup] WrongVersionPopup: Please update the game.", wrong);
	}

	[Fact]
	public void SignUpByEmail()
	{
		var email = NewEmail();
		// Each attempt breaks one rule, and Dismiss closes each popup before the next attempt. The
		// rules broken, in order: terms not ticked, a 3-letter name (the 6-letter "Tester"
		// passes), e-mails that differ by a leading x, an e-mail without @, and a 3-character
		// password. Then secret1 succeeds.
		var o = Run("wait 2; press MenuSignUp; press SignUpButton; press TermsButton; type SignUpName Tom; press SignUpButton; wait 1; " + Dismiss
			+ "; type SignUpName Tester; type SignUpEmail " + email + "; type SignUpEmail2 x" + email + "; press SignUpButton; wait 1; " + Dismiss
			+ "; type SignUpEmail2 bad-email; type SignUpEmail bad-email; press SignUpButton; wait 1; " + Dismiss
			+ "; type SignUpEmail " + email + "; type SignUpEmail2 " + email + "; type SignUpPassword 123; press SignUpButton; wait 1; " + Dismiss
			+ "; type SignUpPassword secret1; press SignUpButton; wait 2; press ChoiceA; wait 1; " + Dismiss + "; press TextOKButton; wait 1; look");
		Assert.Contains("no control: press SignUpButton", o); // disabled until the terms are ticked
		Assert.Contains("[popup] SmallTextPopup: The name is too short.", o);
		Assert.Contains("[popup] SmallTextPopup: The e-mails do not match.", o);
		Assert.Contains("[popup] SmallTextPopup: Please enter a valid e-mail.", o);
		Assert.Contains("[popup] SmallTextPopup: The password is too short.", o);
		Assert.Contains("[popup] SmallTextPopup: Your account has been created.", o);
		Assert.Contains("[popup] Toast: Welcome | Here are 500 free tokens!", o);
		Assert.Contains("screen: _02MainMenu", o);
		Assert.Contains("Tokens: | 500", o);
	}

	[Fact]
	public void SignInAndSignOut()
	{
		// "nope" makes the server's login answer IncorrectCredentials, and the retry with demo1234
		// succeeds. One look is taken while signed in, and another six seconds after "gui Log
		// Out".
		var o = Run("wait 2; press MenuSignUp; press HaveAccount; type SignInEmail demo@example.com; type SignInPassword nope; press SignInButton; wait 2; " + Dismiss
			+ "; type SignInPassword demo1234; press SignInButton; wait 2; press ChoiceA; wait 1; " + Dismiss + "; look; gui Log Out; wait 6; look");
		Assert.Contains("[popup] SmallTextPopup: Wrong e-mail or password.", o);
		Assert.Contains("[popup] SmallTextPopup: You are signed in.", o);
		// Splitting on "scene: " gives one piece per look, so [^2] is the signed-in look and [^1]
		// the one after log out.
		var looks = o.Split("scene: ");
		Assert.Contains("Profile", looks[^2]);
		Assert.Contains("Sign up", looks[^1]);

		// A token the server does not know (here: another server) signs out and opens sign-in.
		var save = Save();
		Run(SignUp(NewEmail()), save);
		using var other = new Server();
		var invalid = Play.Run(other, new[] { "wait 4", "look" }, save);
		Assert.Equal("_12SignIn", Screens(invalid).Last());
	}

	[Fact]
	public void FacebookWithoutSession()
	{
		// No call in this run opens a Facebook session. The sign-up and the sign-in button
		// therefore both give the same popup, which is counted twice.
		var o = Run("wait 2; press MenuSignUp; press TermsButton; press SignUpFacebook; wait 1; " + Dismiss + "; press HaveAccount; press SignInFacebook; wait 1; look");
		Assert.Equal(2, Regex.Matches(o, Regex.Escape("[popup] SmallTextPopup: Could not sign in with Facebook.")).Count);
		Assert.Equal("_12SignIn", Screens(o).Last());
	}

	[Fact]
	public void AccountSettings()
	{
		// The current password stays "wrong" until the last step. Yet the name, e-mail and
		// new-password popups are what shows, so those checks come before the server's
		// IncorrectPassword. The last step uses SignUp's secret1 and a second fresh e-mail, which
		// passes the server's EmailAddressInUse check.
		var o = Run(SignUp(NewEmail()) + "; press MenuProfile; wait 2; type AccountPassword wrong; press AccountAccept; wait 2; " + Dismiss
			+ "; type AccountName Tom; press AccountAccept; wait 1; " + Dismiss + "; type AccountName Tester; type AccountEmail nope; press AccountAccept; wait 1; " + Dismiss
			+ "; type AccountEmail " + NewEmail() + "; type AccountName Renamed; type AccountNewPassword 123; press AccountAccept; wait 1; " + Dismiss
			+ "; type AccountNewPassword secret2; type AccountPassword secret1; press AccountAccept; wait 2; look");
		Assert.Contains("[popup] SmallTextPopup: Wrong password.", o);
		Assert.Contains("[popup] SmallTextPopup: The name is too short.", o);
		Assert.Contains("[popup] SmallTextPopup: Please enter a valid e-mail.", o);
		Assert.Contains("[popup] SmallTextPopup: The password is too short.", o);
		Assert.Contains("[popup] SmallTextPopup: Your account has been updated.", o);
		Assert.Equal("_02MainMenu", Screens(o).Last());
	}

	[Fact]
	public void ChallengeList()
	{
		// The list is first cached while signed out; signing in asks for it again.
		var o = Run("wait 2; press PlayButton; wait 3; key Escape; " + SignInDemo + "; press ToastOKButton; wait 1; press PlayButton; wait 3; press Dot(Clone); wait 1; look; press PrizeButton; wait 2; look; press TextOKButton; wait 1; press RulesButton; wait 1; press TextOKButton; press League1; look; press ToastOKButton; wait 1; press ToastOKButton; wait 1; key Escape; press HallOfFameButton; wait 3; look");
		Assert.Contains("screen: _03SelectChallenge", o);
		// "[locked]" comes from Gala Night, whose prerequisite the demo account does not own, as
		// the server's PrerequisitesMet requires.
		foreach (var t in new[] { "Champions Cup", "City Derby", "Gala Night", "Quarter final", "Play to compete", "[locked]" }) Assert.Contains(t, o);
		Assert.Contains("[popup] Toast: New league | The Quarter final has started in Champions Cup!", o);
		Assert.Contains("[popup] TextPopup: Prize | A home shirt signed by the whole first team", o);
		Assert.Contains("[prize image]", o); // downloaded and shown in the open popup
		Assert.Contains("[popup] TextPopup: Challenge rules | Play as often as you like", o);
		// This takes everything from the last "screen:" on, which is the Hall of Fame look.
		var hof = o.Substring(o.LastIndexOf("screen:"));
		Assert.StartsWith("screen: _04HallOfFame", hof);
		// The server lists winners only once a challenge's last round has ended. It takes as many
		// from the top of that round's ranking as the round's qualifying number.
		Assert.Contains("Winter Classic | The winner is Demo Player", hof);
		Assert.Contains("[winner]", hof);
		Assert.DoesNotContain("City Derby", hof); // running challenges stay in the other list
		Assert.Contains("[popup] Toast: You won! | You won Signed ball in Winter Classic!", o);
		// Rival Two qualified in Winter Classic's first league, not in its second: that one shows its share again.
		var share = Run(SignInDemo.Replace("demo@example.com", "rival2@example.com").Replace("demo1234", "rival2345") + "; press HallOfFameButton; wait 3; press League1; press League2; look");
		Assert.Contains("Your best: | 30 000 | Rival Two | 93.7%", share);
	}

	[Fact]
	public void UnlockChallenge()
	{
		// The list: Champions Cup, City Derby, Spring Trophy, Gala Night (locked, 600 tokens).
		const string ToGala = "; press PlayButton; wait 3; press ToastOKButton; wait 1; press ToastOKButton; wait 1; press ChallengeRight; press ChallengeRight; press ChallengeRight; wait 1; look; press BuyChallengeButton; wait 1";
		var o = Run(SignInDemo + ToGala + "; press SmallChoiceB; wait 3; look");
		Assert.Contains("Unlock for | 600", o);
		Assert.Contains("[popup] SmallChoicePopup: Unlock Gala Night? | No | Yes", o);
		Assert.Contains("Purchase of item 'pass-gala' succeeded", o);
		// Once buyitems has added pass-gala to the owned items, PrerequisitesMet holds for Gala
		// Night, so no later look shows it locked.
		Assert.DoesNotContain("[locked]", o.Substring(o.IndexOf("succeeded")));
		// A new account's 500 tokens are too few: the get-tokens screen opens.
		Assert.Equal("_07GetTokens", Screens(Run(SignUp(NewEmail()) + ToGala + "; look")).Last());
	}

	[Fact]
	public void SelectPlayer()
	{
		var save = Save();
		// Tokens go from 500 to 200 after Winger's 300. The Striker's 600 is then more than the
		// wallet, so its buy press opens the get-tokens screen, and Escape returns to the main
		// menu.
		var o = Run(SignUp(NewEmail()) + "; press PlayersButton; wait 2; press ToastOKButton; wait 1; look; press PlayerRight; wait 1; look; press BuyPlayerButton; wait 1; press SmallChoiceB; wait 2; press ToastOKButton; wait 1; press ChoosePlayer; press PlayerRight; wait 1; look; press BuyPlayerButton; wait 1; look; key Escape; wait 1; look", save);
		Assert.Contains("[popup] Toast: Player unlocked | Rookie is now yours!", o); // free, unlocked from the points
		Assert.Contains("Winger | Strong and powerful. | 0 / 100 | points to unlock", o);
		Assert.Contains("Buy for | 300 | < | >", o);
		Assert.Contains("[popup] SmallChoicePopup: Unlock Winger? | No | Yes", o);
		Assert.Contains("[popup] Toast: Player unlocked | Winger is now yours!", o);
		Assert.Contains("Striker | Precise and calm. | 0 / 300 | points to unlock", o);
		Assert.Contains("Buy for | 600", o); // 200 tokens left: get tokens instead
		Assert.Equal(new[] { "_05SelectPlayer", "_05SelectPlayer", "_05SelectPlayer", "_07GetTokens", "_02MainMenu" }, Screens(o));
		Assert.Contains("Tokens: | 200", o);
		// This is a new run with the same save directory. The (.*\n)* lets any lines lie between
		// the Gameplay scene and the texts line naming Winger.
		Assert.Matches(@"scene: Gameplay\n(.*\n)*texts: .*\| Winger \|", Run("wait 2; press PracticeButton; press BoostPlay; wait 1; press SkipTutorialButton; wait 3; look", save)); // the chosen player plays after a restart
	}

	[Fact]
	public void WalletAndTitle()
	{
		var o = Run(SignInDemo + "; look");
		Assert.Contains("[popup] Toast: New title | You are now a Supporter!", o);
		Assert.Matches(@"Tokens: \| \d+ ", o);
		// Only the last look is checked for a zero balance, so the wallet must have loaded by
		// then.
		Assert.DoesNotContain("Tokens: | 0 ", o.Substring(o.LastIndexOf("screen:")));
	}

	[Fact]
	public void GetTokens()
	{
		// This run never calls TestPayNextPurchase, so the credits_500 purchase stays unpaid and
		// the store error shows. The five-second wait lets it clear.
		var o = Run(SignUp(NewEmail()) + "; press TokensButton; wait 2; look; press ProductButton(Clone); wait 1; look; wait 5; look; press VideoButton; wait 1");
		Assert.Contains("credits_500", o);
		Assert.DoesNotContain("credits_old", o);
		Assert.Contains("Google billing: purchase of credits_500 not paid", o);
		Assert.Contains("The store could not be reached. unpaid", o);
		Assert.DoesNotContain("could not be reached", o.Substring(o.LastIndexOf("scene:"))); // back on the products
		Assert.DoesNotContain("IMPACT", o); // no campaign: no video shows
	}

	[Fact]
	public void Notifications()
	{
		var email = NewEmail();
		// ChoiceB is the "Yes" of the notifications question and sets the tag to 1. SignInDemo
		// answers with ChoiceA, hence the 0 below.
		var o = Run("wait 2; press MenuSignUp; press TermsButton; type SignUpName Tester; type SignUpEmail " + email + "; type SignUpEmail2 " + email + "; type SignUpPassword secret1; press SignUpButton; wait 2; press ChoiceB; wait 2");
		Assert.Contains("[popup] ChoicePopup: Notifications | Do you want notifications about new challenges and results? | No | Yes", o);
		Assert.Contains("Pushwoosh: tag WantsNotification = 1", o);
		var no = Run(SignInDemo);
		Assert.Contains("Pushwoosh: tag WantsNotification = 0", no);
		Assert.Contains("[popup] TextPopup: Notifications off", no);
	}

	[Fact]
	public void Language()
	{
		// A device set to German: the game offers English and French, so the first run asks.
		var save = Save();
		// The last argument is the device locale. French is picked later in the same run through
		// Settings.
		var o = Play.Run(mServer.URL, "wait 3; look; press LanguageClose; press PlayButton; wait 3; press RulesButton; wait 1; press TextOKButton; key Escape; press SettingsButton; press LanguageButton; wait 1; press French; wait 1; press LanguageClose; key Escape; look".Split("; "), save, "de_DE.UTF-8");
		// Only the output before the first "scene:" is searched. This is the popup of the first
		// start, not the one LanguageButton opens later. "(chosen)" marks English.
		Assert.Contains("[popup] LanguagePopup: Language | Close | English | (chosen) | French", o.Substring(0, o.IndexOf("scene:")));
		Assert.Contains("Swipe each arrow in its direction as it lights up.", o);
		Assert.Contains("[popup] TextPopup: Challenge rules", o); // the content host's text wins over the file's "Rules"
		var after = o.Substring(o.LastIndexOf("screen:"));
		Assert.Contains("Glissez chaque flèche dans sa direction.", after);
		Assert.Contains("Practice", after); // no French text: English
		// The synced texts are kept: the next start has them while the content host can't be reached.
		var cached = Play.Run(mServer.URL, "wait 3; press PlayButton; wait 3; press RulesButton; wait 1".Split("; "), save, "de_DE.UTF-8", "http://localhost:1/");
		Assert.Contains("[popup] TextPopup: Challenge rules", cached);
	}

	[Fact]
	public void SoundToggle()
	{
		// The first look follows the first press and the second look the second press, so the
		// label goes and comes back.
		var o = Run("wait 2; press SoundButton; look; press SoundButton; look");
		var looks = o.Split("scene: ");
		Assert.Contains("Sound off", looks[^2]);
		Assert.DoesNotContain("Sound off", looks[^1]);
	}

	[Fact]
	public void PopupsAndNavigation()
	{
		// The first Escape is pressed while a toast is open. The settings screen is left with
		// Escape before practice starts.
		var o = Run(SignInDemo + "; press PlayButton; wait 3; key Escape; look; press ToastOKButton; wait 1; look; press ToastOKButton; wait 1; press ToastOKButton; wait 1; key Escape; press SettingsButton; key Escape; look; press PracticeButton; press BoostPlay; wait 1; look; wait 2; look");
		Assert.Contains("[popup] SpinnerPopup:", o);
		Assert.True(Regex.Matches(o, Regex.Escape("[popup] Toast:")).Count >= 2);
		var screens = Screens(o);
		Assert.Equal("_03SelectChallenge", screens[0]); // back closes the toast first
		Assert.Equal("_02MainMenu", screens[2]);
		Assert.Contains("scene: Gameplay", o);
		// Escape on the main menu of a fresh start quits the game.
		Assert.Contains("[Quit]", Run("wait 2; key Escape"));
	}

	[Fact]
	public void Settings()
	{
		// There are three looks: the settings as opened, after the tutorial toggle with quality
		// moved up and down, and after toggling the tutorial back.
		var o = Run("wait 2; press SettingsButton; look; press TutorialButton; press QualityUp; press QualityDown; look; press TutorialButton; look");
		var looks = o.Split("scene: ");
		Assert.Contains("Low | Medium | High | Tutorial: on", looks[^3]);
		Assert.DoesNotContain("Tutorial: on", looks[^2]);
		Assert.Contains("Tutorial: on", looks[^1]);
		Assert.DoesNotContain("Exception", o);
	}

	[Fact]
	public void About()
	{
		var o = Run("wait 2; press AboutButton; wait 5; look; swipe 10 10 10 10; look");
		Assert.Equal(new[] { "_14About", "_02MainMenu" }, Screens(o));
		Assert.Contains("Thanks for playing!", o);
		Assert.DoesNotContain("Exception", o);
	}

	[Fact]
	public void DeveloperTools()
	{
		// After the developer GUI presses, "Clear Prefs" and "Log Out" must leave the game signed
		// out with no exception printed.
		var o = Run(SignInDemo + "; wait 4; gui 1: (1280.0, 720.0); gui 1: Confetti; key Menu; gui Clear Prefs; gui Log Out; wait 6; look");
		Assert.Matches("(?m)^50$", o); // TestPriceGet
		Assert.Contains("Sign up", o.Substring(o.LastIndexOf("screen:")));
		Assert.DoesNotContain("Exception", o);
	}

	// Only a test's own calls may open a Facebook session or pay a purchase: this one runs
	// the start in this process, its assemblies loaded apart so that their static state stays its own.
	class Apart : AssemblyLoadContext
	{
		/// <summary>
		/// The second argument makes the context collectible, which the Unload in finally needs.
		/// </summary>
		public Apart() : base("start", true) { }
		protected override Assembly Load(AssemblyName name)
		{
			// Only these three assemblies get a fresh copy from the test folder. Returning null
			// sends every other assembly to the default context, so the framework and xUnit stay
			// shared.
			return name.Name is "Engine" or "Game" or "Example" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	[Fact]
	public void TestHooks_FacebookLinkPaidPurchase()
	{
		var apart = new Apart();
		var engine = apart.LoadFromAssemblyName(new AssemblyName("Engine"));
		var start = apart.LoadFromAssemblyName(new AssemblyName("Example")).GetType("Start");
		// Finds the first public method with that name and argument count, and calls it as static
		// with a null target.
		object Call(Type type, string method, params object[] args) { return type.GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args); }
		void Do(string actions) { foreach (var a in actions.Split("; ")) Call(start, "Do", a); }
		var old = Console.Out;
		var w = new StringWriter();
		// The game's log goes to the console and is caught here. The finally restores the console
		// and unloads the context even when a step throws.
		Console.SetOut(w);
		try
		{
			Call(start, "Begin", mServer.URL, Save());
			Do("wait 2; press MenuSignUp; press HaveAccount; press SignInFacebook; wait 1; " + Dismiss + "; press NoAccount");
			// The Facebook token is the e-mail of an existing account, so the server's
			// createuserfb answers EmailExists.
			Call(engine.GetType("FacebookAndroid"), "TestOpenSession", "rival2@example.com", null);
			// ChoiceB opens sign-in with the e-mail filled in. Signing in then links the token:
			// the later loginfb finds the account only by its Fb field, which linkaccountfb sets.
			Do("press TermsButton; press SignUpFacebook; wait 2; press ChoiceB; wait 1; look; type SignInPassword rival2345; press SignInButton; wait 2; press ChoiceA; wait 1; look; press TokensButton; wait 2");
			// Marks the next purchase as paid, so the server's addcreditsandroid adds the
			// product's credits.
			Call(engine.GetType("GoogleIAB"), "TestPayNextPurchase");
			// After log out, the Facebook sign-in reaches the linked account through loginfb.
			Do("press ProductButton(Clone); wait 3; key Escape; wait 1; key Escape; wait 1; gui Log Out; wait 6; press MenuSignUp; press HaveAccount; press SignInFacebook; wait 2; press ChoiceA; wait 1; press MenuProfile; wait 2; look");
		}
		finally
		{
			Console.SetOut(old);
			apart.Unload();
		}
		var o = w.ToString();
		Assert.Contains("[popup] ChoicePopup: Link accounts | An account with this e-mail already exists.", o);
		// Only the sign-up goes: the failed sign-in before the session left no callback to ask to link again.
		Assert.DoesNotMatch("screen: _12SignIn\npopups: [^\n]*ChoicePopup", o);
		Assert.Equal(new[] { "_12SignIn", "_02MainMenu", "_11Account" }, Screens(o));
		Assert.Contains("rival2@example.com", o); // the e-mail filled in
		Assert.Contains("[popup] Notification: You received 500 tokens!", o);
		// Signed in with Facebook after a log out, the profile is the Facebook view.
		Assert.Contains("texts: Update from Facebook", o.Substring(o.LastIndexOf("screen:")));
	}
}
