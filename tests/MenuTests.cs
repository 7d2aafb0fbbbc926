/*
 * Drives the menu scene through Play: each test boots a fresh data folder, optionally seeds a
 * returning player's PlayerPrefs with Saved, runs typed commands such as click, type and wait, and
 * reads labels, sprites and visibility back. Host.Server stands in for the game server: it
 * registers taken nicknames, ranking records and play counts, or stops so requests go unanswered.
 * PlayerPrefs, PlayerData.instance and the booted scene are static state shared across tests, so
 * the assembly disables parallel test runs and every test boots again before it checks anything.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu scene's jobs, driven through the player's UIMain scene as a user would.
public class MenuTests
{
	/// <summary>
	/// Seeds the keys a returning player would have; pass it to Play.Boot so it writes into the new
	/// data folder before the scene loads. With no arguments it stores an empty nickname, five
	/// hearts, no cash and both flags off.
	/// </summary>
	static void Saved(string nick = null, int hearts = 5, int cash = 0, bool unlimited = false, bool sawHowto = false)
	{
		PlayerPrefs.SetString("nickname", nick ?? string.Empty);
		PlayerPrefs.SetInt("heart_count", hearts);
		PlayerPrefs.SetInt("Cash", cash);
		PlayerPrefs.SetInt("unlimite", unlimited ? 1 : 0);
		PlayerPrefs.SetInt("see_firsthowtoplay", sawHowto ? 1 : 0);
	}

	/// <summary>
	/// Gives the five heart sprites and then the count label; for example, three saved hearts read
	/// "heart_full heart_full heart_full heart_empty heart_empty 3".
	/// </summary>
	static string Hearts()
	{
		return string.Join(" ", Enumerable.Range(1, 5).Select(i => Play.Get<UISprite>("MainUI/Heart/Heart" + i).spriteName)) + " " + Play.Text("MainUI/Heart/Count");
	}

	/// <summary>
	/// Gives one ranking row as rank, name, hero icon, CS and time, for example "1 Bob Melee 90
	/// 5:00".
	/// </summary>
	static string Cell(int i)
	{
		string c = "MainUI/Hall/List/Cell" + i + "/";
		return string.Join(" ", Play.Text(c + "Rank"), Play.Text(c + "Name"), Play.Get<UISprite>(c + "HeroIcon").spriteName, Play.Text(c + "CS"), Play.Text(c + "Time"));
	}

	[Fact]
	public void StartUpConnectsAndAnotherServerVersionWarnsWhoseCloseQuits()
	{
		Play.Boot();
		// Half a second lets the client finish connecting before the status is read.
		Play.Do("wait 0.5");
		Assert.Equal(uLink.NetworkStatus.Connected, uLink.Network.status);
		Assert.False(Play.Shown("SubUI/WarringVer"));

		// Booting with another version string makes the warning page appear in place of a normal
		// start, and its Close button asks the engine to quit.
		Play.Boot("0.9.0");
		Play.Do("wait 0.5");
		Assert.Equal("Wrong Version", Play.Text("SubUI/WarringVer/Title"));
		Assert.Equal("Please upgrade the game to the latest version.", Play.Text("SubUI/WarringVer/Message"));
		Play.Do("click SubUI/WarringVer/Close");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void LanguageOpensTheNicknamePageForANewPlayerElseSavesAndTextsFollowIt()
	{
		Play.Boot();
		// With no saved nickname, choosing a language leads straight to the nickname page.
		Play.Do("click SubUI/Language/Eng");
		Assert.False(Play.Shown("SubUI/Language"));
		Assert.True(Play.Shown("SubUI/NickName_input"));

		// A saved nickname skips the nickname page; the chosen language is stored, and the How to
		// Play text then appears in Korean.
		Play.Boot(null, () => Saved("Ann"));
		Play.Do("click SubUI/Language/Kor", "click MainUI/Menu/HowtoPlay");
		Assert.False(Play.Shown("SubUI/NickName_input"));
		Assert.Equal("Korean", PlayerPrefs.GetString("language"));
		Assert.StartsWith("영웅을 고르고", Play.Text("MainUI/HowtoPlay/Desc"));
	}

	[Fact]
	public void AFreeNicknameIsShownSavedAndTheClientReconnects()
	{
		Play.Boot();
		Play.Do("click SubUI/Language/Eng", "type SubUI/NickName_input/Input Ann", "click SubUI/NickName_input/OK", "wait 0.5");
		Assert.Equal("Ann", Play.Text("MainUI/Nick/Name"));
		Assert.False(Play.Shown("SubUI/NickName_input"));
		Assert.Equal("Ann", PlayerPrefs.GetString("nickname"));
		Assert.Equal(uLink.NetworkStatus.Connected, uLink.Network.status);
	}

	[Fact]
	public void AnEmptyNicknameDoesNothingATakenOneWarnsAndNoAnswerIn10SecondsWarns()
	{
		Play.Boot();
		// Registers Bob on the server so that this nickname counts as taken.
		Host.Server.Connected_LastHitServer("Bob");
		// Eleven seconds is longer than the ten-second answer limit, so an empty nickname raises
		// no warning at all and the page stays open.
		Play.Do("click SubUI/Language/Eng", "click SubUI/NickName_input/OK", "wait 11");
		Assert.False(Play.Shown("SubUI/Warring"));
		Assert.True(Play.Shown("SubUI/NickName_input"));

		Play.Do("type SubUI/NickName_input/Input Bob", "click SubUI/NickName_input/OK", "wait 0.5");
		Assert.Equal("Duplicate Nickname", Play.Text("SubUI/Warring/Title"));
		Assert.Equal("This nickname is taken. Please try another one.", Play.Text("SubUI/Warring/Message"));
		// A refused nickname is not kept in the player data.
		Assert.Equal(string.Empty, PlayerData.instance.nickname);

		// With the server stopped there is no answer: 9.5 seconds later there is still no warning,
		// and one more second passes the ten-second limit and shows the unreachable warning.
		Host.Server.Stop();
		Play.Do("click SubUI/Warring/OK", "type SubUI/NickName_input/Input Cid", "click SubUI/NickName_input/OK", "wait 9.5");
		Assert.False(Play.Shown("SubUI/Warring"));
		Play.Do("wait 1");
		Assert.Equal("Cannot Reach the Server", Play.Text("SubUI/Warring/Title"));
	}

	[Fact]
	public void MenuPagesOpenAndBackReturnsAndTheHeaderShowsNickHeartsAndCash()
	{
		Play.Boot(null, () => Saved("Ann", 3, 700));
		Assert.Equal("Ann", Play.Text("MainUI/Nick/Name"));
		Assert.Equal("heart_full heart_full heart_full heart_empty heart_empty 3", Hearts());
		Assert.Equal("700", Play.Text("MainUI/Cash/Value"));
		// Each menu button is named after the page's second path segment, so "SubUI/Store" is
		// opened by "MainUI/Menu/Store"; opening hides the menu and BACK restores it.
		foreach (string page in new string[] { "MainUI/HowtoPlay", "SubUI/Store", "MainUI/Hall" })
		{
			Play.Do("click MainUI/Menu/" + page.Split('/')[1]);
			Assert.True(Play.Shown(page));
			Assert.False(Play.Shown("MainUI/Menu"));
			Play.Do("click " + page + "/BACK");
			Assert.False(Play.Shown(page));
			Assert.True(Play.Shown("MainUI/Menu"));
		}

		// Unlimited play fills all five heart sprites even though the saved count is 1.
		Play.Boot(null, () => Saved(hearts: 1, unlimited: true));
		Assert.Equal("heart_full heart_full heart_full heart_full heart_full 1", Hearts());
	}

	[Fact]
	public void HallPagesTheServerRanksFiveAtATimeWithin0To20AndShowsMyRecord()
	{
		Play.Boot(null, () => Saved("Ann"));
		string[] nicks = { "Bob", "Cid", "Dan", "Eve", "Fay", "Gus" };
		int[] cs = { 90, 80, 70, 50, 30, 20 };
		for (int i = 0; i < nicks.Length; i++)
		{
			// Six other players, each with hero 2 and time 300, rank in CS order 90, 80, 70, 50,
			// 30, 20.
			Host.Server.CompareWeekCS(nicks[i], 2, cs[i], 300);
		}
		// Ann's two records with hero 3 (40 and 60 CS) give TOP 60 and AVG 50, which equals
		// (40+60)/2 over the two counted plays; only the best, 60 in 130 seconds, is placed in the
		// ranking, fourth after 90, 80 and 70.
		Host.Server.CompareWeekCS("Ann", 3, 40, 100);
		Host.Server.CompareWeekCS("Ann", 3, 60, 130);
		Host.Server._PlayerPlayCountUp("Ann");
		Host.Server._PlayerPlayCountUp("Ann");

		// UP on the first page stays there, so Cell1 still shows rank 1; times are minutes and
		// seconds, so 300 reads 5:00 and 130 reads 2:10.
		Play.Do("click MainUI/Menu/Hall", "click MainUI/Hall/List/UP", "wait 0.2");
		Assert.Equal("1 Bob Melee 90 5:00", Cell(1));
		Assert.Equal("4 Ann Range 60 2:10", Cell(4));
		string r = "MainUI/Hall/MyRecord/";
		Assert.Equal("Ann 50 CS 60 CS 4 Range 60 CS 2:10", string.Join(" ", Play.Text(r + "Nickname"), Play.Text(r + "AVG"), Play.Text(r + "TOP"),
			Play.Text(r + "WeeklyRank"), Play.Get<UISprite>(r + "WeeklyHero").spriteName, Play.Text(r + "WeeklyCS"), Play.Text(r + "WeeklyTime")));

		// One DOWN shows ranks 6 to 10; only seven records exist, so Cell2 holds Gus at 7 and
		// Cell3 is hidden.
		Play.Do("click MainUI/Hall/List/DOWN", "wait 0.2");
		Assert.Equal("7 Gus Melee 20 5:00", Cell(2));
		Assert.False(Play.Shown("MainUI/Hall/List/Cell3"));
		// Twenty-one more pages would pass the limit; the page index stops at 20, so Cell1 shows
		// rank 20*5+1 = 101.
		Play.Do(Enumerable.Repeat("click MainUI/Hall/List/DOWN", 21).ToArray());
		Assert.Equal(101, Play.Get<HALL_CELL>("MainUI/Hall/List/Cell1").rank);
	}

	[Fact]
	public void HowToPlayPagesGoRoundWithTheirTextAndFingerAndHighlightAndFingerBlink()
	{
		Play.Boot();
		Play.Do("click MainUI/Menu/HowtoPlay");
		Assert.Equal("howtoplay_1", Play.Get<UISprite>("MainUI/HowtoPlay/Image").spriteName);
		Assert.StartsWith("Pick a hero", Play.Text("MainUI/HowtoPlay/Desc"));
		// Prev on the first page wraps round to the fourth, and two Next clicks then go 4, 1, 2,
		// each page setting its own finger position.
		Play.Do("click MainUI/HowtoPlay/Prev");
		Assert.Equal("howtoplay_4", Play.Get<UISprite>("MainUI/HowtoPlay/Image").spriteName);
		Assert.StartsWith("Drag to look around", Play.Text("MainUI/HowtoPlay/Desc"));
		Assert.Equal(new Vector3(300, 200, 0), Host.Find("MainUI/HowtoPlay/Finger").transform.localPosition);
		Play.Do("click MainUI/HowtoPlay/Next", "click MainUI/HowtoPlay/Next");
		Assert.Equal("howtoplay_2", Play.Get<UISprite>("MainUI/HowtoPlay/Image").spriteName);
		Assert.Equal(new Vector3(120, -40, 0), Host.Find("MainUI/HowtoPlay/Finger").transform.localPosition);

		// After one second both the highlight's alpha and the finger's scale have changed, so the
		// two keep animating while the page is open.
		float alpha = Play.Get<UISprite>("MainUI/HowtoPlay/Highlight").alpha;
		Vector3 scale = Host.Find("MainUI/HowtoPlay/Finger").transform.localScale;
		Play.Do("wait 1");
		Assert.NotEqual(alpha, Play.Get<UISprite>("MainUI/HowtoPlay/Highlight").alpha);
		Assert.NotEqual(scale, Host.Find("MainUI/HowtoPlay/Finger").transform.localScale);
	}

	[Fact]
	public void StoreSellsCoinPacksAndPotionsForCashOnceConfirmedAndNoCloses()
	{
		// Saved's default five hearts plus the five-coin pack give ten, and 1000 cash less 450
		// leaves 550.
		Play.Boot(null, () => Saved(cash: 1000));
		Play.Do("click MainUI/Menu/Store", "click SubUI/Store/Heart");
		Assert.False(Play.Shown("SubUI/Store/CashPage"));
		Play.Do("click SubUI/Store/HeartPage/01 - Item05");
		Assert.Equal("Buy Item", Play.Text("SubUI/Confirm/Title"));
		Assert.Equal("Buy: Coin X 5\n  Price : 450", Play.Text("SubUI/Confirm/Message"));
		Play.Do("click SubUI/Confirm/YES");
		Assert.Equal("550", Play.Text("MainUI/Cash/Value"));
		Assert.Equal(10, PlayerData.instance.heart_count);
		Assert.Equal("Purchase Complete", Play.Text("SubUI/Warring/Title"));
		Assert.Equal("Coin X 5", Play.Text("SubUI/Warring/Message"));

		Play.Do("click SubUI/Warring/OK", "click SubUI/Store/Cash", "click SubUI/Store/CashPage/01 - Item02");
		Assert.Equal("Buy: Potion X 1\n  Price : 300", Play.Text("SubUI/Confirm/Message"));
		// NO closes the dialog and charges nothing; the next YES takes the 300 potion price from
		// 550, leaving 250 in PlayerPrefs too.
		Play.Do("click SubUI/Confirm/NO");
		Assert.False(Play.Shown("SubUI/Confirm"));
		Assert.Equal(550, PlayerData.instance.Cash);
		Play.Do("click SubUI/Store/CashPage/01 - Item02", "click SubUI/Confirm/YES");
		Assert.Equal(250, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(1, PlayerData.instance.ingame_potioncount);
	}

	[Fact]
	public void StoreWarnsWhenCashIsShortAndUnpaidBillingGivesNothing()
	{
		Play.Boot(null, () => Saved(cash: 500));
		// With only 500 cash the confirmed item is refused, and neither cash nor potions change.
		Play.Do("click MainUI/Menu/Store", "click SubUI/Store/CashPage/02 - Item03", "click SubUI/Confirm/YES");
		Assert.Equal("Not Enough Cash", Play.Text("SubUI/Warring/Title"));
		Assert.Equal(500, PlayerData.instance.Cash);
		Assert.Equal(0, PlayerData.instance.ingame_potioncount);

		Play.Do("click SubUI/Warring/OK", "click SubUI/Store/CashPage/00 - Item01");
		// This item is priced in Won rather than cash; with no payment completed the purchase
		// fails and the unlimited flag stays off in memory and in PlayerPrefs.
		Assert.Equal("Buy: Unlimited Coins\n  Price : 3300Won", Play.Text("SubUI/Confirm/Message"));
		Play.Do("click SubUI/Confirm/YES", "wait 0.2");
		Assert.Equal("Purchase Failed", Play.Text("SubUI/Warring/Title"));
		Assert.False(PlayerData.instance.unlimite);
		Assert.Equal(0, PlayerPrefs.GetInt("unlimite"));
	}

	[Fact]
	public void AHeroZoomsInBackReturnsAndStartFirstSendsToHowToPlayThenSpendsAHeartAndLoads()
	{
		Play.Boot();
		Transform cam = Host.Find("HeroSelectionField/Camera").transform;
		Vector3 home = cam.position;
		// Choosing a hero moves the camera and narrows it to a 26.9 field of view; Back returns it
		// to the saved position.
		Play.Do("click MainUI/Menu/Melee", "wait 0.1");
		Assert.NotEqual(home, cam.position);
		Assert.Equal(26.9f, cam.camera.fieldOfView);
		Assert.True(Play.Shown("MainUI/HeroSelect/Start") && Play.Shown("MainUI/HeroSelect/Back"));
		Play.Do("click MainUI/HeroSelect/Back", "wait 0.1");
		Assert.Equal(home, cam.position);
		Assert.True(Play.Shown("MainUI/Menu"));

		// A player who has not yet seen How to Play is sent there with a warning, and after its
		// BACK the same Start reaches the confirm dialog.
		Play.Do("click MainUI/Menu/Ranged", "click MainUI/HeroSelect/Start");
		Assert.True(Play.Shown("MainUI/HowtoPlay"));
		Assert.Equal("Please watch How to Play first.", Play.Text("SubUI/Warring/Message"));
		Play.Do("click SubUI/Warring/OK", "click MainUI/HowtoPlay/BACK", "click MainUI/Menu/Ranged", "click MainUI/HeroSelect/Start", "click SubUI/ConfirmforStart/YES");
		// Confirming loads the loading scene with the chosen hero and spends one heart, 5 to 4.
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal(EUnitID.UIDC_Range, PlayerData.instance.selecthero);
		Assert.Equal(4, PlayerPrefs.GetInt("heart_count"));

		// With unlimited play the start spends no heart, so the count stays at 5.
		Play.Boot(null, () => Saved(unlimited: true, sawHowto: true));
		Play.Do("click MainUI/Menu/Melee", "click MainUI/HeroSelect/Start", "click SubUI/ConfirmforStart/YES");
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal(5, PlayerData.instance.heart_count);
	}

	[Fact]
	public void StartWithNoHeartsWarnsInsteadOfAsking()
	{
		// With zero hearts, Start shows the warning and the confirm dialog never opens.
		Play.Boot(null, () => Saved(hearts: 0, sawHowto: true));
		Play.Do("click MainUI/Menu/Melee", "click MainUI/HeroSelect/Start");
		Assert.Equal("No Coins Left", Play.Text("SubUI/Warring/Title"));
		Assert.False(Play.Shown("SubUI/ConfirmforStart"));
	}
}
