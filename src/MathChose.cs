/*
 * Runs a digit comparison quiz of twenty rounds, with five stars as lives. Test picks two random
 * digits and slides their objects in. Answers come from the arrow keys, Return or symbol taps, and
 * count only once both objects sit at their targets. A right answer advances checktIndex and runs
 * NextNums, which parks the digits and starts the next round a second later. A wrong one sets a
 * flag, recounts wrongnum and greys a star in StarLife. Five mistakes start EndScore and passing
 * round twenty starts WinScore; both hand control to a panel through buttonNum.
 */
using UnityEngine;
using System.Collections;

public class MathChose : MonoBehaviour {
	
	public static MathChose instance;
	public bool boolNext;
	/// <summary>
	/// Total mistakes so far. StarLife greys star wrongnum-1, so this is at least 1 whenever that
	/// runs.
	/// </summary>
	private int wrongnum = 0;
	/// <summary>
	/// Mistakes from finished rounds, copied from wrongnum when Test starts a round.
	/// </summary>
	private int lastwrongnum;
	/// <summary>
	/// Indexed by digit value 0 to 9. Test slides myNums[d] to myPositions[0] and myNums1[d] to
	/// myPositions[1].
	/// </summary>
	public GameObject[] myNums = new GameObject[10];
	public GameObject[] myNums1 = new GameObject[10];
	public Transform[] myPositions = new Transform[2];
	private GameObject[] myShownNums = new GameObject[2];
	private int[] myxiabiao = new int[10];
	private int[] myxiabiao1 = new int[10];
	public GameObject[] mySprite = new GameObject[2];
	public GameObject[] mySymbol = new GameObject[3];
	/// <summary>
	/// Gate that lets only one NextNums start per answer. It is cleared when NextNums starts and
	/// set again when NextNums ends.
	/// </summary>
	private bool boolOnclick = true;
	/// <summary>
	/// wrongFlags holds one flag per wrong pairing of answer and actual relation. Repeating the
	/// same wrong answer in a round therefore costs only one star. wrongnum is these flags plus
	/// lastwrongnum, the mistakes carried from earlier rounds.
	/// </summary>
	private int[] wrongFlags = new int[6];
	public UISprite[] myStar = new UISprite[5];
	public bool isGamePlay = true;
	public GameObject myEndobj;
	public GameObject myWinobj;
	public AudioSource[] myAudioSource;
	public bool boolGameEnd = false;
	public bool boolGameAgain = false;
	/// <summary>
	/// Read and written by MinPanel. A value of 0 matches none of its button states.
	/// </summary>
	public int buttonNum;
	public bool boolwinscore = true;
	/// <summary>
	/// Round number shown in Levelnum, starting at 1. Once it passes 20, Update stops taking
	/// answers and checks for a win.
	/// </summary>
	public int checktIndex = 0;
	public UILabel Levelnum;
	public GameObject winorlose;


	void Start () {
		checktIndex =1;
		Levelnum.text = checktIndex.ToString();
		instance = this;
		Invoke("Test",0);
		// Needs an AudioManager object with at least four sources: 1 plays on a right answer or a
		// win, 2 on a wrong answer, 3 on a loss. Sources 1 and 2 are set not to loop.
		myAudioSource = GameObject.Find("AudioManager").GetComponents<AudioSource>();
		myAudioSource[1].loop=false;
		myAudioSource[2].loop=false;
	}


	void Update () {
		// Worked example: the twentieth right answer raises checktIndex from 20 to 21. The label
		// keeps "20", and the next frame falls through to the win check.
		if(checktIndex<=20)
		{
			// Left arrow is right when the left digit is larger. Flags 0 and 1 record it given for
			// a smaller or an equal left digit.
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				// After a replay, the first answer clears all mistake counts before it is judged,
				// so the stars count from zero again.
				if(boolGameAgain)
				{
					boolGameAgain = false;
					wrongnum = 0;
					lastwrongnum = 0;
					for(int i =0;i<6;i++)
					{
						wrongFlags[i]=0;
					}
				}
				if(isGamePlay)
				{
					// Exact position equality holds only after both slide-in tweens from Test have
					// finished, so answers given during the two-second slide are ignored.
					if(myShownNums[0].transform.localPosition == myPositions[0].localPosition && myShownNums[1].transform.localPosition == myPositions[1].localPosition)
					{
						// OnClickNums also judges the answer when the symbol's name matches one of
						// its names. Flags are set to 1 rather than added, and boolOnclick gates
						// NextNums, so judging twice leaves wrongnum and the round schedule
						// unchanged.
						OnClickNums(mySymbol[0]);
						if(myxiabiao[0]>myxiabiao1[0])
						{
							// Only the key handlers advance checktIndex. An answer that arrives
							// through OnClickNums alone leaves the round counter as it is.
							checktIndex++;
							if(checktIndex<=20)
							{
								Levelnum.text = checktIndex.ToString();
							}
							boolNext = true;
							myAudioSource[1].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[0].SetActive(true);
								mySprite[1].SetActive(false);
							}
							if(boolOnclick)
							{
								boolOnclick = false;
								if(isGamePlay)
								{
									StartCoroutine("NextNums");
								}
							}
						}
						else if(myxiabiao[0]<myxiabiao1[0])
						{
							myAudioSource[2].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[1].SetActive(true);
								mySprite[0].SetActive(false);
							}
							wrongFlags[0] = 1;
							// For example, with two earlier mistakes, answering "larger" then
							// "equal" on a smaller left digit sets wrongFlags[0] and wrongFlags[5],
							// giving 2+1+1=4.
							wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
							StarLife();
						}
						else if(myxiabiao[0]==myxiabiao1[0])
						{
							myAudioSource[2].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[1].SetActive(true);
								mySprite[0].SetActive(false);
							}
							wrongFlags[1] = 1;
							wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
							StarLife();
						}
					}
				}
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				if(boolGameAgain)
				{
					boolGameAgain = false;
					wrongnum = 0;
					lastwrongnum = 0;
					for(int i =0;i<6;i++)
					{
						wrongFlags[i]=0;
					}
				}
				if(isGamePlay)
				{
					if(myShownNums[0].transform.localPosition == myPositions[0].localPosition && myShownNums[1].transform.localPosition == myPositions[1].localPosition)
					{
						OnClickNums(mySymbol[2]);
						if(myxiabiao[0]<myxiabiao1[0])
						{
							checktIndex++;
							if(checktIndex<=20)
							{
								Levelnum.text = checktIndex.ToString();
							}
							boolNext = true;
							myAudioSource[1].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[0].SetActive(true);
								mySprite[1].SetActive(false);
							}
							if(boolOnclick)
							{
								boolOnclick = false;
								if(isGamePlay)
								{
									StartCoroutine("NextNums");
								}
							}
						}
						else if(myxiabiao[0]>myxiabiao1[0])
						{
							myAudioSource[2].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[1].SetActive(true);
								mySprite[0].SetActive(false);
							}
							wrongFlags[2] = 1;
							wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
							StarLife();
						}
						else if(myxiabiao[0]==myxiabiao1[0])
						{
							myAudioSource[2].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[1].SetActive(true);
								mySprite[0].SetActive(false);
							}
							wrongFlags[3] = 1;
							wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
							StarLife();
						}
					}
				}
			}
			else if (Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.JoystickButton0)||((Input.inputString.Length > 0) && (Input.inputString.ToCharArray()[0] == '\n')))
			{
				if(boolGameAgain)
				{
					boolGameAgain = false;
					wrongnum = 0;
					lastwrongnum = 0;
					for(int i =0;i<6;i++)
					{
						wrongFlags[i]=0;
					}
				}
				if(isGamePlay)
				{
					if(myShownNums[0].transform.localPosition == myPositions[0].localPosition && myShownNums[1].transform.localPosition == myPositions[1].localPosition)
					{
						OnClickNums(mySymbol[1]);
						// Return, joystick button 0 or a typed newline is right when the digits
						// are equal. Flags 4 and 5 record it given for a larger or a smaller left
						// digit.
						if(myxiabiao[0]==myxiabiao1[0])
						{
							checktIndex++;
							if(checktIndex<=20)
							{
								Levelnum.text = checktIndex.ToString();
							}
							boolNext = true;
							myAudioSource[1].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[0].SetActive(true);
								mySprite[1].SetActive(false);
							}
							if(boolOnclick)
							{
								boolOnclick = false;
								if(isGamePlay)
								{
									StartCoroutine("NextNums");
								}
							}
						}
						else if(myxiabiao[0]>myxiabiao1[0])
						{
							myAudioSource[2].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[1].SetActive(true);
								mySprite[0].SetActive(false);
							}
							wrongFlags[4] = 1;
							wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
							StarLife();
						}
						else if(myxiabiao[0]<myxiabiao1[0])
						{
							myAudioSource[2].Play();
							for(int i =0;i<2;i++)
							{
								mySprite[1].SetActive(true);
								mySprite[0].SetActive(false);
							}
							wrongFlags[5] = 1;
							wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
							StarLife();
						}
					}
				}
			}
			
		}
		else
		{
			// WinScore clears boolwinscore, so this starts it once per win. A grey fifth star
			// means the loss path has already run, so no win is started.
			if(myStar[4].spriteName != "greystar" && boolwinscore)
			{
				StartCoroutine("WinScore");
			}
		}
	}
	
	/// <summary>
	/// Returns a list of exactly one digit from 0 to 9, because the int overload of Random.Range
	/// excludes its upper bound.
	/// </summary>
	public System.Collections.ArrayList GetRandomNum()
	{
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		System.Collections.ArrayList digits = new System.Collections.ArrayList();
		for(int t = 0; t < 10; t++)
		{
			digits.Add(t);	
		}
		for(int j = 0; j < 1; j++)
		{		
			int index = UnityEngine.Random.Range(0, digits.Count);
			arrayList.Add((int)digits[index]);
		}
		
		return arrayList;
	}
	
	/// <summary>
	/// Starts a round. It carries the mistake count forward, clears the per-round flags and draws
	/// the two digits independently, so about one round in ten has equal digits.
	/// </summary>
	public void Test()
	{
		lastwrongnum = wrongnum;
		for(int i =0;i<6;i++)
		{
			wrongFlags[i]=0;
		}
		
		System.Collections.ArrayList arrayList = GetRandomNum();
		System.Collections.ArrayList arrayList1 = GetRandomNum();
		
		for (int i = 0; i < 1; i++)
		{
			myxiabiao[i] = (int)arrayList[i];
			myxiabiao1[i] = (int)arrayList1[i];
			GameObject obj = myNums[myxiabiao[i]];
			GameObject obj1 = myNums1[myxiabiao1[i]];
			// This inner loop reuses i and leaves it at 2, so the outer loop body runs once.
			for(i = 0;i<2;i++)
			{
				myShownNums[0] = obj;
				myShownNums[1] = obj1;
			}
			// Both objects slide from x 3000 to their targets over two seconds.
			TweenPosition myTween = TweenPosition.Begin (myShownNums [0], 2.0f, myPositions [0].localPosition);
			myTween.from = new Vector3 (3000f, 0f, 0f);
			TweenPosition myTween1 = TweenPosition.Begin (myShownNums [1], 2.0f, myPositions [1].localPosition);
			myTween1.from = new Vector3 (3000f, 0f, 0f);
			}
	}
	
	/// <summary>
	/// Fades obj in while play is on, then judges the answer that obj's name stands for.
	/// Sprite_Large is right when the left digit is larger, Sprite_Little when it is smaller, and
	/// Sprite_Same when the digits are equal. Each wrong case sets the same flag as the matching
	/// key in Update, so keys and taps share one count.
	/// </summary>
	public void OnClickNums(GameObject obj)
	{
		if(isGamePlay)
		{
		TweenAlpha t = TweenAlpha.Begin(obj, 2.0f,1);
		t.from = 0;
		}
		
		if(obj.name == "Sprite_Little")
		{
			if(boolGameAgain)
			{
				boolGameAgain = false;
				wrongnum = 0;
				lastwrongnum = 0;
				for(int i =0;i<6;i++)
				{
					wrongFlags[i]=0;
				}
			}
			if(isGamePlay)
			{
				if(myShownNums[0].transform.localPosition == myPositions[0].localPosition && myShownNums[1].transform.localPosition == myPositions[1].localPosition)
				{
					if(myxiabiao[0]<myxiabiao1[0])
					{
						boolNext = true;
						myAudioSource[1].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[0].SetActive(true);
							mySprite[1].SetActive(false);
						}
						if(boolOnclick)
						{
							boolOnclick = false;
							if(isGamePlay)
							{
								StartCoroutine("NextNums");
							}
						}
					}
					else if(myxiabiao[0]>myxiabiao1[0])
					{
						myAudioSource[2].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[1].SetActive(true);
							mySprite[0].SetActive(false);
						}
						wrongFlags[2] = 1;
						wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
						StarLife();
					}
					else if(myxiabiao[0]==myxiabiao1[0])
					{
						myAudioSource[2].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[1].SetActive(true);
							mySprite[0].SetActive(false);
						}
						wrongFlags[3] = 1;	
						wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
						StarLife();
					}
				}
			}
		}
		if(obj.name == "Sprite_Same")
		{
			if(boolGameAgain)
			{
				boolGameAgain = false;
				wrongnum = 0;
				lastwrongnum = 0;
				for(int i =0;i<6;i++)
				{
					wrongFlags[i]=0;
				}
			}
			if(isGamePlay)
			{
				if(myShownNums[0].transform.localPosition == myPositions[0].localPosition && myShownNums[1].transform.localPosition == myPositions[1].localPosition)
				{
					if(myxiabiao[0]==myxiabiao1[0])
					{
						boolNext = true;
						myAudioSource[1].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[0].SetActive(true);
							mySprite[1].SetActive(false);
						}
						if(boolOnclick)
						{
							boolOnclick = false;
							if(isGamePlay)
							{
								StartCoroutine("NextNums");
							}
						}
					}
					else if(myxiabiao[0]>myxiabiao1[0])
					{
						myAudioSource[2].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[1].SetActive(true);
							mySprite[0].SetActive(false);
						}
						wrongFlags[4] = 1;
						wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
						StarLife();
					}
					else if(myxiabiao[0]<myxiabiao1[0])
					{
						myAudioSource[2].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[1].SetActive(true);
							mySprite[0].SetActive(false);
						}
						wrongFlags[5] = 1;	
						wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
						StarLife();
					}
				}
			}
		}
		if(obj.name == "Sprite_Large")
		{
			if(boolGameAgain)
			{
				boolGameAgain = false;
				wrongnum = 0;
				lastwrongnum = 0;
				for(int i =0;i<6;i++)
				{
					wrongFlags[i]=0;
				}
			}
			if(isGamePlay)
			{
				if(myShownNums[0].transform.localPosition == myPositions[0].localPosition && myShownNums[1].transform.localPosition == myPositions[1].localPosition)
				{
					if(myxiabiao[0]>myxiabiao1[0])
					{
						boolNext = true;
						myAudioSource[1].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[0].SetActive(true);
							mySprite[1].SetActive(false);
						}
						if(boolOnclick)
						{
							boolOnclick = false;
							if(isGamePlay)
							{
								StartCoroutine("NextNums");
							}
						}
					}
					else if(myxiabiao[0]<myxiabiao1[0])
					{
						myAudioSource[2].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[1].SetActive(true);
							mySprite[0].SetActive(false);
						}
						wrongFlags[0] = 1;
						wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
						StarLife();
					}
					else if(myxiabiao[0]==myxiabiao1[0])
					{
						myAudioSource[2].Play();
						for(int i =0;i<2;i++)
						{
							mySprite[1].SetActive(true);
							mySprite[0].SetActive(false);
						}
						wrongFlags[1] = 1;	
						wrongnum = wrongFlags[0]+wrongFlags[1]+wrongFlags[2]+wrongFlags[3]+wrongFlags[4]+wrongFlags[5]+lastwrongnum;
						StarLife();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Parks every digit object at world position 2000,-64 before the one-second pause. After the
	/// pause it hides both feedback sprites and, only when a right answer set boolNext, starts the
	/// next round.
	/// </summary>
	IEnumerator NextNums()
	{
		for(int i =0; i<10;i++)
		{
			myNums[i].transform.position = new Vector3 (2000f,-64f,0f);
			myNums1[i].transform.position = new Vector3 (2000f,-64f,0f);
		}
		yield return new WaitForSeconds(1f);
		for(int i =0;i<2;i++)
		{
			mySprite[1].SetActive(false);
			mySprite[0].SetActive(false);
		}
		if(boolNext)
		{
			boolNext = false;
			Test();
		}
		// This line runs only if the coroutine is not stopped during its wait. EndScore and
		// WinScore stop it, which leaves boolNext and boolOnclick as they are until a later run,
		// such as the one the replay starts, finishes.
		boolOnclick = true;
	}
	
	private void StarLife()
	{
		// Five or more mistakes end play, so no further answers are judged.
		if(wrongnum>4)
		{
			isGamePlay = false;
		}
		for(int i =0;i<5;i++)
		{
			// Worked example: a third mistake gives wrongnum 3 and greys myStar[2]. The loop
			// repeats the same assignment and stops early only once the fifth star is grey.
			myStar[wrongnum-1].spriteName = "greystar";
			// A grey fifth star means five mistakes. Digits are parked and the lose sequence
			// starts, once.
			if(myStar[4].spriteName == "greystar")
			{
				StartCoroutine("NextNums");
				StartCoroutine("EndScore");
				break;
			}
		}
	}
	

	
	IEnumerator EndScore()
	{
		// Enables the loss panel script and disables MinPanel on winorlose. Stopping NextNums ends
		// the run StarLife has just started, so its pause and sprite hiding are skipped.
		winorlose.GetComponent<EndPanel>().enabled = true;
		winorlose.GetComponent<MinPanel>().enabled = false;
		StopCoroutine("NextNums");
		yield return new WaitForSeconds(1f);
		myEndobj.SetActive(true);
		boolGameEnd = true;
		// buttonNum 1 puts the panel's selection on its first button, and checktIndex goes back to
		// 1 for the next game.
		buttonNum = 1;
		checktIndex = 1;
		myAudioSource[3].Play();
	}
	
	IEnumerator WinScore()
	{
		winorlose.GetComponent<MinPanel>().enabled = true;
		winorlose.GetComponent<EndPanel>().enabled = false;
		StopCoroutine("NextNums");
		// Cleared before the wait so that Update, which checks this flag every frame, starts the
		// coroutine only once.
		boolwinscore = false;
		yield return new WaitForSeconds(1f);
		myWinobj.SetActive(true);
		boolGameEnd = true;
		buttonNum = 1;
		checktIndex = 1;
		myAudioSource[1].Play();
	}
}
