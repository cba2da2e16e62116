using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Reply bodies keyed by request path and read by the listener thread. The constructor reloads
	/// them from disk, so a reply that a test changes lasts only for that test.
	/// </summary>
	static readonly Dictionary<string, byte[]> replies = new Dictionary<string, byte[]>();
	static readonly string server = Serve();
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		string dir = AppContext.BaseDirectory;
		// Walks up from the build folder to the first folder that holds stubs, where the server
		// files live.
		while (!Directory.Exists(Path.Combine(dir, "stubs")))
			dir = Path.GetDirectoryName(dir);
		replies.Clear();
		foreach (string file in Directory.GetFiles(Path.Combine(dir, "stubs", "server", "tvgame")))
			replies["/tvgame/" + Path.GetFileName(file)] = File.ReadAllBytes(file);
		// Set again for each test, because Reply with null clears it for the whole process.
		Environment.SetEnvironmentVariable("WWW_SERVER", server);
		Console.SetOut(output);
		// boolDisplay is static and outlives scene loads. Setting it here lets the update panel
		// show again in each test.
		GameUp.boolDisplay = true;
		Engine.quit = false;
		Example.Register();
	}

	// The stand-in server's files on a free port of 127.0.0.1; a test may change a reply.
	static string Serve()
	{
		// Binding port 0 lets the system pick a free port, which is released again for
		// HttpListener to take.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(() => {
			while (true) {
				HttpListenerContext c = listener.GetContext();
				// Requests are served one at a time. An unknown path gets a 404 with an empty
				// body, which makes WWW report an error.
				if (!replies.TryGetValue(c.Request.Url.AbsolutePath, out byte[] body))
					c.Response.StatusCode = 404;
				c.Response.Close(body ?? new byte[0], false);
			}
		}) { IsBackground = true }.Start();
		return url;
	}

	// A null answer takes the server away: every request fails, as with no network.
	static void Reply(string file, string json)
	{
		if (json == null)
			Environment.SetEnvironmentVariable("WWW_SERVER", null);
		else
			replies["/tvgame/" + file] = Encoding.UTF8.GetBytes(json);
	}

	static void Run(float seconds)
	{
		// Seconds become whole frames at 30 a second: Run(1.2f) runs 36 frames and Run(1 / 30f)
		// runs one.
		for (int i = 0; i < Math.Round(seconds * 30); i++)
			Engine.Frame(1 / 30f);
	}

	static void Press(params KeyCode[] keys)
	{
		// Each key gets a frame of its own, since Input holds one key and clears it when the frame
		// ends.
		foreach (KeyCode key in keys) {
			Engine.Press(key);
			Engine.Frame(1 / 30f);
		}
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	static float Scale(string name)
	{
		return Find(name).transform.localScale.x;
	}

	static string[] Stars()
	{
		return MathChose.instance.myStar.Select(s => s.spriteName).ToArray();
	}

	// The digit that stands on a slot, as the player sees it; -1 while none has arrived.
	static int Digit(GameObject[] nums, Transform slot)
	{
		// Vector3 == allows only a tiny distance, so a digit counts only once its slide has ended
		// on the slot. The index is the digit, since MathScene gives sprite i the name of i.
		return Array.FindIndex(nums, n => n.transform.localPosition == slot.localPosition);
	}

	// Waits for both digits, then gives the right key and the two wrong ones.
	static KeyCode[] Keys()
	{
		MathChose m;
		int i = 0;
		do {
			Run(1 / 30f);
			m = MathChose.instance;
		} while (i++ < 150 && (Digit(m.myNums, m.myPositions[0]) < 0 || Digit(m.myNums1, m.myPositions[1]) < 0));
		int left = Digit(m.myNums, m.myPositions[0]), right = Digit(m.myNums1, m.myPositions[1]);
		Assert.True(left >= 0 && right >= 0, "the digits never arrived");
		// The first key is always the right answer: LeftArrow when the left digit is larger,
		// RightArrow when the right one is, and Return when they are equal.
		if (left > right)
			return new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return };
		if (left < right)
			return new[] { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Return };
		return new[] { KeyCode.Return, KeyCode.LeftArrow, KeyCode.RightArrow };
	}

	static void Win()
	{
		for (int round = 0; round < 20; round++)
			Press(Keys()[0]);
		Run(1.2f);
		Assert.NotNull(Find("Win"));
	}

	// Two rounds of both wrong answers then the right one, and a fifth mistake.
	static void Lose()
	{
		// Each distinct wrong key in a round costs one star. Two rounds cost four stars, and the
		// fifth mistake takes the last one.
		for (int round = 0; round < 2; round++) {
			KeyCode[] keys = Keys();
			Press(keys[1], keys[2], keys[0]);
		}
		Press(Keys()[1]);
		// The end panel appears only a moment after the last answer, so time runs on before the
		// check.
		Run(1.2f);
		Assert.NotNull(Find("Lose"));
	}

	static void AssertNewGame()
	{
		Assert.Equal("1", MathChose.instance.Levelnum.text);
		Assert.All(Stars(), s => Assert.Equal("lightstar", s));
		Keys();
	}

	[Theory]
	[InlineData("{\"result\":\"1\",\"message\":\"\",\"ad_url\":\"http://ads.example/tvgame/ad.png\"}", "GuangGao")]
	[InlineData("{\"result\":\"0\",\"message\":\"\"}", "StartScene")]
	[InlineData(null, "StartScene")]
	public void LoadingShowsEachObjectThenLoadsTheSceneTheAdServerChose(string reply, string scene)
	{
		Reply("get_ad.php", reply);
		Engine.Load("Loading");
		Loading loading = Find("Donghua").GetComponent<Loading>();
		// After 0.65 s only the first of the seven objects is shown and no longer kinematic, and
		// after 4.25 s all of them are. At 6.85 s the scene is still Loading, and by 7.05 s it is
		// the one the advert reply chose.
		Run(0.65f);
		Assert.True(loading.obj[0].renderer.enabled && !loading.obj[0].rigidbody2D.isKinematic);
		Assert.False(loading.obj[1].renderer.enabled);
		Run(3.6f);
		Assert.All(loading.obj, o => Assert.True(o.renderer.enabled && !o.rigidbody2D.isKinematic));
		Run(2.6f);
		Assert.Equal("Loading", Engine.scene);
		Run(0.2f);
		Assert.Equal(scene, Engine.scene);
	}

	[Fact]
	public void AdvertFillsTheScreenForThreeSecondsThenTheMenu()
	{
		Engine.Load("GuangGao");
		Run(0.2f);
		GUITexture gui = Find("GuangGao").GetComponent<GUITexture>();
		// The texture holds exactly the ad.png bytes that the listener served, and its width is
		// the fixed screen width of 1920.
		Assert.Equal(replies["/tvgame/ad.png"], ((Texture2D)gui.texture).bytes);
		Assert.Equal(Screen.width, gui.pixelInset.width);
		Run(2.7f);
		Assert.Equal("GuangGao", Engine.scene);
		Run(0.2f);
		Assert.Equal("StartScene", Engine.scene);
	}

	[Fact]
	public void AdvertTestSceneShowsTheAdvertAtTheSeventhPoll()
	{
		Engine.Load("GuangGaoTEST");
		Run(0.2f);
		GUITexture gui = Find("GuangGao").GetComponent<GUITexture>();
		Assert.Equal(replies["/tvgame/ad.png"], ((Texture2D)gui.texture).bytes);
		// At 6.8 s Donghua still stands; by 7.4 s it is gone and the advert's alpha is 0.5.
		Run(6.6f);
		Assert.NotNull(Find("Donghua"));
		// GangGaoLoading stops asking once it has the advert.
		Assert.Single(output.ToString().Split('\n'), l => l == "http://ruyougame.example/tvgame/get_ad.php");
		Run(0.6f);
		Assert.Null(Find("Donghua"));
		Assert.Equal(0.5f, gui.color.a);
		Run(2.8f);
		Assert.Equal("GuangGaoTEST", Engine.scene);
		Run(0.2f);
		Assert.Equal("StartScene", Engine.scene);
	}

	[Fact]
	public void AdvertScenesGoToTheMenuWithoutAnAdvert()
	{
		Reply("get_ad.php", "{\"result\":\"0\",\"message\":\"\"}");
		Engine.Load("GuangGaoTEST");
		Run(6.8f);
		Assert.Equal("GuangGaoTEST", Engine.scene);
		Run(0.6f);
		Assert.Equal("StartScene", Engine.scene);
		Engine.Load("GuangGao");
		Run(0.1f);
		Assert.Equal("StartScene", Engine.scene);

		Reply("get_ad.php", null);
		Engine.Load("GuangGaoTEST");
		Run(0.5f);
		Assert.Equal("StartScene", Engine.scene);
		Engine.Load("GuangGao");
		Run(0.1f);
		Assert.Equal("StartScene", Engine.scene);
	}

	[Fact]
	public void UpdatePanelHoldsTheMenuUntilOkOpensTheUpgradeUrl()
	{
		Engine.Load("StartScene");
		Run(0.2f);
		Assert.NotNull(Find("UpPanel"));
		// While the update panel shows, DownArrow does not move the highlight: Sprite_About stays
		// at scale 1, and only after OK does it grow to 1.1.
		Press(KeyCode.DownArrow);
		Run(0.5f);
		Assert.Equal(1f, Scale("Sprite_About"), 2);
		Press(KeyCode.Return);
		Assert.Contains("OpenURL: http://ruyougame.example/tvgame/bidaxiao.apk", output.ToString());
		Assert.Null(Find("UpPanel"));
		Run(0.6f);
		Press(KeyCode.DownArrow);
		Run(0.5f);
		Assert.Equal(1.1f, Scale("Sprite_About"), 2);

		// After OK, a fresh menu shows no update panel, since boolDisplay is static and keeps its
		// value.
		Engine.Load("StartScene");
		Run(0.2f);
		Assert.Null(Find("UpPanel"));
	}

	[Fact]
	public void UpdatePanelClosesOnCancelAndClicksAndStaysAwayWithoutServer()
	{
		Engine.Load("StartScene");
		Run(0.2f);
		// RightArrow moves the highlight to Cancel, so Return closes the panel without opening the
		// upgrade link.
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.Null(Find("UpPanel"));
		Assert.DoesNotContain("OpenURL", output.ToString());

		foreach (string button in new[] { "Sprite_Cancel", "Sprite_OK" }) {
			// Reset before every load, because closing the panel changes boolDisplay and the panel
			// would otherwise stay away.
			GameUp.boolDisplay = true;
			Engine.Load("StartScene");
			Run(0.2f);
			Example.Click(button);
			Assert.Null(Find("UpPanel"));
		}
		Assert.Contains("OpenURL: http://ruyougame.example/tvgame/bidaxiao.apk", output.ToString());

		GameUp.boolDisplay = true;
		Reply("get_game_version.php", null);
		Engine.Load("StartScene");
		Run(0.2f);
		Assert.Null(Find("UpPanel"));
	}

	[Fact]
	public void MenuMovesTheHighlightOpensAboutAndStartsTheGame()
	{
		Reply("get_game_version.php", null);
		Engine.Load("StartScene");
		// There is no Run before the press, so the first frame starts the scripts and sees
		// DownArrow in the same frame.
		Press(KeyCode.DownArrow);
		Run(0.5f);
		Assert.Equal(1.1f, Scale("Sprite_About"), 2);
		Assert.Equal(1f, Scale("Sprite_Start"), 2);
		Press(KeyCode.Return);
		Assert.NotNull(Find("SayPanel"));
		Press(KeyCode.Escape);
		Assert.False(Engine.quit);
		Press(KeyCode.Return);
		Assert.Null(Find("SayPanel"));
		Press(KeyCode.UpArrow, KeyCode.Return);
		Assert.Equal("Math", Engine.scene);

		Engine.Load("StartScene");
		Press(KeyCode.Escape);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MenuClicksOpenAndCloseAboutAndStartTheGame()
	{
		Reply("get_game_version.php", null);
		Engine.Load("StartScene");
		Run(0.1f);
		Example.Click("Sprite_About");
		Assert.NotNull(Find("SayPanel"));
		Example.Click("Sprite_ok");
		Assert.Null(Find("SayPanel"));
		Example.Click("Sprite_Start");
		Run(0.1f);
		Assert.Equal("Math", Engine.scene);
	}

	[Fact]
	public void GameIgnoresKeysWhileDigitsSlideAndCountsRightAnswersToTheWinPanel()
	{
		Engine.Load("Math");
		Run(1);
		// Keys pressed in the first second, while the digits slide in, change nothing: the level
		// stays 1 and no mark appears.
		Press(KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal("1", MathChose.instance.Levelnum.text);
		Assert.Null(Find("Sprite_Wrong"));
		Assert.Null(Find("Sprite_Right"));

		Press(Keys()[0]);
		Assert.Equal("2", MathChose.instance.Levelnum.text);
		Assert.NotNull(Find("Sprite_Right"));
		Run(1.1f);
		Assert.Null(Find("Sprite_Right"));
		Assert.All(Stars(), s => Assert.Equal("lightstar", s));

		for (int round = 1; round < 19; round++)
			Press(Keys()[0]);
		Press(Keys()[0]);
		Assert.Null(Find("Win"));
		Run(1.2f);
		Assert.NotNull(Find("Win"));
		Assert.Null(Find("Lose"));
	}

	[Fact]
	public void EachDifferentWrongAnswerCostsAStarAndFiveLose()
	{
		Engine.Load("Math");
		KeyCode[] keys = Keys();
		// The same wrong key pressed twice costs only one star.
		Press(keys[1], keys[1]);
		Assert.NotNull(Find("Sprite_Wrong"));
		Assert.Equal(new[] { "greystar", "lightstar", "lightstar", "lightstar", "lightstar" }, Stars());
		Press(keys[2]);
		Assert.Equal(new[] { "greystar", "greystar", "lightstar", "lightstar", "lightstar" }, Stars());
		Press(keys[0]);
		Assert.Equal("2", MathChose.instance.Levelnum.text);

		keys = Keys();
		Press(keys[1], keys[2], keys[0]);
		Press(Keys()[1]);
		Assert.All(Stars(), s => Assert.Equal("greystar", s));
		Assert.Null(Find("Lose"));
		Run(1.2f);
		Assert.NotNull(Find("Lose"));
	}

	[Fact]
	public void SymbolClicksJudgeTheDigits()
	{
		string[] symbols = { "Sprite_Large", "Sprite_Little", "Sprite_Same" };
		KeyCode[] order = { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return };
		Engine.Load("Math");
		KeyCode[] keys = Keys();
		// order and symbols line up LeftArrow with Sprite_Large, RightArrow with Sprite_Little and
		// Return with Sprite_Same, so a key from Keys picks its symbol.
		Example.Click(symbols[Array.IndexOf(order, keys[1])]);
		Assert.NotNull(Find("Sprite_Wrong"));
		Assert.Equal("greystar", Stars()[0]);
		Example.Click(symbols[Array.IndexOf(order, keys[0])]);
		Assert.NotNull(Find("Sprite_Right"));
		Assert.Null(Find("Sprite_Wrong"));
		Run(1.1f);
		Assert.Null(Find("Sprite_Right"));
	}

	[Theory]
	[InlineData("Lose")]
	[InlineData("Win")]
	public void EndPanelPlaysAgainOrGoesToTheMenuByKeys(string panel)
	{
		Action end = panel == "Lose" ? Lose : Win;
		Engine.Load("Math");
		end();
		Run(0.3f);
		// The highlight starts on Button_Return. RightArrow, LeftArrow, RightArrow leaves it on
		// Button_Again.
		Assert.Equal(1.1f, Scale("Button_Return"), 2);
		Press(KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow);
		Run(0.3f);
		Assert.Equal(1.1f, Scale("Button_Again"), 2);
		Press(KeyCode.Return);
		Assert.Null(Find(panel));
		AssertNewGame();

		end();
		// On the second end panel the highlight is back on Button_Return, so Return goes to the
		// menu.
		Press(KeyCode.Return);
		Assert.Equal("StartScene", Engine.scene);
	}

	[Theory]
	[InlineData("Lose")]
	[InlineData("Win")]
	public void EndPanelButtonClicks(string panel)
	{
		Action end = panel == "Lose" ? Lose : Win;
		Engine.Load("Math");
		end();
		Example.Click("Button_Return");
		Run(0.1f);
		Assert.Equal("StartScene", Engine.scene);

		Engine.Load("Math");
		end();
		Example.Click("Button_Again");
		AssertNewGame();
	}

	[Fact]
	public void EscapeInTheGameGoesBackToTheMenu()
	{
		Engine.Load("Math");
		Run(0.5f);
		Assert.Equal("Math", Engine.scene);
		Press(KeyCode.Escape);
		Assert.Equal("StartScene", Engine.scene);
	}
}
