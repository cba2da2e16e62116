/*
 * Handles the win panel's two buttons once MathChose enables this script. It reads and writes
 * MathChose.instance.buttonNum: 1 selects myButton1[0], which returns to StartScene, and 2 selects
 * myButton1[1], which replays. The right and left arrows switch the selection, and every frame
 * both buttons are tweened to their highlight scale. Replay resets MathChose's win state, relights
 * the stars and restarts play through NextNums.
 */
using UnityEngine;

public class MinPanel : MonoBehaviour {
	
	public static MinPanel instance;
	public GameObject[] myButton1 = new GameObject[2];
	public UISprite[] mySprite1 = new UISprite[5];
	public GameObject Endobj1;
	
	
	void Start () {
		instance = this;
	}
	
	void Update () {
		if(MathChose.instance.buttonNum == 1)
		{
			if (Input.anyKey)
			{
				// GetKey is true on every frame the key is held, unlike the GetKeyDown used in the
				// other menus.
				if (Input.GetKey(KeyCode.Return)||Input.GetKey(KeyCode.JoystickButton0)||((Input.inputString.Length > 0) && (Input.inputString.ToCharArray()[0] == '\n')))
				{
					OnClickLoadlevel1();
				}
			}
			
			OnClickEndInput1(myButton1[0]);
			OnClickEndRecovery1(myButton1[1]);
			
			if(Input.GetKey(KeyCode.RightArrow))
			{
				MathChose.instance.buttonNum =2;
			}
		}
		else if(MathChose.instance.buttonNum == 2)
		{
			if (Input.anyKey)
			{
				if (Input.GetKey(KeyCode.Return)||Input.GetKey(KeyCode.JoystickButton0)||((Input.inputString.Length > 0) && (Input.inputString.ToCharArray()[0] == '\n')))
				{
					// OnClickAgainPlay1 does nothing unless boolGameEnd is set, and WinScore sets
					// it only after its one-second wait.
					MathChose.instance.checktIndex = 1;
					MathChose.instance.boolwinscore = true;
					MathChose.instance.myWinobj.SetActive(false);
					OnClickAgainPlay1();
				}
			}
			
			OnClickEndInput1(myButton1[1]);
			OnClickEndRecovery1(myButton1[0]);
			
			if(Input.GetKey(KeyCode.LeftArrow))
			{
				MathChose.instance.buttonNum =1;
			}
		}
	}
	
	public void OnClickEnd1(GameObject obj)
	{
		Vector3 newVector3 = new Vector3(1f,1f,1f);
		for(int i = 1;i<2;i++)
		{
			TweenScale t = TweenScale.Begin(obj, 0.1f,newVector3);
			t.animationCurve = new AnimationCurve(
				new Keyframe(0,0,0,1),
				new Keyframe(1,1,1,0));
		}
		if(obj.name == "Button_Again")
		{
			OnClickAgainPlay1();
		}
		if(obj.name == "Button_Return")
		{
			OnClickLoadlevel1();
		}
	}
	
	
	public void OnClickEndInput1(GameObject obj)
	{
		Vector3 newVector3 = new Vector3(1.1f,1.1f,1.1f);
		for(int i = 1;i<2;i++)
		{
			TweenScale t = TweenScale.Begin(obj, 0.1f,newVector3);
			t.animationCurve = new AnimationCurve(
				new Keyframe(0,0,0,1),
				new Keyframe(1,1,1,0));
		}
	}
	
	public void OnClickEndRecovery1(GameObject obj)
	{
		Vector3 newVector3 = new Vector3(1f,1f,1f);
		for(int i = 1;i<2;i++)
		{
			TweenScale t = TweenScale.Begin(obj, 0.1f,newVector3);
			t.animationCurve = new AnimationCurve(
				new Keyframe(0,0,0,1),
				new Keyframe(1,1,1,0));
		}
	}
	
	/// <summary>
	/// Turns play back on and runs NextNums, which starts a round if boolNext is still set. It then
	/// disables both panel scripts, this one included.
	/// </summary>
	private void GameAgain1()
	{
		MathChose.instance.isGamePlay = true;
		MathChose.instance.StartCoroutine("NextNums");
		MathChose.instance.winorlose.GetComponent<MinPanel>().enabled = false;
		MathChose.instance.winorlose.GetComponent<EndPanel>().enabled = false;
	}
	
	public void OnClickAgainPlay1()
	{
		if(MathChose.instance.boolGameEnd)
		{
			// buttonNum 0 matches neither state in Update, so the menu keys stop acting.
			MathChose.instance.buttonNum =0;
			MathChose.instance.checktIndex =1;
			MathChose.instance.Levelnum.text = MathChose.instance.checktIndex.ToString();
			// Cleared before OnClickEnd1 runs. If that button is named Button_Again, OnClickEnd1
			// calls back into this method, and the cleared flag makes that inner call return at
			// once.
			MathChose.instance.boolGameEnd = false;
			MathChose.instance.boolwinscore = true;
			OnClickEnd1 (myButton1 [1]);
			if (!MathChose.instance.boolGameEnd) {
				GameAgain1 ();
			}
			for(int i =0; i< 5 ; i++)
			{
				mySprite1[i].spriteName = "lightstar";
			}
			// Makes MathChose clear its mistake counts on the next answer.
			MathChose.instance.boolGameAgain = true;
		}
	}
	
	
	public void OnClickLoadlevel1()
	{
		MathChose.instance.checktIndex =1;
		MathChose.instance.Levelnum.text = MathChose.instance.checktIndex.ToString();
		MathChose.instance.boolwinscore = true;
		Application.LoadLevel ("StartScene");
		MathChose.instance.isGamePlay = false;
	}
}
