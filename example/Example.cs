// The host's part of the game: builds the scenes that Unity's editor would hold, wires the NGUI
// clicks, runs thirty frames a second and reads commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Maps each clickable object to the handler that Click runs for it. Button adds entries, and
	/// StartScene and MathScene clear it before building. Keys are compared by reference, and
	/// Engine.Load empties Engine.objects, so Click can no longer find the entries of an earlier
	/// scene.
	/// </summary>
	public static Dictionary<GameObject, Action<GameObject>> clicks = new Dictionary<GameObject, Action<GameObject>>();

	static void Main(string[] args)
	{
		// Register must run before Load. Load indexes Engine.scenes directly, so a first argument
		// that names no registered scene throws here.
		Register();
		BlockingCollection<string> lines = new BlockingCollection<string>();
		// Console.ReadLine blocks, so lines are read on their own thread and queued.
		// CompleteAdding at the end of input lets the loop tell an empty queue from a finished
		// one.
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		Engine.Load(args.Length > 0 ? args[0] : "Loading");
		Stopwatch clock = Stopwatch.StartNew();
		double hold = 0;
		// frames starts at 1, so after frame n the loop aims at n/30 seconds of wall time. The
		// loop ends when a script calls Application.Quit, or when input has ended and no line is
		// left to take.
		for (long frames = 1; !Engine.quit; frames++) {
			// At most one command is taken per frame, and none before hold. For example, "wait 2"
			// read at 5.0 s sets hold to 7.0, so the next line waits for the first frame at or
			// after 7.0 s while frames keep running.
			if (clock.Elapsed.TotalSeconds >= hold) {
				if (lines.TryTake(out string line))
					hold = Command(line.Trim(), clock.Elapsed.TotalSeconds);
				else if (lines.IsCompleted)
					break;
			}
			Engine.Frame(1 / 30f);
			// A positive ahead means the loop is early: at frame 60 the target is 2.0 s, so a
			// clock reading of 1.98 s gives a 0.02 s sleep. When frames run late, ahead is
			// negative and frames follow without sleeping until the loop catches up.
			double ahead = frames / 30.0 - clock.Elapsed.TotalSeconds;
			if (ahead > 0)
				Thread.Sleep(TimeSpan.FromSeconds(ahead));
		}
	}

	// Takes one command; returns until when the next one is held back.
	static double Command(string line, double now)
	{
		// Splits into at most two parts, so everything after the first space is one argument and
		// an object name may contain spaces.
		string[] words = line.Split(' ', 2);
		// The whole line is tried as a key name first, case-sensitively, so "Return" presses
		// Return while "return" is unknown. Enum.TryParse also accepts a number and gives the
		// KeyCode with that value.
		if (Enum.TryParse(line, out KeyCode key))
			Engine.Press(key);
		else if (words[0] == "click" && words.Length > 1)
			Click(words[1]);
		else if (words[0] == "wait" && words.Length > 1 && double.TryParse(words[1], out double seconds))
			return now + seconds;
		else if (line == "show")
			Show();
		else if (line != "")
			Console.WriteLine("unknown command: " + line);
		return now;
	}

	public static void Click(string name)
	{
		// Find skips inactive objects, so a button under an inactive panel reports nothing to
		// click. The handler runs inside Engine.Run, so an exception in it is printed instead of
		// stopping the host.
		GameObject obj = GameObject.Find(name);
		if (obj != null && clicks.TryGetValue(obj, out Action<GameObject> handler))
			Engine.Run(() => handler(obj));
		else
			Console.WriteLine("nothing to click: " + name);
	}

	public static void Show()
	{
		foreach (GameObject obj in Engine.objects) {
			if (!obj.activeInHierarchy)
				continue;
			string line = obj.name + " " + obj.transform.localPosition + " scale " + obj.transform.localScale;
			foreach (Component c in obj.components) {
				if (c is UILabel label)
					line += " label \"" + label.text + "\"";
				if (c is UISprite sprite)
					line += " sprite " + sprite.spriteName;
				if (c is Renderer renderer)
					line += " renderer " + (renderer.enabled ? "on" : "off");
				if (c is GUITexture gui)
					line += " texture " + (gui.texture is Texture2D t ? t.bytes.Length + " bytes" : "none")
						+ " colour (" + gui.color.r + ", " + gui.color.g + ", " + gui.color.b + ", " + gui.color.a + ")";
				if (c is TweenAlpha alpha)
					line += " alpha " + alpha.value.ToString("F2");
			}
			Console.WriteLine(line);
		}
	}

	public static void Register()
	{
		Engine.scenes["Loading"] = LoadingScene;
		Engine.scenes["GuangGao"] = GuangGaoScene;
		Engine.scenes["GuangGaoTEST"] = GuangGaoTestScene;
		Engine.scenes["StartScene"] = StartScene;
		Engine.scenes["Math"] = MathScene;
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject obj = new GameObject(name);
		obj.parent = parent;
		obj.SetActive(active);
		return obj;
	}

	static UISprite Sprite(string name, string spriteName, GameObject parent = null, bool active = true)
	{
		UISprite sprite = Obj(name, parent, active).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	static GameObject Button(string name, GameObject parent, Action<GameObject> click)
	{
		GameObject obj = Sprite(name, name, parent).gameObject;
		clicks[obj] = click;
		return obj;
	}

	static void LoadingScene()
	{
		Loading loading = Obj("Donghua").AddComponent<Loading>();
		for (int i = 0; i < 7; i++) {
			GameObject obj = Obj("obj" + i);
			obj.AddComponent<Renderer>().enabled = false;
			obj.AddComponent<Rigidbody2D>().isKinematic = true;
			loading.obj[i] = obj;
		}
		Obj("GuangGao").AddComponent<GuangGao>();
	}

	static void GuangGaoScene()
	{
		GameObject advert = Obj("GuangGao");
		advert.AddComponent<GUITexture>();
		advert.AddComponent<GuangGaoTexture>();
	}

	static void GuangGaoTestScene()
	{
		GameObject donghua = Obj("Donghua");
		GameObject advert = Obj("GuangGao");
		// The advert texture starts with alpha 0 instead of the GUITexture default of 0.5.
		advert.AddComponent<GUITexture>().color = new Color(0, 0, 0, 0);
		advert.AddComponent<GangGaoLoading>();
		GuangGaoTEST test = Obj("GuangGaoTEST").AddComponent<GuangGaoTEST>();
		test.objDonghua = donghua;
		test.objGuangGao = advert;
	}

	static void StartScene()
	{
		clicks.Clear();
		Loadlevel menu = Obj("Menu").AddComponent<Loadlevel>();
		menu.myButton[0] = Button("Sprite_Start", null, menu.OnClickPhone);
		menu.myButton[1] = Button("Sprite_About", null, menu.OnClickPhone);
		// SayPanel and UpPanel start inactive, and their buttons are children. Find and Click
		// cannot reach those buttons until the panel is activated.
		GameObject say = Obj("SayPanel", null, false);
		menu.mySayPanel = say.AddComponent<UIPanel>();
		Button("Sprite_ok", say, menu.OnClickPhone);
		Obj("EndGame").AddComponent<EndGame>();
		GameUp up = Obj("GameUp").AddComponent<GameUp>();
		GameObject upPanel = Obj("UpPanel", null, false);
		up.upPanel = upPanel.AddComponent<UIPanel>();
		up.myButton[0] = Button("Sprite_OK", upPanel, up.UpBack);
		up.myButton[1] = Button("Sprite_Cancel", upPanel, up.UpBack);
		for (int i = 0; i < 2; i++) {
			menu.mySprite[i] = menu.myButton[i].GetComponent<UISprite>();
			up.mySprite[i] = up.myButton[i].GetComponent<UISprite>();
		}
	}

	static void MathScene()
	{
		clicks.Clear();
		GameObject audio = Obj("AudioManager");
		for (int i = 0; i < 4; i++)
			audio.AddComponent<AudioSource>();
		GameObject game = Obj("MathChose");
		MathChose chose = game.AddComponent<MathChose>();
		game.AddComponent<ReturnStart>();
		for (int i = 0; i < 10; i++) {
			chose.myNums[i] = Sprite("Left" + i, i.ToString()).gameObject;
			chose.myNums1[i] = Sprite("Right" + i, i.ToString()).gameObject;
			// Every digit is parked at x 2000, level with the slots at y -64. The chained
			// assignment gives the left and the right digit the same position.
			chose.myNums[i].transform.position = chose.myNums1[i].transform.position = new Vector3(2000, -64, 0);
		}
		for (int i = 0; i < 2; i++) {
			chose.myPositions[i] = Obj("Slot" + i).transform;
			chose.myPositions[i].localPosition = new Vector3(i == 0 ? -300 : 300, -64, 0);
		}
		chose.mySprite[0] = Sprite("Sprite_Right", "right", null, false).gameObject;
		chose.mySprite[1] = Sprite("Sprite_Wrong", "wrong", null, false).gameObject;
		string[] symbols = { "Sprite_Large", "Sprite_Same", "Sprite_Little" };
		for (int i = 0; i < 3; i++)
			chose.mySymbol[i] = Button(symbols[i], null, chose.OnClickNums);
		UISprite[] stars = new UISprite[5];
		// One star array is shared by MathChose, AgainPlay, EndPanel and MinPanel, so each of them
		// reads the same five sprites.
		for (int i = 0; i < 5; i++)
			stars[i] = Sprite("Star" + (i + 1), "lightstar");
		chose.myStar = stars;
		chose.Levelnum = Obj("Levelnum").AddComponent<UILabel>();
		chose.winorlose = Obj("winorlose");
		MinPanel min = chose.winorlose.AddComponent<MinPanel>();
		EndPanel end = chose.winorlose.AddComponent<EndPanel>();
		min.enabled = end.enabled = false;
		chose.myEndobj = end.Endobj = Obj("Lose", null, false);
		AgainPlay again = chose.myEndobj.AddComponent<AgainPlay>();
		again.Endobj = chose.myEndobj;
		again.mySprite = end.mySprite = min.mySprite1 = stars;
		// Button_Return and Button_Again each exist twice, under Lose and under Win. Find gives
		// the first active one, which is the Lose one if both panels are active.
		end.myButton = new[] { Button("Button_Return", chose.myEndobj, end.OnClickEnd), Button("Button_Again", chose.myEndobj, end.OnClickEnd) };
		chose.myWinobj = min.Endobj1 = Obj("Win", null, false);
		chose.myWinobj.AddComponent<Return>();
		min.myButton1 = new[] { Button("Button_Return", chose.myWinobj, min.OnClickEnd1), Button("Button_Again", chose.myWinobj, min.OnClickEnd1) };
	}
}
