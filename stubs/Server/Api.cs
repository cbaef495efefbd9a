// Stand-in for the game's server: the state (accounts, tokens, sessions, scores) and one answer per call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static class Api
{
	class Item { public string Id, Kind; public long Credits, Points; }
	class Round { public string Name, Type; public double Start, Hours; public long Qualifying; }
	class Challenge { public string Id, Name, Image, Rules; public string[] Prizes, Prerequisites; public Round[] Rounds; }
	class MarketItem { public string MarketId; public long IGCWorth; public bool Disabled, OnceOnly; }
	class Account
	{
		public string Id, Email, Password, DisplayName, Fb;
		public long Credits = 500, Points;
		public double TitleScore;
		public HashSet<string> Owned = new(), Orders = new(), Bought = new();
		public Dictionary<string, double> Scores = new();
		public List<DateTime> Starts = new();
		public DateTime Rewarded;
	}
	class Session { public Account Player; public Challenge Challenge; public int Round; public bool Done; public List<string> Items = new(); }
	class Data { public Item[] Items; public Challenge[] Challenges; public MarketItem[] MarketItems; public List<Account> Accounts; }

	public static string ApiKey;
	public static long VersionId;
	static readonly DateTime Start = DateTime.UtcNow;
	static Data D;
	static readonly Dictionary<string, Account> Tokens = new();
	static readonly Dictionary<string, Session> Sessions = new();
	static readonly string[] NeedToken = { "accountinfo", "changeaccountinfo", "startgame", "submitscore", "getcredits", "buyitems", "buyitemswithpoints", "addcreditsandroid", "gettitlescore", "subscribenotifications", "unsubscribenotifications", "getuserid" };
	static readonly string[] MayToken = { "listchallenges", "listchallengeids", "getchallengedetails", "getprices", "listmarketitems" };

	public static void Load(string file)
	{
		D = JsonSerializer.Deserialize<Data>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
	}

	static Dictionary<string, object> Answer(string result, params (string, object)[] pairs)
	{
		var d = new Dictionary<string, object> { ["Result"] = result };
		foreach (var (k, v) in pairs)
			d[k] = v;
		return d;
	}

	static Dictionary<string, object> Ok(params (string, object)[] pairs) => Answer("Success", pairs);

	public static Dictionary<string, object> Handle(string name, JsonObject q, string host)
	{
		string S(string k) => q[k] is JsonValue v && v.TryGetValue(out string s) ? s : null;
		double N(string k) => q[k] is JsonValue v && v.TryGetValue(out double n) ? n : double.NaN;
		List<string> L(JsonNode n) => n is JsonArray a ? a.Select(x => (string)x).ToList() : new List<string>();
		Account ByEmail(string e) => D.Accounts.FirstOrDefault(x => string.Equals(x.Email, e, StringComparison.OrdinalIgnoreCase));
		string email = S("Email"), fb = S("FbAccessToken"), token = S("TokenId") ?? "";
		Tokens.TryGetValue(token, out Account a);

		if (S("ApiKey") != ApiKey)
			return Answer("IncorrectApiKey");
		if ((name == "initgame" || name == "startgame" || q["VersionId"] != null) && N("VersionId") != VersionId)
			return Answer("IncorrectVersionId");
		if (a == null && (NeedToken.Contains(name) || (MayToken.Contains(name) && token != "")))
			return Answer("InvalidTokenId");

		switch (name)
		{
		case "initgame":
			return Ok();
		case "login":
			a = ByEmail(email);
			return a != null && a.Password == S("Password") ? SignedIn(a) : Answer("IncorrectCredentials");
		case "loginfb":
			a = D.Accounts.FirstOrDefault(x => !string.IsNullOrEmpty(fb) && x.Fb == fb);
			return a != null ? SignedIn(a) : Answer("IncorrectCredentials");
		case "linkaccountfb":
			a = ByEmail(email);
			if (a == null || a.Password != S("Password") || string.IsNullOrEmpty(fb))
				return Answer("IncorrectCredentials");
			if (D.Accounts.Any(x => x != a && x.Fb == fb))
				return Answer("UserExists");
			a.Fb = fb;
			return SignedIn(a);
		case "createuser":
			if (ByEmail(email) != null)
				return Answer("UserExists");
			return SignedIn(NewAccount(email, S("Password"), S("DisplayName"), null));
		case "createuserfb":
			if (string.IsNullOrEmpty(fb))
				return Answer("IncorrectCredentials");
			if (D.Accounts.Any(x => x.Fb == fb))
				return Answer("UserExists");
			// No Facebook here: the token stands for the Facebook user, and a token that is an e-mail is its e-mail.
			email = fb.Contains('@') ? fb : fb + "@facebook.example";
			if (ByEmail(email) != null)
				return Answer("EmailExists", ("Email", email));
			return SignedIn(NewAccount(email, null, email.Split('@')[0], fb));
		case "initiatepasswordreset":
			return ByEmail(email) != null ? Ok() : Answer("IncorrectCredentials");
		case "accountinfo":
			return Ok(("DisplayName", a.DisplayName), ("Email", a.Email));
		case "changeaccountinfo":
			if (a.Password != S("Password"))
				return Answer("IncorrectPassword");
			if (email != null && ByEmail(email) is Account other && other != a)
				return Answer("EmailAddressInUse");
			a.DisplayName = S("DisplayName") ?? a.DisplayName;
			a.Email = email ?? a.Email;
			a.Password = S("NewPassword") ?? a.Password;
			return Ok(("DisplayName", a.DisplayName), ("Email", a.Email), ("Credits", a.Credits), ("Points", a.Points), ("SupporterTitleScore", a.TitleScore));
		case "changeaccountinfofb":
			a = D.Accounts.FirstOrDefault(x => !string.IsNullOrEmpty(fb) && x.Fb == fb);
			return a == null ? Answer("IncorrectCredentials") : Ok(("DisplayName", a.DisplayName), ("Email", a.Email));
		case "listchallengeids":
			return Ok(("ChallengeIds", D.Challenges.Select(c => c.Id).ToList()));
		case "getchallengedetails":
			return Ok(("ChallengeDetails", L(q["ChallengeIds"]).Select(id => D.Challenges.FirstOrDefault(c => c.Id == id)).Where(c => c != null).Select(c => Details(c, a, host)).ToList()));
		case "listchallenges":
			return Ok(("Challenges", D.Challenges.Select(c => Details(c, a, host)).ToList()));
		case "startgame":
		{
			var c = D.Challenges.FirstOrDefault(x => x.Id == S("ChallengeId"));
			int round = -1;
			if (S("ChallengeId") != null)
			{
				if (c == null)
					return Answer("InvalidChallengeId");
				if (!PrerequisitesMet(c, a))
					return Answer("PrerequisitesNotMet");
				round = Array.FindIndex(c.Rounds, r => At(r.Start) <= DateTime.UtcNow && DateTime.UtcNow < At(r.Start + r.Hours));
				if (round < 0 || Status(c, round, a) != "CanPlay")
					return Answer("ChallengeNotActive");
			}
			// Form: how active the player was, one tenth for each game started in the last week.
			a.Starts.RemoveAll(t => t < DateTime.UtcNow.AddDays(-7));
			double form = Math.Min(1.0, a.Starts.Count / 10.0);
			a.Starts.Add(DateTime.UtcNow);
			string id = Guid.NewGuid().ToString("N");
			Sessions[id] = new Session { Player = a, Challenge = c, Round = round };
			return Ok(("SessionId", id), ("Form", form));
		}
		case "submitscore":
		{
			if (!Sessions.TryGetValue(S("SessionId") ?? "", out var s) || s.Player != a || s.Done)
				return Answer("InvalidSessionId");
			double score = Math.Max(0, N("Score"));
			s.Done = true;
			if (s.Challenge != null)
			{
				string key = s.Challenge.Id + "/" + s.Round;
				a.Scores[key] = Math.Max(score, a.Scores.GetValueOrDefault(key));
			}
			// One point (and title score) for each thousand scored; the first game of a day earns 25 credits.
			long gained = (long)(score / 1000);
			a.Points += gained;
			a.TitleScore += gained;
			if (a.Rewarded < DateTime.UtcNow.Date)
			{
				a.Rewarded = DateTime.UtcNow.Date;
				a.Credits += 25;
			}
			return Ok(("Points", a.Points), ("SupporterTitleScore", a.TitleScore), ("Credits", a.Credits));
		}
		case "getcredits":
			return Ok(("Credits", a.Credits), ("Points", a.Points));
		case "gettitlescore":
			return Ok(("TitleScore", a.TitleScore));
		case "getuserid":
			return Ok(("UserId", a.Id));
		case "getprices":
			return Ok(("Prices", D.Items.Select(i => new Dictionary<string, object> { ["ItemId"] = i.Id, ["Price"] = i.Credits, ["PointsPrice"] = i.Points }).ToList()),
				("OwnedItems", a == null ? new List<string>() : a.Owned.ToList()));
		case "buyitems":
		case "buyitemswithpoints":
		{
			bool points = name == "buyitemswithpoints";
			Dictionary<string, object> Left(string result) => Answer(result, ("CreditsLeft", a.Credits), ("PointsLeft", a.Points));
			var items = L(q["Items"]).Select(id => D.Items.FirstOrDefault(i => i.Id == id)).ToList();
			Sessions.TryGetValue(S("GameSessionId") ?? "", out var s);
			bool perSession(Item i) => i.Kind == "Boost" || i.Kind == "Retry";
			if (items.Count == 0 || items.Contains(null))
				return Left("InvalidItemId");
			if (items.Any(perSession) && (s == null || s.Player != a || s.Done))
				return Left("InvalidSessionId");
			if (items.Any(i => !perSession(i) && a.Owned.Contains(i.Id)))
				return Left("ItemAlreadyPurchased");
			long price = items.Sum(i => points ? i.Points : i.Credits);
			if (N("ExpectedPriceToPay") != price)
				return Left("IncorrectPrice");
			if ((points ? a.Points : a.Credits) < price)
				return Left(points ? "NotEnoughPoints" : "NotEnoughCredits");
			if (points)
				a.Points -= price;
			else
				a.Credits -= price;
			foreach (var i in items)
				if (perSession(i))
					s.Items.Add(i.Id);
				else
					a.Owned.Add(i.Id);
			return Left("Success");
		}
		case "listmarketitems":
			return Ok(("MarketItems", D.MarketItems.Select(m => new Dictionary<string, object> { ["MarketId"] = m.MarketId, ["IGCWorth"] = m.IGCWorth, ["Disabled"] = m.Disabled || (m.OnceOnly && a != null && a.Bought.Contains(m.MarketId)), ["OnceOnly"] = m.OnceOnly }).ToList()));
		case "addcreditsandroid":
		{
			// Google is not reached: the signed purchase data must name a listed product worth the credits asked
			// for, and its order counts once.
			string signed = (q["VerificationData"] as JsonObject)?["SignedData"]?.GetValue<string>() ?? "";
			var purchase = signed.StartsWith("{") ? JsonNode.Parse(signed) as JsonObject : null;
			var m = D.MarketItems.FirstOrDefault(x => x.MarketId == (string)purchase?["productId"]);
			string order = (string)purchase?["orderId"] ?? signed;
			if (m == null || m.Disabled || (m.OnceOnly && a.Bought.Contains(m.MarketId)) || m.IGCWorth != N("Credits") || a.Orders.Contains(order))
				return Answer("InvalidPurchase");
			a.Orders.Add(order);
			a.Bought.Add(m.MarketId);
			a.Credits += m.IGCWorth;
			return Ok(("Credits", a.Credits), ("SupporterTitleScore", a.TitleScore));
		}
		case "subscribenotifications":
		case "unsubscribenotifications":
			if (string.IsNullOrEmpty(S("DeviceId")))
				return Answer("InvalidDeviceId");
			return Ok();
		}
		return Answer("UnknownRequest");
	}

	static Dictionary<string, object> SignedIn(Account a)
	{
		string token = Guid.NewGuid().ToString("N");
		Tokens[token] = a;
		return Ok(("TokenId", token), ("UserId", a.Id), ("DisplayName", a.DisplayName), ("Email", a.Email), ("Credits", a.Credits), ("Points", a.Points), ("SupporterTitleScore", a.TitleScore));
	}

	static Account NewAccount(string email, string password, string name, string fb)
	{
		var a = new Account { Id = "u" + (D.Accounts.Count + 1), Email = email, Password = password, DisplayName = name, Fb = fb };
		D.Accounts.Add(a);
		return a;
	}

	static DateTime At(double hours) => Start.AddHours(hours);

	static string Date(double hours) => At(hours).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

	static bool PrerequisitesMet(Challenge c, Account a) => c.Prerequisites.All(p => a != null && a.Owned.Contains(p));

	// Best score of each player in a round, highest first (one division per round).
	static List<(Account, double)> Ranking(Challenge c, int round) =>
		D.Accounts.Where(x => x.Scores.ContainsKey(c.Id + "/" + round)).Select(x => (x, x.Scores[c.Id + "/" + round])).OrderByDescending(x => x.Item2).ToList();

	static bool Qualified(Challenge c, int round, Account a) => round == 0 || Ranking(c, round - 1).Take((int)c.Rounds[round - 1].Qualifying).Any(x => x.Item1 == a);

	static string Status(Challenge c, int round, Account a)
	{
		var r = c.Rounds[round];
		return DateTime.UtcNow >= At(r.Start + r.Hours) ? "Ended" : Qualified(c, round, a) ? "CanPlay" : "NotQualified";
	}

	static Dictionary<string, object> Entry((Account, double) e) => new() { ["DisplayName"] = e.Item1.DisplayName, ["Score"] = e.Item2 };

	static Dictionary<string, object> Details(Challenge c, Account a, string host)
	{
		var rounds = new List<object>();
		for (int i = 0; i < c.Rounds.Length; i++)
		{
			var r = c.Rounds[i];
			var round = new Dictionary<string, object> { ["Name"] = r.Name, ["Type"] = r.Type, ["StartDate"] = Date(r.Start), ["EndDate"] = Date(r.Start + r.Hours), ["QualifyingPlayers"] = r.Qualifying };
			if (a != null)
			{
				Dictionary<string, object> division = null;
				if (At(r.Start) <= DateTime.UtcNow)
				{
					var ranking = Ranking(c, i);
					division = new() { ["Status"] = Status(c, i, a), ["DivisionNumber"] = 1 };
					if (ranking.Count > 0)
					{
						division["HighestScore"] = ranking[0].Item2;
						division["HighestPlayerName"] = ranking[0].Item1.DisplayName;
						division["LowestQualifying"] = Entry(ranking[Math.Min(ranking.Count, (int)r.Qualifying) - 1]);
					}
					if (a.Scores.TryGetValue(c.Id + "/" + i, out double own))
						division["Score"] = own;
				}
				round["Division"] = division;
			}
			rounds.Add(round);
		}
		var last = c.Rounds[^1];
		bool ended = At(last.Start + last.Hours) <= DateTime.UtcNow;
		return new Dictionary<string, object>
		{
			["ChallengeId"] = c.Id, ["Name"] = c.Name, ["Rules"] = c.Rules,
			["Prizes"] = c.Prizes.Append(host + "/img/" + c.Image).ToList(),
			["StartDate"] = Date(c.Rounds[0].Start), ["EndDate"] = Date(last.Start + last.Hours), ["Rounds"] = rounds,
			["WinnerScores"] = ended ? Ranking(c, c.Rounds.Length - 1).Take((int)last.Qualifying).Select(Entry).ToList() : new List<Dictionary<string, object>>(),
			["Prerequisites"] = c.Prerequisites, ["PrerequisitesMet"] = PrerequisitesMet(c, a)
		};
	}
}
