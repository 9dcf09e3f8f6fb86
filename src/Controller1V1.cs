/*
 * Runs a two-player, hot-seat archery match in which each player starts with 8 arrows and the turn
 * can pass after every shot. Arrow.OnHit and Arrow.OnFail are subscribed while the component is
 * enabled and drive Hit and Fail. Both update combo, bonus and sector state, charge the shooter's
 * arrow through UpdateArrowsCount, and then call ArrowCompleted. ArrowCompleted passes the turn,
 * spawns the next arrow, refreshes lamps and wind images, and schedules the end screen once both
 * counts reach zero. Scores and arrow counts are kept per player and selected by the playerturn1
 * and playerturn2 flags, so UpdateArrowsCount must run before ArrowCompleted flips them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Crosstales.RTVoice;

[RequireComponent(typeof(GameController))]
public class Controller1V1 : MonoBehaviour
{
    public Shooter shooter;

	public GameObject PanelStart;

	public GameObject target;

	int startArrowsCount;
    public int bonusTargetCombo = 3;
    public int bonusAimCombo = 5;
    public int bonusTargetLife = 3;
    public int bonusAimLife = 3;
	int start2ArrowsCount;

    public Text arrowsCountTxt;
	public Text arrows2CountTxt;
    public Text scoreTxt;
	public Text scoreP2Txt;
    public Text bestScoreTxt;
    public Text FinalScoreValue;
    public Text pop_t_comboScore;
    public Text pop_t_targetScore;
    public Text pop_t_arrow;
    public Text pop_t_aim;
    public Text pop_t_big_target;

    public GameObject arrowIcon;
    public BoxCollider spawnCollider;
    public GameObject hitPointUI;
    public Color[] colors;

    public Image[] aimLamps;
    public Image[] targetLamps;
    public Image bonusTargetIcon;
    private bool hitRecord;

    public List<string> Sectors;
    public List<Image> sectorSprites;
    public Image bonusAimIcon;

    Color lampDefaultColor;

    int currentArrowsCount;
	int currentArrows2Count;
    int score;
	int scoreP2;
    int comboScore;
    int comboHits;
    int comboYellowHits;
    int comboHits_bonusTarget;
    bool bonusTargetActive;
    int bonusTargetThrows;
    int comboHits_bonusAim;
    bool bonusAimActive;
    int bonusAimThrows;
    int lastRecord;

	public string VoiceName;
	public Text Arcade_Starting_Text;	
	public GameObject	Play_Button;
	public Text Player_Turn_Text;
	public GameObject Panel_Game_Complete;
	public Text Winner_Name_text;
	public Text Good_Job_Text;
	public Text player1_name_score;
	public Text player2_name_score;
	public Text Complte_Score_P1;
	public Text Complte_Score_P2;
	public GameObject[] Wind_Img;

    int Environment_Ins;
    public GameObject[] Envirnment;


    void OnEnable()
    {
        Arrow.OnHit += Hit;
        Arrow.OnFail += Fail;
        // Random.Range with int arguments excludes the upper bound, so this picks 0, 1 or 2, and
        // Envirnment needs at least three entries.
        Environment_Ins = UnityEngine.Random.Range(0,3);

        Debug.Log("EnvirnmentValue" + Environment_Ins);
        Envirnment[Environment_Ins].SetActive(true);
	}

    void OnDisable()
    {
        // Unsubscribing from the static events keeps a disabled controller from still receiving
        // hit and fail callbacks.
        Arrow.OnHit -= Hit;
        Arrow.OnFail -= Fail;
	}

	public  Image fade_img;
	public bool playerturn1,playerturn2;

	void Awake()
    {
    }

    void Start()
    {
		Player_Turn_Text.text = PlayerPrefs.GetString("PlayerName") +"'s Turn";
		playerturn1 = true;
        // Both start counts must be set before ResetData copies them into the current counts.
        // ResetData's UpdateArrowsCount(0) refreshes only the text of a player whose turn flag is
        // set, so player 2's text is written here while player 1 holds the turn.
        startArrowsCount = 8;
		start2ArrowsCount = 8;
		arrows2CountTxt.text = start2ArrowsCount.ToString();
		
        ResetData();
    }

	public void StartPlay()
	{
        GameController.data.StartPlay();

		if (PanelStart.activeInHierarchy)
        {
            PanelStart.SetActive(false);
        }
    }

	void ShowPanelStart()
	{
		// A stored 0, the default, shows the help panel, speaks its text and makes the Play button
		// appear after two seconds. Any other value starts play at once. ToggleNoShowAgain flips
		// the key between 0 and 1.
		if (PlayerPrefs.GetInt ("ArcadeSkipHelp", 0) == 0) 
		{
			PanelStart.SetActive(true);
						
			Speaker.Speak(Arcade_Starting_Text.text, null,Speaker.VoiceForName(VoiceName),true, 1f, 1f, string.Empty, 1f);
			Invoke("wait_to_play",2.0f);
		}
		else 
		{
			StartPlay();
		}
	}
	
	void wait_to_play()
	{
		Play_Button.SetActive(true);
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Y)) 
		{
			print("Y");
			StartCoroutine(FadeImage(true));	
		}
	}

	void Fade()
	{
		StartCoroutine(FadeImage(true));
	}

	IEnumerator FadeImage(bool fadeAway)
	{
		// fade from opaque to transparent
		if (fadeAway)
		{
			// Alpha starts at 2 and falls by each frame's delta time, so the black overlay takes
			// about two seconds of frames to reach 0.
			for (float i = 2; i >= 0; i -= Time.deltaTime)
			{
				// set color with i as alpha
				fade_img.color = new Color(0, 0, 0, i);
				yield return null;
			}
		}
		else
		{
			for (float i = 2; i <= 1; i += Time.deltaTime)
			{
				// set color with i as alpha
				fade_img.color = new Color(0, 0, 0, i);
				yield return null;
			}
		}

	}

	public void ToggleNoShowAgain()
    {
		PlayerPrefs.SetInt ("ArcadeSkipHelp", PlayerPrefs.GetInt ("ArcadeSkipHelp", 0) == 1 ? 0 : 1);
	}

    void Hit(int targetScore, float distance)
    {
        int arrowRefund = 0;
        // Order matters in this method. Bonus and sector counters update first, and the score goes
        // to whichever turn flag is set. Any sector refund and the one-arrow charge go to the
        // current shooter, and only then does ArrowCompleted pass the turn.
        comboHits++;

        Vector3 hitPos = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0).position;

        //--- handle aim bonus ---
        if (!bonusAimActive)
        {
            comboHits_bonusAim++;
            
            // Consecutive hits of any score count toward the aim bonus, and Fail clears the
            // counter. Once active, the bonus lasts bonusAimLife throws, counting hits and misses
            // alike.
            if (comboHits_bonusAim == bonusAimCombo)
            {
                SetBonusState("aimBonus", true);
            }
        }
        else
        {
            bonusAimThrows++;

            if (bonusAimThrows == bonusAimLife)
            {
                SetBonusState("aimBonus", false);
            }
        }

        //--- handle target bonus ---
        if (bonusTargetActive)
        {
            bonusTargetThrows++;

            if (bonusTargetThrows == bonusTargetLife)
            {
                SetBonusState("targetBonus", false);
            }
        }

        //--- handle target ---
        if (targetScore > 8)
        {
            comboYellowHits++;

            if (!bonusTargetActive)
            {
                comboHits_bonusTarget++;

                if (comboHits_bonusTarget == bonusTargetCombo)
                {
                    SetBonusState("targetBonus", true);
                }
            }
            
            SoundController.data.PlayApplauseSound();           // applause
        }
        else
        {
            comboYellowHits = comboHits_bonusTarget = 0;
        }

        //--- handle sectors ---
        if (targetScore > 8)
        {
            if (Sectors[4] == "done")
            {
                ResetSectors();
            }
            Sectors[4] = "done";
            HitSectorSprite(sectorSprites[4]);
        }
        else if (targetScore > 6)
        {
            if (Sectors[3] == "done")
            {
                ResetSectors();
            }
            Sectors[3] = "done";
            HitSectorSprite(sectorSprites[3]);
        }
        else if (targetScore > 4)
        {
            if (Sectors[2] == "done")
            {
                ResetSectors();
            }
            Sectors[2] = "done";
            HitSectorSprite(sectorSprites[2]);
        }
        else if (targetScore > 2)
        {
            if (Sectors[1] == "done")
            {
                ResetSectors();
            }
            Sectors[1] = "done";
            HitSectorSprite(sectorSprites[1]);
        }
        else
        {
            if (Sectors[0] == "done")
            {
                ResetSectors();
            }
            Sectors[0] = "done";
            HitSectorSprite(sectorSprites[0]);
        }

        int sectors_done = 0;

        foreach (string s in Sectors)
        {
            if (s == "done")
            {
                sectors_done++;
            }
        }
        // For example, scores 9, 7, 5, 3 and 1 in any order mark all five sectors and refund 5
        // arrows. The name matches neither branch of SetBonusState, so this call only plays the
        // bonus sound. The sectors stay marked, so the next hit resets them.
        if (sectors_done == 5)
        {
            SetBonusState("sectorBonus", true);
            arrowRefund = 5;
        }
        //--- increase score ---
        if(playerturn1){
		score = score + targetScore;
       	AddScore(comboScore);
		}
		else if(playerturn2){

			scoreP2 = scoreP2 + targetScore;
			AddScoreP2(comboScore);
		}
        // The plus sign appears only from the second hit of a streak onward.
        pop_t_targetScore.text = comboHits > 1 ? "+" + targetScore.ToString("F0") : targetScore.ToString("F0");
        pop_t_targetScore.GetComponent<RectTransform>().anchoredPosition = GameController.data.WorldToCanvasPosition(hitPos + new Vector3(0, 1.5f));
        pop_t_targetScore.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f, 1, 0.25f);
        pop_t_targetScore.transform.localEulerAngles = new Vector3(0, 0, -180);
        pop_t_targetScore.GetComponent<Transformer>().RotateAdd(new Vector3(0, 0, 180), 0.55f);

        if (comboHits > 1)
        {
            pop_t_comboScore.GetComponent<RectTransform>().anchoredPosition = GameController.data.WorldToCanvasPosition(hitPos - new Vector3(0, 2f));
            pop_t_comboScore.GetComponent<Transformer>().MoveTo(GameController.data.WorldToCanvasPosition(scoreTxt.transform.position), 1, 0.5f);
            pop_t_comboScore.transform.localScale = Vector3.zero;
            pop_t_comboScore.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f, 1, 1);
        }
		if (arrowRefund > 0)
		{
			UpdateArrowsCount(arrowRefund);
			pop_t_arrow.text = "+" + arrowRefund;
			pop_t_arrow.GetComponent<RectTransform>().anchoredPosition = GameController.data.WorldToCanvasPosition(hitPos - new Vector3(-0.5f, 0));
			pop_t_arrow.GetComponent<Transformer>().MoveTo(GameController.data.WorldToCanvasPosition(arrowsCountTxt.transform.position), 1.5f, 0.5f);
			pop_t_arrow.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f, 1, 1.5f);
		}
        UpdateArrowsCount(-1);
        UpdateHitPointUI();
        ArrowCompleted();
		// GameController's isPlaying stays false for one second after a hit, until waittoplay sets
		// it back.
		GameController.data.isPlaying = false;
		Invoke ("waittoplay", 1f);
    }

	void waittoplay()
	{
		GameController.data.isPlaying = true;
	}

    void Fail()
    {
        // The arrow is charged before ArrowCompleted runs, so the miss counts against the player
        // whose turn it still is.
        UpdateArrowsCount(-1);
        Vector3 hitPos = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0).position;
        // A miss clears every streak and the sectors, but each active bonus still uses up one
        // throw of its lifetime.
        comboHits = 0;
        comboYellowHits = 0;
        comboHits_bonusTarget = 0;
        comboHits_bonusAim = 0;
        comboScore = 0;
        pop_t_arrow.text = "-1";
        pop_t_arrow.GetComponent<RectTransform>().anchoredPosition = GameController.data.WorldToCanvasPosition(hitPos + new Vector3(0, 0.5f));

        if (bonusAimActive)
        {
            bonusAimThrows++;

            if (bonusAimThrows == bonusAimLife)
            {
                SetBonusState("aimBonus", false);
            }
        }

        if (bonusTargetActive)
        {
            bonusTargetThrows++;

            if (bonusTargetThrows == bonusTargetLife)
            {
                SetBonusState("targetBonus", false);
            }
        }
        ResetSectors();

        ArrowCompleted();
        hitPointUI.SetActive(false);
    }

    void ArrowCompleted()
    {
		// Hands the turn to the other player while that player has arrows left; else the shooter
		// keeps it. A new arrow spawns while either player still has arrows left.
		if (playerturn1 && currentArrows2Count > 0) 
		{
			playerturn1 = false;
			playerturn2 = true;
			print("player 2 turn");
            Player_Turn_Text.text = "Player2's Turn";

            if (currentArrowsCount > 0 || currentArrows2Count > 0) {
			shooter.SpawnArrow(spawnCollider.transform.position,1);
			}
		}
		else if(playerturn2 && currentArrowsCount > 0)
		{	playerturn2 = false;
			playerturn1 = true;
			print("player 1 turn");
            Player_Turn_Text.text = PlayerPrefs.GetString("PlayerName") +"'s Turn";
			
			if(currentArrows2Count>0 || currentArrowsCount>0)
			{
				shooter.SpawnArrow(spawnCollider.transform.position,1);
			}
		}
		else if(currentArrowsCount>0 || currentArrows2Count>0)
		{
			shooter.SpawnArrow(spawnCollider.transform.position,1);
		}
		UpdateAim();
		FinalScoreValue.text = score.ToString();

        // When both counts reach zero the match ends, and the results panel opens two seconds
        // later through complete_game.
        if (currentArrowsCount == 0 && currentArrows2Count == 0)
        {
			print("Control1V1 : End Of Game");
            Invoke("complete_game",2.0f);
        }

        UpdateLamps();
        Invoke("GoNextArrow", 1);

        // A wind stage needs both scores inside the same range. For example, player 1 at 25 and
        // player 2 at 15 match no branch, so the wind images stay as they were.
        if (score >= 10 && scoreP2 >= 10 && score < 20 && scoreP2 < 20)
        {
						Wind_Img [0].SetActive (true);
				} 
				else if (score >= 20 && scoreP2 >= 20 && score < 70 && scoreP2 < 70) 
				{
						Wind_Img [0].SetActive (false);	
						Wind_Img [1].SetActive (true);
				} 
				else if (score >= 70 && scoreP2 >= 70) 
				{
						Wind_Img [1].SetActive (false);	
						Wind_Img [2].SetActive (true);
				}

    }

    void complete_game()
    {
        Panel_Game_Complete.SetActive(true);
        Complte_Score_P1.text = score.ToString();
        Complte_Score_P2.text = scoreP2.ToString();
        player1_name_score.text = PlayerPrefs.GetString("PlayerName") +" Score :";
        player2_name_score.text = "Player2 Score :";
        // An equal score is reported as a draw and plays the game-over sound instead of the win
        // applause.
        if (score > scoreP2)
        {
            Winner_Name_text.text = "Winner is " + PlayerPrefs.GetString("PlayerName");
            Good_Job_Text.text = "Good Job " + PlayerPrefs.GetString("PlayerName");
            SoundController.data.PlayWonApplauseSound();
        }else if (scoreP2 > score)
        {
            Winner_Name_text.text = "Winner is Player2";
            Good_Job_Text.text = "Good Job Player2";
            SoundController.data.PlayWonApplauseSound();
		}
		else if(score==scoreP2)
		{
			Winner_Name_text.text = "Match Draw";	
			Good_Job_Text.text = "Try Again!";

            SoundController.data.PlayGameOver();

        }        
    }

    void UpdateHitPointUI()
    {
        hitPointUI.SetActive(true);
        // Expects the arrow's hierarchy to be at least three children deep below currentArrow; the
        // innermost child is treated as the tip.
        GameObject arrow = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0).gameObject;
        GameObject arrowTip = arrow.transform.GetChild(0).gameObject;
        // The tip is reparented to the target only long enough to read its position in target
        // space, then returned to the arrow. Its local z and x, scaled by 50, become the marker's
        // x and y on the UI.
        arrowTip.transform.parent = target.transform;
        float x = arrowTip.transform.localPosition.z * 50;
        float y = arrowTip.transform.localPosition.x * 50;
        hitPointUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        arrowTip.transform.parent = arrow.transform;
        hitPointUI.GetComponent<Transformer>().ScalePunch(new Vector3(2, 2), 0.5f, 1);
    }

    void UpdateLamps()
    {
        // Lamps are numbered from 1, and lamp i turns green when the streak counter is at least i.
        // With comboHits_bonusTarget at 2, the first two target lamps are green and the rest take
        // the default color.
        int i = 1;

        foreach (Image lamp in targetLamps)
        {
            if (comboHits_bonusTarget >= i)
            {
                lamp.color = Color.green;
            }
            else
            {
                lamp.color = lampDefaultColor;
            }
            i++;
        }

        int j = 1;

        foreach (Image lamp in aimLamps)
        {
            if (comboHits_bonusAim >= j)
            {
                lamp.color = Color.green;
            }
            else
            {
                lamp.color = lampDefaultColor;
            }
            j++;
        }
    }

    void SetBonusState(string bonusName, bool enable)
    {
        // Enabling or disabling either bonus restarts its throw counter at 0. Any enable plays the
        // bonus sound, whatever the name.
        if (bonusName == "aimBonus")
        {
            bonusAimActive = enable;
            bonusAimThrows = 0;
        }
        else if (bonusName == "targetBonus")
        {
            bonusTargetActive = enable;
            bonusTargetThrows = 0;
        }
        if (enable)
        {
            SoundController.data.PlayBonusOpen();
        }
    }

    void HitSectorSprite(Image sprite)
    {
        sprite.GetComponent<Transformer>().ScalePunch(new Vector3(1.2f, 1.2f), 0.3f, 1);
        Color color = sprite.color;
        color.a = 1;
        sprite.color = color;
    }

    void ResetSectors()
    {
        // Hit and Fail only compare entries with "done", so these names matter only in that they
        // differ from it.
        Sectors = new List<string> { "white", "black", "blue", "red", "yellow" };

        foreach (Image sprite in sectorSprites)
        {
            Color color = sprite.color;
            // Half alpha marks a sector as not yet hit, and HitSectorSprite raises it to full
            // alpha.
            color.a = 0.5f;
            sprite.color = color;
        }
    }

    public void AddScore(int score_value)
    {
        score += score_value;
        scoreTxt.text = score.ToString();        
    }
    public void AddScoreP2(int score_value)
    {
        scoreP2 += score_value;
        scoreP2Txt.text = scoreP2.ToString();
    }

    public void HitNewRecord()
    {
        SoundController.data.PlayNewRecord();
        hitRecord = true;
    }

    void UpdateArrowsCount(int deltaCount)
    {
		if (playerturn1)
		{
			// The change goes to whichever player's turn flag is set; with neither flag set,
			// nothing changes.
			currentArrowsCount = currentArrowsCount + deltaCount;
	        arrowsCountTxt.text = currentArrowsCount.ToString();		
		}
		
		if(playerturn2)
		{
			currentArrows2Count +=deltaCount;
			arrows2CountTxt.text = currentArrows2Count.ToString();
		}
    }


    void GoNextArrow()
    {
        if (GameController.data.fpvMode)
        {
            AdaptiveCamera.instance.GotoFPV();
        }
        else
        {
            AdaptiveCamera.instance.CamFocusArrow();
        }
    }

    public void UpdateAim()
    {
        if (bonusAimActive)
        {
            shooter.isAimExtended = true;
        }
        else if (!bonusAimActive)
        {
            shooter.isAimExtended = false;
        }
    }

    public void ResetData()
    {
        currentArrowsCount = startArrowsCount;
		currentArrows2Count= start2ArrowsCount;
        // The default lamp color is read from the first target lamp before UpdateLamps ever
        // recolors it, so ResetData must run before the first UpdateLamps call.
        lampDefaultColor = targetLamps[0].color;
        score = 0;
		scoreP2 = 0;

        shooter.SpawnArrow(spawnCollider.transform.position,1);
        AdaptiveCamera.instance.CamFocusArrow();
        ResetSectors();

        UpdateArrowsCount(0);
        UpdateAim();
        scoreTxt.text = score.ToString();
		scoreP2Txt.text = scoreP2.ToString();
        pop_t_targetScore.transform.localScale = pop_t_comboScore.transform.localScale = pop_t_big_target.transform.localScale = pop_t_aim.transform.localScale = pop_t_arrow.transform.localScale = Vector3.zero;
        lastRecord = IO.data.bs_arcade;
    }

    Vector3 GetRandomPosInCollider()
    {
        // Picks a random point within the collider's bounds on x and y, at the bounds' center
        // depth on z.
        Vector3 randomPoint = spawnCollider.bounds.center +
                              new Vector3(
                                  UnityEngine.Random.Range(-spawnCollider.bounds.size.x / 2f, spawnCollider.bounds.size.x / 2f),
                                  UnityEngine.Random.Range(-spawnCollider.bounds.size.y / 2f, spawnCollider.bounds.size.y / 2f),
                                 0);
        return randomPoint;
    }

    IEnumerator GameOver()
    {
        // Waits two seconds before reporting a failed level to GameController.
        yield return new WaitForSeconds(2);
        GameController.data.Level_Fail();
    }

    public void D_SwitchTargetUI()
    {
        // Toggles the marker's parent based on whether the marker itself is active in the
        // hierarchy, so a hidden parent is turned back on.
        hitPointUI.transform.parent.gameObject.SetActive(!hitPointUI.activeInHierarchy);
    }

    public void D_SwitchAimBonus()
    {
        // Aim changes need UpdateAim to reach the shooter, which is why it follows here but not in
        // the target toggle.
        SetBonusState("aimBonus", !bonusAimActive);
        UpdateAim();
    }

    public void D_SwitchTargetBonus()
    {
        SetBonusState("targetBonus", !bonusTargetActive);
    }
}
