/*
 * Runs one arcade-mode archery level. Awake reads the chosen level from PlayerPrefs and picks the
 * arrow count, required score, environment and target, and Start then resets the run and spawns
 * the first arrow. Arrow.OnHit and Arrow.OnFail drive play: a hit scores and advances the bonus
 * and sector counters, a miss clears the combos, and both spend one arrow through
 * UpdateArrowsCount and spawn the next through ArrowCompleted. Update compares score with
 * Required_Score and schedules Level_Complete_Call once. UpdateArrowsCount starts GameOver when
 * arrows run out below the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Crosstales.RTVoice;

/// <summary>
/// Unity adds a GameController alongside this component, but the code reaches that controller
/// through the static GameController.data rather than GetComponent.
/// </summary>
[RequireComponent(typeof(GameController))]
public class ControllerArcade : MonoBehaviour
{
	public Shooter shooter;
	public GameObject PanelStart;
	public GameObject target;
	/// <summary>
	/// Overwritten in Awake for levels 1 to 23; any other level keeps the inspector value.
	/// </summary>
	public int startArrowsCount;
	public Text arrowsCountTxt, scoreTxt, bestScoreTxt, FinalScoreValue,
		pop_t_comboScore, pop_t_targetScore, pop_t_arrow, pop_t_aim, pop_t_big_target;
	public GameObject arrowIcon;
	public BoxCollider spawnCollider;
	public GameObject hitPointUI;
	public Color[] colors;
	public Image[] aimLamps, targetLamps;
	public Image bonusTargetIcon;
    
	private bool hitRecord;
	/// <summary>
	/// Five keys, index 0 to 4, matched by position to sectorSprites and to the score bands in Hit;
	/// an entry becomes "done" once its band has been hit.
	/// </summary>
	public List<string> Sectors;
	public List<Image> sectorSprites;
	public Image bonusAimIcon;
    
	private Color lampDefaultColor;

	/// <summary>
	/// The combo fields are the hit counts that switch a bonus on. The life fields are the throws a
	/// bonus lasts once it is on.
	/// </summary>
	public int bonusTargetCombo = 3, bonusAimCombo = 5, bonusTargetLife = 3, bonusAimLife = 3;

	/// <summary>
	/// comboHits counts hits since the last Fail. comboHits_bonusTarget counts hits in a row that
	/// scored more than 8, and it drives the target lamps.
	/// </summary>
	private int currentArrowsCount, score = 0, comboScore = 0, comboHits = 0, comboYellowHits = 0, comboHits_bonusTarget = 0;
	private bool bonusTargetActive;
	private int bonusTargetThrows;
    
	private int comboHits_bonusAim = 0;
	private bool bonusAimActive;
	private int bonusAimThrows;
    
	/// <summary>
	/// The stored best score as read in ResetData. HitNewRecord can only fire when a previous best
	/// above zero existed.
	/// </summary>
	private int lastRecord;

	public GameObject[] Wind_Img;

	public int Required_Score;
	public Text Required_Score_Text;
	public Text Arcade_Starting_Text;

	public GameObject Play_Button;
	/// <summary>
	/// Stays 0 until completion has been scheduled, then 1, so the Update check invokes
	/// Level_Complete_Call only once.
	/// </summary>
	int levelSuccessCount;
	public static int OpenLevelPanel;

	public GameObject Envirnment1;
	public GameObject Envirnment2;
	public GameObject Envirnment3;

	public GameObject Target1;
	public GameObject Target2;
	public GameObject Target3;

	private int level;
	public string VoiceName;

	public GameObject Animatedtarget;

	public RuntimeAnimatorController Anim_Up_Down;
	public RuntimeAnimatorController Anim_Side_Pose;
	public RuntimeAnimatorController Anim_Front_Back;

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable adds the handlers once per enable, so a
		// disabled controller receives no arrow events.
		Arrow.OnHit += Hit;
		Arrow.OnFail += Fail;
	}

	void OnDisable()
	{
		Arrow.OnHit -= Hit;
		Arrow.OnFail -= Fail;
	}

	void Awake()
	{
		// GetInt returns 0 when "Levels" is unset, which matches no block below, so the inspector
		// values stay and no environment or target is enabled. Every block moves the spawn
		// collider to x 34 and keeps its y and z.
		level = PlayerPrefs.GetInt("Levels");
		if (level == 1)
		{
			startArrowsCount = 3;
			Required_Score = 15;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment1.SetActive(true);
			Target1.SetActive(true);
		}
		if (level == 2)
		{
			startArrowsCount = 3;
			Required_Score = 20;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment1.SetActive(true);
			Target1.SetActive(true);
		}
		if (level == 3)
		{
			startArrowsCount = 4;
			Required_Score = 30;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target1.SetActive(true);
		}
		if (level == 4)
		{
			startArrowsCount = 5;
			Required_Score = 40;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 5)
		{
			startArrowsCount = 5;
			Required_Score = 45;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 6)
		{
			startArrowsCount = 6;
			Required_Score = 50;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment3.SetActive(true);
			Target3.SetActive(true);
		}
		if (level == 7)
		{
			startArrowsCount = 7;
			Required_Score = 60;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 8)
		{
			startArrowsCount = 8;
			Required_Score = 65;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 9)
		{
			startArrowsCount = 9;
			Required_Score = 70;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment1.SetActive(true);
			Target1.SetActive(true);
		}
		if (level == 10)
		{
			startArrowsCount = 10;
			Required_Score = 80;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment3.SetActive(true);
			Target3.SetActive(true);
		}
		if (level == 11)
		{
			startArrowsCount = 6;
			Required_Score = 50;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 12)
		{
			startArrowsCount = 7;
			Required_Score = 60;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 13)
		{
			startArrowsCount = 8;
			Required_Score = 65;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment1.SetActive(true);
			Target1.SetActive(true);
		}
		if (level == 14)
		{
			startArrowsCount = 9;
			Required_Score = 70;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment3.SetActive(true);
			Target3.SetActive(true);
		}
		if (level == 15)
		{
			startArrowsCount = 10;
			Required_Score = 80;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 16)
		{
			startArrowsCount = 6;
			Required_Score = 55;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment1.SetActive(true);
			Target1.SetActive(true);
		}
		if (level == 17)
		{
			startArrowsCount = 7;
			Required_Score = 62;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment3.SetActive(true);
			Target3.SetActive(true);
		}
		if (level == 18)
		{
			startArrowsCount = 8;
			Required_Score = 70;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 19)
		{
			startArrowsCount = 9;
			Required_Score = 80;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment1.SetActive(true);
			Target3.SetActive(true);
		}
		if (level == 20)
		{
			startArrowsCount = 10;
			Required_Score = 90;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment3.SetActive(true);
			Target1.SetActive(true);
		}
		if (level == 21)
		{
			startArrowsCount = 8;
			Required_Score = 70;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 22)
		{
			startArrowsCount = 10;
			Required_Score = 90;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment2.SetActive(true);
			Target2.SetActive(true);
		}
		if (level == 23)
		{
			startArrowsCount = 12;
			Required_Score = 110;
			spawnCollider.transform.position = new Vector3(34f, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
			Envirnment1.SetActive(true);
			Target3.SetActive(true);
		}

	}
	/// <summary>
	/// Start runs after Awake, so ResetData already sees the startArrowsCount chosen for the level.
	/// </summary>
	void Start()
	{
		ResetData();
	}

	public void StartPlay()
	{ 
		GameController.data.StartPlay();
		// The check means StartPlay also works when the help panel was never shown.
		if (PanelStart.activeInHierarchy)
             PanelStart.SetActive(false);
	}
    private void ShowPanelStart()
    {
		// With "ArcadeSkipHelp" at 1 the panel and speech are skipped and play starts at once;
		// otherwise the play button stays hidden while the help text is spoken.
		if (PlayerPrefs.GetInt("ArcadeSkipHelp", 0) == 0)
		{
			PanelStart.SetActive(true);
			Play_Button.gameObject.SetActive(false);

			Speaker.Speak(Arcade_Starting_Text.text, null, Speaker.VoiceForName(VoiceName), true, 1f, 1f, string.Empty, 1f);
			// Invoke looks the method up by its name, so renaming wait_to_play breaks this call
			// without a compile error.
			Invoke("wait_to_play",5);
		}
		else
			StartPlay();
	}
	void wait_to_play()
	{
		Play_Button.gameObject.SetActive(true);
	}
	void Update()
	{
		// For example, with Required_Score 15, the block below runs on the first frame after score
		// reaches 15, and completion follows 3 seconds later.
		Required_Score_Text.text = Required_Score.ToString();
		// This check runs every frame. levelSuccessCount makes sure completion is scheduled only
		// once, while isPlaying is forced off on every frame after the target is reached.
		if (Required_Score <= score)
		{
			GameController.data.isPlaying = false;
			if (levelSuccessCount == 0)
			{
				print("success");
				Invoke("Level_Complete_Call", 3.0f);
				levelSuccessCount = 1;
			}
		}
	}
	void Level_Complete_Call()
	{
		GameController.data.Level_Complete();
		// Unlock is set to the current level number for levels 1 to 25; any other level leaves
		// Unlock unchanged.
		level = PlayerPrefs.GetInt("Levels");
		if (level == 1)
			PlayerPrefs.SetInt("Unlock", 1);
		if (level == 2)
			PlayerPrefs.SetInt("Unlock", 2);
		if (level == 3)
			PlayerPrefs.SetInt("Unlock", 3);
		if (level == 4)
			PlayerPrefs.SetInt("Unlock", 4);
		if (level == 5)
			PlayerPrefs.SetInt("Unlock", 5);
		if (level == 6)
			PlayerPrefs.SetInt("Unlock", 6);
		if (level == 7)
			PlayerPrefs.SetInt("Unlock", 7);
		if (level == 8)
			PlayerPrefs.SetInt("Unlock", 8);
		if (level == 9)
			PlayerPrefs.SetInt("Unlock", 9);
		if (level == 10)
			PlayerPrefs.SetInt("Unlock", 10);
		if (level == 11)
			PlayerPrefs.SetInt("Unlock", 11);
		if (level == 12)
			PlayerPrefs.SetInt("Unlock", 12);
		if (level == 13)
			PlayerPrefs.SetInt("Unlock", 13);
		if (level == 14)
			PlayerPrefs.SetInt("Unlock", 14);
		if (level == 15)
			PlayerPrefs.SetInt("Unlock", 15);
		if (level == 16)
			PlayerPrefs.SetInt("Unlock", 16);
		if (level == 17)
			PlayerPrefs.SetInt("Unlock", 17);
		if (level == 18)
			PlayerPrefs.SetInt("Unlock", 18);
		if (level == 19)
			PlayerPrefs.SetInt("Unlock", 19);
		if (level == 20)
			PlayerPrefs.SetInt("Unlock", 20);
		if (level == 21)
			PlayerPrefs.SetInt("Unlock", 21);
		if (level == 22)
			PlayerPrefs.SetInt("Unlock", 22);
		if (level == 23)
			PlayerPrefs.SetInt("Unlock", 23);
		if (level == 24)
			PlayerPrefs.SetInt("Unlock", 24);
		if (level == 25)
			PlayerPrefs.SetInt("Unlock", 25);
	}
	public void ToggleNoShowAgain()
	{
		// Flips the stored flag between 0 and 1. When the key is unset it reads as 0 and becomes
		// 1.
		PlayerPrefs.SetInt("ArcadeSkipHelp", PlayerPrefs.GetInt("ArcadeSkipHelp", 0) == 1 ? 0 : 1);
	}

	/// <summary>
	/// Handles a scoring arrow. It advances the bonus counters, marks the score band's sector, adds
	/// the score, shows the pop-ups, spends the arrow and pauses input for one second.
	/// </summary>
	void Hit(int targetScore, float distance)
	{
		int arrowRefund = 0;

		comboHits++;
		Transform hitPoint = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0);

		// Until the aim bonus is on, each hit counts toward bonusAimCombo. Once it is on, each hit
		// counts toward bonusAimLife instead, so the hit that switches it on does not use up any
		// of its life.
		if (!bonusAimActive)
		{
			comboHits_bonusAim++;
			if (comboHits_bonusAim == bonusAimCombo)
				SetBonusState("aimBonus", true);
		}
		else
		{
            bonusAimThrows++;
			if (bonusAimThrows == bonusAimLife)
				SetBonusState("aimBonus", false);
		}

		// Counted before the check below, while bonusTargetActive is still false for the hit that
		// switches the bonus on. That hit therefore does not spend one of its throws.
		if (bonusTargetActive)
		{
			bonusTargetThrows++;
			if (bonusTargetThrows == bonusTargetLife)
				SetBonusState("targetBonus", false);
		}

		// A hit above 8 extends the target streak. Any lower hit clears both the yellow streak and
		// the target combo.
		if (targetScore > 8)
		{
			comboYellowHits++;
			
			if (!bonusTargetActive)
			{
				comboHits_bonusTarget++;
				if (comboHits_bonusTarget == bonusTargetCombo)
					SetBonusState("targetBonus", true);
			}
			
			SoundController.data.PlayHitBullsEye();
			SoundController.data.PlayApplauseSound();
		}
		else
			comboYellowHits = comboHits_bonusTarget = 0;


		// Bands: above 8 is sector 4, 7 and 8 are sector 3, 5 and 6 sector 2, 3 and 4 sector 1,
		// and the rest sector 0. Hitting a sector already "done" clears all five first and then
		// marks this one, so only distinct bands in a row count.
		if (targetScore > 8)
		{
			if (Sectors[4] == "done")
                ResetSectors();
			Sectors[4] = "done";
            HitSectorSprite(sectorSprites[4]);
		}

		else if (targetScore > 6)
		{
			if (Sectors[3] == "done")
                ResetSectors();
			Sectors[3] = "done";
			HitSectorSprite(sectorSprites[3]);
		}

		else if (targetScore > 4)
		{
			if (Sectors[2] == "done")
                ResetSectors();
			Sectors[2] = "done";
            HitSectorSprite(sectorSprites[2]);
		}
		else if (targetScore > 2)
		{
			if (Sectors[1] == "done")
                ResetSectors();
			Sectors[1] = "done";
            HitSectorSprite(sectorSprites[1]);
		}
		else
		{
			if (Sectors[0] == "done")
                ResetSectors();
			Sectors[0] = "done";
            HitSectorSprite(sectorSprites[0]);
		}


		
        
		int amount = 0;
		foreach (string sectorKey in Sectors)
		{
			if (sectorKey == "done")
				amount++;
		}

		// Hits scoring 10, 7, 5, 3 and 1 in a row mark all five sectors and earn 5 arrows.
		// SetBonusState matches neither named branch for "sectorBonus", so it only plays the bonus
		// sound. The sectors stay "done", so the next hit finds its own sector done and clears
		// them.
		if (amount == 5)
		{
			SetBonusState("sectorBonus",true);
			arrowRefund = 5;
		}



		score += targetScore;
		// The "+" prefix appears only when this hit continues a combo.
		pop_t_targetScore.text = comboHits > 1 ? "+" + targetScore.ToString("F0") : targetScore.ToString("F0");
		pop_t_targetScore.GetComponent<RectTransform>().anchoredPosition =
			GameController.data.WorldToCanvasPosition(hitPoint.position + new Vector3(0f, 1.5f, 0f));
		pop_t_targetScore.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f, 1, 0.25f);
		// The label starts turned by -180 degrees and RotateAdd spins it back upright over 0.55
		// seconds.
		pop_t_targetScore.transform.localEulerAngles = new Vector3(0, 0, -180);
		pop_t_targetScore.GetComponent<Transformer>().RotateAdd(new Vector3(0, 0, 180), 0.55f);

		if (comboHits > 1)
		{
			pop_t_comboScore.GetComponent<RectTransform>().anchoredPosition =
			GameController.data.WorldToCanvasPosition(hitPoint.position - new Vector3(0f, 2f, 0f));
			pop_t_comboScore.GetComponent<Transformer>().MoveTo(
				GameController.data.WorldToCanvasPosition(scoreTxt.transform.position), 1f, 0.5f
				);
			pop_t_comboScore.transform.localScale = Vector3.zero;
			pop_t_comboScore.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f,
			1, 1f);


		}

		// The refund is applied before the -1 below. With 1 arrow left, the count goes 1 + 5 = 6
		// and then 5. In the other order it would reach 0 first and start GameOver.
		if (arrowRefund > 0)
		{
            UpdateArrowsCount(arrowRefund);

			pop_t_arrow.text = "+" + arrowRefund;
			pop_t_arrow.GetComponent<RectTransform>().anchoredPosition =
				GameController.data.WorldToCanvasPosition(hitPoint.position - new Vector3(-0.5f, 0f, 0f));
			pop_t_arrow.GetComponent<Transformer>().MoveTo(
				GameController.data.WorldToCanvasPosition(arrowsCountTxt.transform.position), 1.5f, 0.5f
				);
			pop_t_arrow.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f,
			1, 1.5f);
		}

		// AddScore also refreshes the score text and the best score, which include the targetScore
		// added above.
		AddScore(comboScore);
		UpdateHitPointUI();

		// The arrow is spent after the score update, so a last arrow that reaches Required_Score
		// does not start GameOver.
		UpdateArrowsCount(-1);
		ArrowCompleted();

		// Input stays off for one second. Once the required score is reached, Update turns it off
		// again on every frame, even after waittoplay turns it back on.
		GameController.data.isPlaying = false;
		Invoke("waittoplay", 1);
	}
	void waittoplay()
	{
		GameController.data.isPlaying = true;
	}

	void Fail()
	{
		// Spending the arrow first means GameOver may already be started by the time the pop-up
		// and the sector reset run.
		UpdateArrowsCount(-1);

		Transform hitPoint = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0);
		// A miss clears every streak, so both bonus combos and the lamps restart from zero.
		comboHits = comboYellowHits = comboHits_bonusTarget = comboHits_bonusAim = comboScore = 0;
		pop_t_arrow.text = "-1";
		pop_t_arrow.GetComponent<RectTransform>().anchoredPosition =
			GameController.data.WorldToCanvasPosition(hitPoint.position + new Vector3(0f, 0.5f, 0f));

		// An active bonus still uses up one throw of its life on a miss, exactly as it does on a
		// hit.
		if (bonusAimActive)
		{
			bonusAimThrows++;
			if (bonusAimThrows == bonusAimLife)
				SetBonusState("aimBonus", false);
		}

		if (bonusTargetActive)
		{
			bonusTargetThrows++;
			if (bonusTargetThrows == bonusTargetLife)
				SetBonusState("targetBonus", false);
		}

		ResetSectors();


		ArrowCompleted();
		hitPointUI.SetActive(false);
	}

	/// <summary>
	/// Runs after every hit or miss. A new arrow spawns only while arrows remain, and the camera
	/// move is delayed one second.
	/// </summary>
	void ArrowCompleted()
	{
		UpdateAim();

		FinalScoreValue.text = score.ToString();

		
		if (currentArrowsCount > 0)
			shooter.SpawnArrow(spawnCollider.transform.position);

		UpdateLamps();
		// The next arrow is focused while score is at or below Required_Score. Above it, the
		// method returns before the wind images change.
		if (Required_Score >= score)
            Invoke("GoNextArrow",1);
		else
			return;
		// The wind image is chosen in 10-point bands from 10 upward; below 10 no image is changed.
		// For example, a score of 45 shows only Wind_Img[2].
		if (score >=10 && score <20)
		{
			Wind_Img[0].SetActive(true);
			Wind_Img[1].SetActive(false);
			Wind_Img[2].SetActive(false);
		}
		else if (score >= 20 && score < 30)
		{
			Wind_Img[0].SetActive(false);
			Wind_Img[1].SetActive(true);
			Wind_Img[2].SetActive(false);
		}
		else if (score >= 30 && score < 40)
		{
			Wind_Img[0].SetActive(true);
			Wind_Img[1].SetActive(false);
			Wind_Img[2].SetActive(false);
		}
		else if (score >= 40 && score < 50)
		{
			Wind_Img[0].SetActive(false);
			Wind_Img[1].SetActive(false);
			Wind_Img[2].SetActive(true);
		}
		else if (score >= 50 && score < 60)
		{
			Wind_Img[0].SetActive(true);
			Wind_Img[1].SetActive(false);
			Wind_Img[2].SetActive(false);
		}
		else if (score >= 60 && score < 70)
		{
			Wind_Img[0].SetActive(false);
			Wind_Img[1].SetActive(true);
			Wind_Img[2].SetActive(false);
		}
		else if (score >= 70 && score < 80)
		{
			Wind_Img[0].SetActive(false);
			Wind_Img[1].SetActive(false);
			Wind_Img[2].SetActive(true);
		}
		else if (score >= 80 && score < 90)
		{
			Wind_Img[0].SetActive(false);
			Wind_Img[1].SetActive(true);
			Wind_Img[2].SetActive(false);
		}
		else if (score >= 90 && score < 100)
		{
			Wind_Img[0].SetActive(true);
			Wind_Img[1].SetActive(false);
			Wind_Img[2].SetActive(false);
		}
		else if (score >= 100)
		{
			Wind_Img[0].SetActive(false);
			Wind_Img[1].SetActive(true);
			Wind_Img[2].SetActive(false);
		}


	}



	/// <summary>
	/// Places the hit marker on the target diagram from the arrow tip's position relative to the
	/// target.
	/// </summary>
	void UpdateHitPointUI()
	{
		hitPointUI.SetActive(true);
		GameObject hitPoint = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0).gameObject;
		GameObject arrowTip = hitPoint.transform.GetChild(0).gameObject;

		// The arrow tip is briefly re-parented to the target so its local position is measured in
		// target space. It is moved back below on this same call.
		arrowTip.transform.parent = target.transform;

		// The local z of the tip becomes the UI x and the local x becomes the UI y, both scaled by
		// 50. For example, a local tip at (0.2, y, -0.4) gives an anchored position of (-20, 10).
		float newX = arrowTip.transform.localPosition.z * 50f;
		float newY = arrowTip.transform.localPosition.x * 50f;


		hitPointUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(newX, newY);
		// Restoring the parent keeps the tip attached to the arrow after it has been measured.
		arrowTip.transform.parent = hitPoint.transform;
		hitPointUI.GetComponent<Transformer>().ScalePunch(new Vector3(2f,2f), 0.5f, 1, 0f);

	}

	/// <summary>
	/// Lamp i (counting from 1) turns green when the combo count is at least i. For example, with
	/// comboHits_bonusTarget at 2, the first two target lamps are green and the rest revert to
	/// lampDefaultColor.
	/// </summary>
	void UpdateLamps()
	{
		int idx = 1;
		foreach (Image targetLamp in targetLamps)
		{
			if (comboHits_bonusTarget >= idx)
				targetLamp.color = Color.green;
			else
				targetLamp.color = lampDefaultColor;

			idx++;
		}

		idx = 1;
		foreach (Image aimLamp in aimLamps)
		{
			if (comboHits_bonusAim >= idx)
				aimLamp.color = Color.green;
			else
				aimLamp.color = lampDefaultColor;

			idx++;
		}
	}

	/// <summary>
	/// Only "aimBonus" and "targetBonus" change state, and each change resets that bonus's throw
	/// count. Any name plays the sound when enable is true.
	/// </summary>
	void SetBonusState(string bonusName, bool enable)
	{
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
        
		// Hit sectors go to full alpha; ResetSectors returns them all to 0.5.
		sprite.GetComponent<Transformer>().ScalePunch(new Vector3(1.2f, 1.2f), 0.3f, 1, 0f);
		Color c = sprite.color;
		c.a = 1f;
		sprite.color = c;
	}

	void ResetSectors()
	{
		// Replaces the list with fresh keys instead of editing it, so no "done" marks survive.
		Sectors = new List<string>()
		{
			"white",
			"black",
			"blue",
			"red",
			"yellow"
		};

		foreach (Image sprite in sectorSprites)
		{
			Color c = sprite.color;
			c.a = 0.5f;
			sprite.color = c;
		}
	}


	public void AddScore(int score_value)
	{
		// Score is kept and shown here. The best score is written and saved on every call that
		// raises it.
		score += score_value;
		scoreTxt.text = score.ToString();

		if (score > IO.data.bs_arcade)
		{
            bestScoreTxt.text = score.ToString();
            IO.data.bs_arcade = score;
			IO.data.Save();
			// hitRecord limits the record sound to once per run.
			if (lastRecord > 0 && !hitRecord)
				HitNewRecord();
		}
	}

	public void HitNewRecord()
	{
		SoundController.data.PlayNewRecord();
		hitRecord = true;
	}

	void UpdateArrowsCount(int deltaCount)
	{
		currentArrowsCount += deltaCount;
		arrowsCountTxt.text = currentArrowsCount.ToString();

		// Game over is only scheduled when the arrows run out and the required score has not been
		// met. It fires after the 2-second wait in GameOver.
		if (currentArrowsCount < 1 && Required_Score > score)
			StartCoroutine(GameOver());
	}

	void GoNextArrow()
	{
		if (GameController.data.fpvMode)
			AdaptiveCamera.instance.GotoFPV();
		else
			AdaptiveCamera.instance.CamFocusArrow();
	}

	public void UpdateAim()
	{
		if (bonusAimActive)
			shooter.isAimExtended = true;
		else
			shooter.isAimExtended = false;
	}

	public void ResetData()
	{
		// Sets up a fresh run. Awake must already have chosen startArrowsCount.
		currentArrowsCount = startArrowsCount;
		// The default lamp colour is read from the first target lamp before UpdateLamps recolours
		// any lamp, so targetLamps must not be empty.
		lampDefaultColor = targetLamps[0].color;
		score = 0;
		shooter.SpawnArrow(spawnCollider.transform.position);
		AdaptiveCamera.instance.CamFocusArrow();

		// Refresh variables
		ResetSectors();
		// A delta of 0 only refreshes the arrow text. With 0 starting arrows it would also start
		// GameOver.
		UpdateArrowsCount(0);
		UpdateAim();
		scoreTxt.text = score.ToString();

		// All pop-up labels start at scale zero, so they stay invisible until a hit or a miss
		// places them.
		pop_t_targetScore.transform.localScale = pop_t_comboScore.transform.localScale = pop_t_big_target.transform.localScale =
			pop_t_aim.transform.localScale = pop_t_arrow.transform.localScale = Vector3.zero;

		lastRecord = IO.data.bs_arcade;
	}

	/// <summary>
	/// Picks a point within the collider's world bounds on x and y, and keeps z at the bounds
	/// centre.
	/// </summary>
	Vector3 GetRandomPosInCollider()
	{
		Vector3 center = spawnCollider.bounds.center;

		Vector3 newPos = center + new Vector3(
			                 UnityEngine.Random.Range(-spawnCollider.bounds.size.x / 2f, spawnCollider.bounds.size.x / 2f),
			                 UnityEngine.Random.Range(-spawnCollider.bounds.size.y / 2f, spawnCollider.bounds.size.y / 2f),
			                 0f
		                 );
		return newPos;
	}

	IEnumerator GameOver()
	{
		yield return new WaitForSeconds(2f);
		GameController.data.Level_Fail();
	}
	public void NEXT()
	{
		// The static OpenLevelPanel is set before scene 0 loads, so it carries a value across the
		// scene change.
		OpenLevelPanel = 1;
		// Scene index 0 is loaded by build index, and the flag set above carries over into it.
		Application.LoadLevel(0);
	}

	public void D_SwitchTargetUI()
	{
		// Toggles the marker's parent. Because hitPointUI's activeInHierarchy is false while that
		// parent is off, a second call turns it back on.
		hitPointUI.transform.parent.gameObject.SetActive(!hitPointUI.activeInHierarchy);
	}

	public void D_SwitchAimBonus()
	{
		// UpdateAim is called so the shooter's aim width follows the toggled bonus at once, rather
		// than at the next ArrowCompleted.
		SetBonusState("aimBonus", !bonusAimActive);
		UpdateAim();
	}

	public void D_SwitchTargetBonus()
	{
		SetBonusState("targetBonus", !bonusTargetActive);
	}


}
