/*
 * Runs the distance mode of an archery game: it listens to the static Arrow.OnHit and Arrow.OnFail
 * events, turns each landed arrow into metres gained, lives and bonus progress, and spawns the
 * next arrow until the lives run out. Hit and Fail both update the streak and bonus counters and
 * then go into ArrowCompleted. ArrowCompleted advances the distance, stores a new best in
 * PlayerPrefs and IO.data, switches wind images by distance band, refreshes aim, lamps, lives text
 * and target speed, and schedules the camera move. ResetData must run before any throw, because it
 * sets the lives, the starting distance, the first arrow and the default lamp color. The game ends
 * through a coroutine that waits two seconds and then calls GameController.data.Complete.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Crosstales.RTVoice;

/// <summary>
/// RequireComponent makes Unity add a GameController to the same object when this one is added; the
/// code itself reaches it through GameController.data.
/// </summary>
[RequireComponent(typeof(GameController))]
public class ControllerDistance : MonoBehaviour
{

    public Shooter shooter;

    public GameObject PanelStart;

    public GameObject target;

    /// <summary>
    /// Distance in metres at reset; ResetData also places the first arrow at x = startDistance *
    /// unitsPerMeter.
    /// </summary>
    public int startDistance;

    public GameObject[] Hearts;

    public Text distanceTxt, bestDistanceTxt, FinalScoreValue;
    public Text pop_t_targetScore, pop_t_aim, pop_t_big_target;

    public GameObject pop_delta_hearts;

    /// <summary>
    /// Score color palette, indexed 0 to 4 from best band to worst in Hit, so it needs at least
    /// five entries.
    /// </summary>
    public Color[] colors;

    public Image[] aimLamps;
    public Image[] targetLamps;

    public Image bonusTargetIcon;
    public Image bonusAimIcon;

    public BoxCollider spawnCollider;

    /// <summary>
    /// Bullseye hits (score above 8) in a row needed to switch the target bonus on; a hit of 8 or
    /// less, or a miss, resets the count.
    /// </summary>
    public int bonusTargetCombo = 3;
    /// <summary>
    /// Hits of any score in a row that switch the aim bonus on; only a miss resets this count.
    /// </summary>
    public int bonusAimCombo = 5;

    /// <summary>
    /// Throws, hit or missed, that an active bonus lasts before SetBonusState switches it off
    /// again.
    /// </summary>
    public int bonusTargetLife = 3;
    public int bonusAimLife = 3;

    /// <summary>
    /// Remaining lives: a miss costs one, a score of 9 gives one, a score above 9 gives two, and
    /// ArrowCompleted ends the game once this reaches zero.
    /// </summary>
    private int lifes;
    private int startLifesCount = 7;

    /// <summary>
    /// Read from the first target lamp in ResetData and used to paint every unlit lamp.
    /// </summary>
    private Color lampDefaultColor;

    /// <summary>
    /// World units per metre, used only for the first arrow's x position.
    /// </summary>
    private int unitsPerMeter = 3;

    /// <summary>
    /// Running distance in metres; each hit adds targetScore * 0.3 and a miss adds nothing.
    /// </summary>
    private float distance;

    private int comboHits;
    private int comboYellowHits;

    private int comboHits_bonusTarget;
    private bool bonusTargetActive;
    private int bonusTargetThrows;

    private int comboHits_bonusAim;
    private bool bonusAimActive;
    private int bonusAimThrows;

    /// <summary>
    /// Best distance loaded from IO.data at reset; the new-record sound only plays when this was
    /// above zero.
    /// </summary>
    private float lastRecord;
    /// <summary>
    /// Set once the new-record sound has played, so it sounds at most once per session.
    /// </summary>
    private bool hitRecord;

    private bool lastArrow;

    public Text My_FinalBest_Score_Text, My_Lifes_Text;

    public String VoiceName;
    public GameObject Play_Button;

    public Text Distance_Starting_Text;

    public GameObject[] WindImgs;

    public GameObject target_block;

    public Text currentdistancetext;

    private int Environment_Ins;

    /// <summary>
    /// Subscribes to the static arrow events; OnDisable removes the same handlers so a disabled or
    /// destroyed controller is no longer called.
    /// </summary>
    void OnEnable()
    {
        //register actions
        Arrow.OnHit += Hit;
        Arrow.OnFail += Fail;

    }

    void OnDisable()
    {
        Arrow.OnHit -= Hit;
        Arrow.OnFail -= Fail;
    }

    void Update() {
        // Runs every frame, so the label follows each write to BestDistance in ResetData and
        // ArrowCompleted.
        currentdistancetext.text = PlayerPrefs.GetFloat("BestDistance").ToString();
    }

    void Start()
    {
        ResetData();
    }

    /// <summary>
    /// Hands the start to GameController, hides the help panel if it is shown, lights the
    /// under-10-metre wind image and sets the target speed for the starting distance.
    /// </summary>
    public void StartPlay()
    {
       
        GameController.data.StartPlay();

        if (PanelStart.activeInHierarchy) 
        {
            PanelStart.SetActive(false);
            WindImgs[8].SetActive(true);
        }

        UpdateTargetMode();
    }
    void ShowPanelStart()
    {
        // Help is shown until ToggleNoShowAgain stores 1; after that play starts at once. With
        // help, the intro text is spoken and the play button stays hidden until wait_to_play runs
        // four seconds later.
        if (PlayerPrefs.GetInt("DistanceSkipHelp", 0) == 0)
        {
            PanelStart.SetActive(true);
            Play_Button.SetActive(false);
            Speaker.Speak(Distance_Starting_Text.text, null, Speaker.VoiceForName(VoiceName), true, 1, 1, string.Empty, 1);
            Invoke("wait_to_play", 4f);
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
    public void ToggleNoShowAgain()
    {
        // Flips the stored flag between 0 and 1, so pressing twice brings the help back.
        PlayerPrefs.SetInt("DistanceSkipHelp", PlayerPrefs.GetInt("DistanceSkipHelp", 0) == 1 ? 0 : 1);
    }
    /// <summary>
    /// Inside this method the name distance refers to the parameter; the field is changed only in
    /// ArrowCompleted and read by SpeakDistance.
    /// </summary>
    void Hit(int targetScore, float distance)
    {
        comboHits++;

        // The score pop-up is anchored to the first child of the current arrow's first child.
        var arrowPos = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0);

        // While the aim bonus is off, each hit counts toward bonusAimCombo; while it is on, each
        // hit uses up one of its bonusAimLife throws. With the defaults, five hits without a miss
        // turn it on and three more throws turn it off.
        if (!bonusAimActive)
        {
            comboHits_bonusAim++;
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

        // An active target bonus uses up a throw on every hit, whatever the score.
        if (bonusTargetActive)
        {
            bonusTargetThrows++;
            if (bonusTargetThrows == bonusTargetLife)
            {
                SetBonusState("targetBonus", false);
            }
        }

        if (targetScore > 8)
        {
            // Score 9 gives one life and any score above 9 gives two; PopUpDeltaHeart shows the
            // gain.
            int deltaLifes = targetScore == 9 ? 1 : 2; //add life when hit yellow bullsEye

            lifes += deltaLifes;

            PopUpDeltaHeart(deltaLifes);

            comboYellowHits++;

            // The bullseye streak only counts while the target bonus is off; with the default of
            // 3, three bullseyes in a row switch it on.
            if (!bonusTargetActive)
            {
                comboHits_bonusTarget++;
                if (comboHits_bonusTarget == bonusTargetCombo)
                {
                    SetBonusState("targetBonus", true);
                }
            }

            SoundController.data.PlayHitBullsEye();
            SoundController.data.PlayApplauseSound();


        }
        else
        {
            // Any hit scoring 8 or less breaks both bullseye streaks, but the aim streak keeps
            // counting.
            comboYellowHits = comboHits_bonusTarget = 0;
        }
        // Bands: 9 and above use colors[0], 7 to 8 colors[1], 5 to 6 colors[2], 3 to 4 colors[3],
        // and 2 or less colors[4].
        pop_t_targetScore.color = targetScore > 8 ? colors[0] : targetScore > 6 ? colors[1] : targetScore > 4 ? colors[2] : targetScore > 2 ? colors[3] : colors[4];
        pop_t_targetScore.text = targetScore.ToString("F0");
        // Placed 1.5 world units above the arrow point, then converted to canvas coordinates.
        pop_t_targetScore.GetComponent<RectTransform>().anchoredPosition = GameController.data.WorldToCanvasPosition(arrowPos.position + new Vector3(0, 1.5f, 0));

        pop_t_targetScore.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f, 1, 0.25f, 0);

        // Starts upside down and turns 180 degrees back while the scale punches, so the number
        // spins into place.
        pop_t_targetScore.transform.localEulerAngles = new Vector3(0, 0, -180);
        pop_t_targetScore.GetComponent<Transformer>().RotateAdd(new Vector3(0, 0, 180), 0.55f, 0);
        // Distance grows by 0.3 m per score point: a 10 adds 3.0 m and a 7 adds 2.1 m.
        ArrowCompleted(targetScore*0.3f);
        SpeakDistance();
        // Cleared only after ArrowCompleted has spawned the next arrow; play stays blocked for one
        // second until waittoplay sets it back.
        GameController.data.isPlaying = false;
        Invoke("waittoplay", 1f);

    }
    void SpeakDistance()
    {
        // Speaks the field value, which ArrowCompleted has already increased.
        Speaker.Speak(distance.ToString() + "meters", null, Speaker.VoiceForName(VoiceName), true, 1, 1, string.Empty, 1);
    }
    void waittoplay()
    {
        GameController.data.isPlaying = true;
    }
    /// <summary>
    /// A miss breaks every streak, counts as a throw for any active bonus and costs one life before
    /// ArrowCompleted(0) decides whether play goes on.
    /// </summary>
    void Fail()
    {
        comboHits = comboYellowHits = comboHits_bonusTarget = comboHits_bonusAim = 0;

        Speaker.Speak("You Missed The Shot", null, Speaker.VoiceForName(VoiceName), true, 1, 1, string.Empty, 1);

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

        lifes--;

        ArrowCompleted(0f);

    }

    void Dis_Anim_Start()
    {

    }

    void ArrowCompleted(float deltaDistance)
    {

        distance += deltaDistance;
        distanceTxt.text = distance.ToString("0.0") + " M";

        // The next arrow spawns only while lives remain; otherwise GameOver completes the game
        // after two seconds, and the rest of this method still updates the display.
        if (lifes > 0)
        {
            shooter.SpawnArrow(GetRandomPosInCollider(), 1f);
        }
        else
        {
            StartCoroutine(GameOver());
        }

        // IO.data.bs_distance is raised here, so every later gain past the new best writes again.
        // Example: with a best of 20.0 and a distance of 21.5, the labels, PlayerPrefs and IO.data
        // all take 21.5.
        if (distance > IO.data.bs_distance)
        {

            bestDistanceTxt.text = distance.ToString("0.0") + " M";
            PlayerPrefs.SetFloat("BestDistance", distance);
            My_FinalBest_Score_Text.text = distance.ToString() + " M";
            IO.data.bs_distance = distance;

            if (lastRecord > 0f && !hitRecord)
            {
                HitNewRecord();
            }
        }

        if (distance < 10)
        {
            // Below 10 m only the starting image is switched on; the band chain below switches
            // index 8 off only in the 10 to 15 band.
            WindImgs[8].SetActive(true);
        }

        // Each band switches off the images of the bands just below it, as far as one hit can jump,
        // and switches on its own.
        if (distance >= 10 && distance <15) {
            WindImgs[8].SetActive(false);
            WindImgs[0].SetActive(true);
            Invoke("Dis_Anim_Start",1f);
        } else if (distance >= 15 && distance < 17) {
            WindImgs[0].SetActive(false);
            WindImgs[1].SetActive(true);
        } else if (distance >= 17 && distance < 20) {
            // Example: from 14.0 a 10-point hit lands on 17.0 and skips the 15 to 17 band, so this
            // branch must clear index 0 as well as index 1.
            WindImgs[0].SetActive(false);
            WindImgs[1].SetActive(false);
            WindImgs[2].SetActive(true);
        } else if (distance >= 20 && distance < 22) {
            WindImgs[1].SetActive(false);
            WindImgs[2].SetActive(false);
            WindImgs[3].SetActive(true);
        } else if (distance >= 22 && distance < 25) {
            WindImgs[2].SetActive(false);
            WindImgs[3].SetActive(false);
            WindImgs[4].SetActive(true);
        } else if (distance >= 25 && distance < 30) {
            WindImgs[4].SetActive(false);
            WindImgs[5].SetActive(true);
        } else if (distance >= 30 && distance < 35) {
            WindImgs[5].SetActive(false);
            WindImgs[6].SetActive(true);
        } else if (distance >= 35) {
            WindImgs[6].SetActive(false);
            WindImgs[7].SetActive(true);
        }
        FinalScoreValue.text = distance.ToString();
        UpdateAim();
        UpdateLamps();
        UpdateHearts();
        UpdateTargetMode();
        // The camera move waits one second so the landed arrow stays in view first.
        Invoke("GoNextArrow", 1f);

    }

    /// <summary>
    /// Picks a uniform random point inside the x and y extents of the collider bounds and keeps z
    /// at the bounds center. Example: center (30, 6, 0) and size (4, 2, 2) give x in 28..32, y in
    /// 5..7 and z = 0.
    /// </summary>
    Vector3 GetRandomPosInCollider()
    {
        Vector3 c = spawnCollider.bounds.center;
        Vector3 p = c + new Vector3(UnityEngine.Random.Range(-spawnCollider.bounds.size.x / 2f, spawnCollider.bounds.size.x / 2f), UnityEngine.Random.Range(-spawnCollider.bounds.size.y / 2f, spawnCollider.bounds.size.y / 2f), 0);

        return p;
    }

    public void ResetData()
    {

        distance = startDistance;

        // Only the first arrow is placed from startDistance; later arrows come from
        // GetRandomPosInCollider.
        shooter.SpawnArrow(new Vector3(startDistance * unitsPerMeter, 6, 0f), 1f);
        lifes = startLifesCount;
        UpdateHearts();
       
        AdaptiveCamera.instance.CamFocusArrow();
        UpdateAim();
        distanceTxt.text = distance.ToString("0.0") + " M";

        // Zero scale hides every pop-up until a ScalePunch enlarges it.
        pop_t_targetScore.transform.localScale = pop_t_big_target.transform.localScale = pop_t_aim.transform.localScale = pop_delta_hearts.transform.localScale = Vector3.zero;

        lastRecord = IO.data.bs_distance;
        // Both branches write the stored best to PlayerPrefs, so the label driven by Update shows
        // it, including 0 when no record exists yet.
        if (lastRecord > 0)
        {
            bestDistanceTxt.text = lastRecord.ToString("0.0") + " M";
            My_FinalBest_Score_Text.text = lastRecord.ToString() + " M";
            PlayerPrefs.SetFloat("BestDistance", lastRecord);
        }
        else
        {
            PlayerPrefs.SetFloat("BestDistance", lastRecord);
        }

        // Lamps are only repainted after a throw, so whatever color the first target lamp has here
        // becomes the unlit color for both lamp rows.
        lampDefaultColor = targetLamps [0].color;

    }

    /// <summary>
    /// Update hearts
    /// </summary>
    public void UpdateHearts()
    {

        // Lives are shown as a number in My_Lifes_Text.
        My_Lifes_Text.text = lifes.ToString();

    }

    void PopUpDeltaHeart(int delta)
    {

        // Builds text such as "+2": the sign comes from delta and the digits from its absolute
        // value.
        pop_delta_hearts.GetComponentInChildren<Text>().text = delta > 0 ? "+" : "-";
        pop_delta_hearts.GetComponentInChildren<Text>().text += Mathf.Abs(delta).ToString();

        // Starts upside down and turns back 180 degrees while the scale punches.
        pop_delta_hearts.transform.localRotation = Quaternion.Euler(0, 0, -180);

        pop_delta_hearts.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.75f, 1, 1.5f, 0);
        pop_delta_hearts.GetComponent<Transformer>().RotateAdd(new Vector3(0, 0, 180), 0.75f, 0);

    }

    void UpdateLamps()
    {

        // Lamp number k, counted from 1, is green when its streak is at least k. Example:
        // comboHits_bonusTarget = 2 with three target lamps lights the first two.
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
    /// <summary>
    /// Switching a bonus either way resets its throw counter, so a new bonus always lasts its full
    /// life. A name other than the two known ones changes no state but still plays the sound when
    /// enable is true.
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
    void UpdateTargetMode()
    {
        // The target moves at 0.05 up to 30 m and at 0.1 beyond; the later calls override this
        // first one.
        target.transform.parent.GetComponent<Target>().SetTargetSpeed(0.1f);
        if (distance <= 30)
        {

            target.transform.parent.GetComponent<Target>().SetTargetSpeed(0.05f);
        }
        if (distance > 30)
        {

            target.transform.parent.GetComponent<Target>().SetTargetSpeed(0.1f);
        }

    }

    public void HitNewRecord()
    {
        SoundController.data.PlayNewRecord();
        hitRecord = true;
    }

    /// <summary>
    /// Runs one second after ArrowCompleted; the camera choice follows GameController.data.fpvMode.
    /// </summary>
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


    /// <summary>
    /// Copies the aim bonus state to the shooter after every throw and at reset.
    /// </summary>
    public void UpdateAim()
    {
        if (bonusAimActive)
        {
            shooter.isAimExtended = true;
        }
        else
        {
            shooter.isAimExtended = false;
        }
    }


    /// <summary>
    /// Waits two seconds so the last arrow and its pop-ups are seen before the game is completed.
    /// </summary>
    IEnumerator GameOver()
    {

        yield return new WaitForSeconds(2);

        GameController.data.Complete();

    }


}
