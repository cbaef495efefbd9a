// One test per gameplay job (practice, challenge, and the gameplay parts of sound, navigation and tutorial): the
// start run with typed actions against the server stand-in, checking what the user sees. Swipes: screen 800x480, y grows
// upwards; each arrow is perfect 1.5 s into its 2 s life, the arrows of a shot come 1 s apart.
using System;
using System.IO;
using System.Linq;
using Xunit;

[Collection("server")]
public class GameplayJobsTests
{
	readonly Server mServer;

	public GameplayJobsTests(Server server) { mServer = server; }

	const string Up = "400 140 400 340", Right = "300 240 500 240", Left = "500 240 300 240", UpLeft = "500 140 300 340", UpRight = "300 140 500 340";
	const string Practice = "wait 2; press PracticeButton; press BoostPlay; wait 1; press SkipTutorialButton";

	// A shot: its kick-off, then one swipe per arrow, then the launch and the summary.
	static string Shot(params string[] swipes) { return "wait 3; swipe " + string.Join("; wait 0.8; swipe ", swipes) + "; wait 5"; }

	string Run(string actions, string save = null) { return Play.Run(mServer, actions.Split("; "), save); }

	static string Last(string output) { return output.Substring(output.LastIndexOf("scene:")); }

	static string Clean(string output) { return string.Join("\n", output.Split('\n').Where(l => l.StartsWith("Error") || l.StartsWith("Exception") || l.StartsWith("no control"))); }

	[Fact]
	public void PracticeGame()
	{
		var save = Directory.CreateTempSubdirectory("save").FullName;
		var o = Run(Practice + "; " + Shot(Up) + "; look; press NextShotButton; " + Shot(Right, Up) + "; press NextShotButton; " + Shot(Left, Up, Right) + "; look; press MainMenuButton; wait 2; look", save);
		Assert.Contains("Flawless!", o);
		Assert.Contains("fxIndex will return as:", o); // the goal's final shot effect
		Assert.Contains("Goal! | Practice | shot 1: goal | shot 2: next", o);
		var summary = o.Substring(o.LastIndexOf("Good game!"));
		Assert.StartsWith("Good game! | Practice | shot 1: goal | shot 2: goal | shot 3: goal | Previous shots", summary);
		string total = summary.Split(" | ")[summary.Split(" | ").ToList().IndexOf("Total") + 1].Replace(" ", "");
		var prefs = File.ReadAllText(Path.Combine(save, "playerprefs.txt"));
		Assert.Contains("HScore0\t" + total + "|Practice|", prefs);
		Assert.DoesNotContain("HScore1\t" + total, prefs); // entered once, though the game is left from its summary
		Assert.StartsWith("scene: Menu\nscreen: _02MainMenu", Last(o));
		Assert.Equal("", Clean(o));
	}

	[Fact]
	public void ChallengeGame()
	{
		string mail = "g" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
		var o = Run("wait 2; press MenuSignUp; press TermsButton; type SignUpName Striker; type SignUpEmail " + mail + "; type SignUpEmail2 " + mail
			+ "; type SignUpPassword secret1; press SignUpButton; wait 2; press ChoiceA; wait 1; press SmallTextOKButton; wait 1; press TextOKButton; wait 1; press ToastOKButton; wait 1"
			+ "; press PlayButton; wait 3; press ToastOKButton; wait 1; press GoButton; press Boost_energydrink; press BoostPlay; wait 2; press SkipTutorialButton"
			+ "; press AbortButton; wait 0.5; look; press SmallChoiceA; wait 9; look; press RetryButton; " + Shot(Up, Right)
			+ "; press NextShotButton; " + Shot(UpLeft, UpRight, Up) + "; press NextShotButton; " + Shot(Left, Right) + "; wait 3.5; press ToastOKButton; wait 1; press ToastOKButton; wait 1; look; press ChallengesButton; wait 1; press SmallChoiceB; wait 3; look; press ToastOKButton; wait 1; key Escape; wait 1; look");
		Assert.Contains("[popup] SmallChoicePopup: Leave the game? | The game ends here.", o);
		Assert.Contains("screen: _08Retry", o);
		Assert.Contains("Missed! Retry the shot for | 50 | shot 1: miss", o);
		Assert.Contains("Good game! | City Derby | Qualifying | shot 1: goal | shot 2: goal | shot 3: goal", o);
		// The toasts queued behind the tokens notification each show in turn.
		Assert.Contains("[popup] Toast: New title | You are now a Fan!\n[popup] Toast: Daily reward | You received 25 tokens.\n[popup] Toast: Personal highscore | You set a new personal highscore!", o);
		Assert.Contains("[popup] SmallChoicePopup: Back to the challenges?", o);
		Assert.Contains("scene: Menu\nscreen: _03SelectChallenge", o);
		Assert.Matches("Your best: \\| [1-9]", o); // the list asks for the details again after the score is submitted
		Assert.Contains("Tokens: | 445", Last(o)); // a new account's 500, less the energy drink's 30 and the retry's 50, and the day's first game's 25
		Assert.Equal("", Clean(o));
	}

	[Fact]
	public void SoundInGame()
	{
		// Effects, cartoon sounds and the game's music play through SoundManager and EliasMusicManager without a fault,
		// with the sound on and after the toggle mutes it.
		var on = Run(Practice + "; " + Shot(Up) + "; look; key Escape; key Escape; wait 3; look");
		Assert.Contains("Goal! | Practice", on);
		Assert.Contains("sounds: Ambience, Gameplay", on); // the game's ambience and music; both end in the menu
		Assert.Matches(@"^scene: Menu\n(.*\n)*sounds: \n", Last(on));
		Assert.Equal("", Clean(on));
		var off = Run("wait 2; press SoundButton; wait 1; look; " + Practice + "; " + Shot(Up) + "; look");
		Assert.Contains("Sound off", off);
		Assert.Contains("Goal! | Practice", off);
		Assert.Equal("", Clean(off));
	}

	[Fact]
	public void LoadingScreenAndBack()
	{
		var o = Run("wait 2; press PracticeButton; press BoostPlay; look; wait 1; look; press SkipTutorialButton; key Escape; key Escape; look; wait 2; look");
		Assert.Contains("scene: LoadingScene\nscreen: \npopups: \ntexts: Loading...", o);
		Assert.Contains("scene: Gameplay", o);
		Assert.Contains("scene: LoadingScene", o.Substring(o.IndexOf("scene: Gameplay"))); // back twice: the menu loads
		Assert.StartsWith("scene: Menu\nscreen: _02MainMenu", Last(o));
	}

	[Fact]
	public void Tutorial()
	{
		var save = Directory.CreateTempSubdirectory("save").FullName;
		var on = Run("wait 2; press PracticeButton; press BoostPlay; wait 1; look; press SkipTutorialButton; look; " + Shot(Up) + "; look", save);
		var looks = on.Split("texts: ");
		Assert.Contains("Swipe each arrow the way it points, just as it lights up. | Skip", looks[1]);
		Assert.DoesNotContain("lights up", looks[2]);
		Assert.Contains("Flawless!", on);
		var off = Run("wait 2; press SettingsButton; press TutorialButton; key Escape; press PracticeButton; press BoostPlay; wait 1; look; wait 2.05; swipe " + Up + "; look", save);
		Assert.DoesNotContain("lights up", off);
		Assert.Contains("Flawless!", off);
	}
}
