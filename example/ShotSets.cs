// FOR THE MENU SCENE: the boost screen's shot sets, as prefab assets (kept across scene loads, as Unity keeps
// assets), so the Gameplay scene can still read them after the menu is gone. Wire BoostPlayerManager with
//   mPracticeSession = ShotSets.Practice; mLeagueSessions = ShotSets.Leagues;   (one per League, by value)
// Every set: 3 shots; arrows appear 1 s apart and live 2 s; the perfect swipe is 1.5 s into an arrow's life.
using System.Linq;
using UnityEngine;
using static ArrowDirection;

public static class ShotSets
{
	static GameSessionData sPractice;
	static GameSessionData[] sLeagues;

	public static GameSessionData Practice { get { return sPractice ??= Session("PracticeSession", 0, new[] { Right, Up, Left }, new[] { Up, Right, Down }, new[] { Left, UpRight, Right }); } }

	public static GameSessionData[] Leagues
	{
		get
		{
			return sLeagues ??= new[]
			{
				Session("QualifyingSession", 0, new[] { Right, Up, Left }, new[] { Up, Down, Right }, new[] { Left, Right, Up }),
				Session("QuarterFinalSession", 1, new[] { Up, Right, Down, Left }, new[] { Right, Left, Up, Down }, new[] { UpRight, DownLeft, Up, Right }),
				Session("SemiFinalSession", 2, new[] { Right, DownRight, Up, UpLeft }, new[] { Left, Up, Right, Down }, new[] { Up, UpRight, Right, DownRight }),
				Session("FinalSession", 3, new[] { Up, Right, Down, Left, Up }, new[] { Right, UpLeft, DownRight, Left, Up }, new[] { UpRight, Left, Down, Right, Up }),
			};
		}
	}

	static GameSessionData Session(string name, int round, params ArrowDirection[][] shots)
	{
		var go = Host.Prefab(name);
		return Build.Add<GameSessionData>(go, s =>
		{
			s.mRoundNumber = round;
			s.mShots = shots.Select((d, i) => Build.Child<GameDataSet>(go, "Shot" + (i + 1), g => { g.mDirections = d; g.mArrowLifetime = 2f; g.mArrowDispatchDelay = 1f; })).ToArray();
		});
	}
}
