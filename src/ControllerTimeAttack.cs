/*
 * Runs the time-attack mode of an archery game: a fill bar drains every frame during play, hits
 * refill it in proportion to their score and add streak points, and the game ends once the bar is
 * empty. Handlers for the static Arrow events update the streak and bonus counters; Hit and Fail
 * then go into ArrowCompleted. ArrowCompleted spawns the next arrow while time remains, switches
 * wind images by score and starts GameOver once lastArrow is set. The first of Update, Throw or
 * ArrowCompleted to see an empty bar sets lastArrow, and Update also calls
 * GameController.data.Complete at that moment. Score and best score are kept here and in IO.data,
 * which is saved on each new best.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Crosstales.RTVoice;

[RequireComponent(typeof(GameController))]
public class ControllerTimeAttack : MonoBehaviour
{
    public Shooter shooter;

    public GameObject PanelStart;

    public GameObject target;

    /// <summary>
    /// Drain and refill rate: Update removes gameSpeed / 100 of the bar per second, and a hit adds
    /// gameSpeed * score / 200.
    /// </summary>
    public float gameSpeed;

    public Image timeProgress;

    /// <summary>
    /// Lifetime passed to Shooter.SpawnArrow for every arrow after the first.
    /// </summary>
    public float arrowLifeTime;

    public Text scoreTxt, bestScoreTxt, FinalScoreValue;
    public Text My_Final_Best_Score;
    public Text pop_t_comboScore, pop_t_targetScore, pop_t_aim, pop_t_big_target;

    public BoxCollider spawnCollider;

    public Color[] colors;

    public Image[] aimLamps;
    public Image[] targetLamps;

    public Image bonusTargetIcon;
    public Image bonusAimIcon;

    public AudioSource ClockSound;

    public int bonusTargetCombo = 3;
    public int bonusAimCombo = 5;

    public int bonusTargetLife = 3;
    public int bonusAimLife = 3;

    private Color lampDefaultColor;

    private int score;
    /// <summary>
    /// Running sum of the scores in the current hit streak; a miss resets it to zero.
    /// </summary>
    private int comboScore;
    private int comboHits;
    private int comboYellowHits;

    private int comboHits_bonusTarget;
    private bool bonusTargetActive;
    private int bonusTargetThrows;

    private int comboHits_bonusAim;
    private bool bonusAimActive;
    private int bonusAimThrows;

    /// <summary>
    /// Best score loaded from IO.data at reset; the new-record sound needs it to be above zero.
    /// </summary>
    private int lastRecord;
    private bool hitRecord;

    private bool lastArrow;

    public GameObject Play_Button;
    public GameObject[] WindImg;

    public String VoiceName;

    public Text Time_Starting_Text;

    void OnEnable()
    {
        //register actions
        Arrow.OnHit += Hit;
        Arrow.OnFail += Fail;
        Arrow.OnThrow += Throw;
    }

    void OnDisable()
    {
        Arrow.OnHit -= Hit;
        Arrow.OnFail -= Fail;
        Arrow.OnThrow -= Throw;
    }

    // Use this for initialization
    void Start()
    {
        ResetData();
    }

    void Update()
    {

        if (GameController.data.gameState == GameController.State.InGame)
        {

            // Example: gameSpeed 2 drains 0.02 per second, so a full bar lasts 50 seconds. Unity
            // clamps Image.fillAmount to 0..1, which lets the exact comparison with 0 below
            // succeed.
            timeProgress.fillAmount -= gameSpeed * Time.deltaTime / 100;

            // lastArrow makes sure Complete is called only once.
            if (timeProgress.fillAmount == 0 && !lastArrow)
            {
                lastArrow = true;
                ClockSound.Stop();
                GameController.data.Complete();    
            }

            if (!ClockSound.isPlaying)
            {
                ClockSound.Play();
            }
            // Pitch rises from 1 at a full bar to 2 at an empty one, so the ticking speeds up as
            // time runs out.
            ClockSound.pitch = 2f - timeProgress.fillAmount;
        }
        else
        {
            if (ClockSound.isPlaying)
            { 
                ClockSound.Pause();
            }
        }

    }

    public void StartPlay()
    {
        GameController.data.StartPlay();

        if (PanelStart.activeInHierarchy)
        {
            PanelStart.SetActive(false);
        }

        ClockSound.Play();

        // The target starts in mode 2 at speed 0.1; GoNextArrow later slows it to 0.05 above a
        // score of 1000 in FPV mode.
        target.transform.parent.GetComponent<Target>().SetTargetMode(2);
        target.transform.parent.GetComponent<Target>().SetTargetSpeed(0.1f);
    }

    void ShowPanelStart()
    {
        if (PlayerPrefs.GetInt("TimeSkipHelp", 0) == 0)
        {
            PanelStart.SetActive(true);
            Play_Button.SetActive(false);
            Speaker.Speak(Time_Starting_Text.text, null, Speaker.VoiceForName(VoiceName), true, 1, 1, string.Empty, 1);


        }
        else
        {
            StartPlay();
        }
        // This runs in both branches, so the play button comes back after four seconds even when
        // help is skipped.
        Invoke("wait_to_play",4f);
    }

    void wait_to_play()
    {
        Play_Button.SetActive(true);
    }

    public void ToggleNoShowAgain()
    {
        PlayerPrefs.SetInt("TimeSkipHelp", PlayerPrefs.GetInt("TimeSkipHelp", 0) == 1 ? 0 : 1);
    }

    void Throw()
    {
        // An arrow released with an empty bar becomes the last one and silences the clock.
        if (timeProgress.fillAmount == 0 && !lastArrow)
        {
            lastArrow = true;
            ClockSound.Stop();
        }
    }

    void Hit(int targetScore, float distance)
    {
        // The bar ran out while this arrow flew: Update has already completed the game.
        if (GameController.data.gameState == GameController.State.Complete)
        {
            return;
        }
        if (!lastArrow)
        {
            // Example: gameSpeed 2 and a score of 10 add 0.1 of the bar, which is five seconds at
            // that speed. Once lastArrow is set, hits no longer refill the bar.
            timeProgress.fillAmount += (gameSpeed * targetScore) / 200;
        }

        comboHits++;

        var arrowPos = shooter.currentArrow.transform.GetChild(0).transform.GetChild(0);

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
            comboYellowHits++;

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
            comboYellowHits = comboHits_bonusTarget = 0;
        }

        // AddScore later adds this whole running total on each hit. Example: hits of 10, 8 and 9
        // give comboScore 10, 18 and 27 and raise the score by 55.
        comboScore += targetScore;

        pop_t_targetScore.color = targetScore > 8 ? colors[0] : targetScore > 6 ? colors[1] : targetScore > 4 ? colors[2] : targetScore > 2 ? colors[3] : colors[4];
        // From the second hit of a streak, the pop-up gets a leading plus sign.
        pop_t_targetScore.text = comboHits > 1 ? "+" + targetScore.ToString("F0") : targetScore.ToString("F0");
        pop_t_targetScore.GetComponent<RectTransform>().anchoredPosition = GameController.data.WorldToCanvasPosition(arrowPos.position + new Vector3(0, 1.5f, 0));

        pop_t_targetScore.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f, 1, 0.25f, 0);

        pop_t_targetScore.transform.localEulerAngles = new Vector3(0, 0, -180);
        pop_t_targetScore.GetComponent<Transformer>().RotateAdd(new Vector3(0, 0, 180), 0.55f, 0);

        // The combo pop-up starts 2 units below the arrow, moves to the score label over one
        // second and punches up from zero scale.
        if (comboHits > 1)
        {
            pop_t_comboScore.text = "+" + comboScore.ToString();
            pop_t_comboScore.GetComponent<RectTransform>().anchoredPosition = GameController.data.WorldToCanvasPosition(arrowPos.position - new Vector3(0, 2, 0));
            pop_t_comboScore.GetComponent<Transformer>().MoveTo(GameController.data.WorldToCanvasPosition(scoreTxt.transform.position), 1f, 0.5f);
            pop_t_comboScore.transform.localScale = Vector3.zero;
            pop_t_comboScore.GetComponent<Transformer>().ScalePunch(Vector3.one, 0.5f, 1, 1f, 0);
        }

        Speaker.Speak(targetScore.ToString() + "seconds", null, Speaker.VoiceForName(VoiceName), true, 1, 1, string.Empty, 1);


        AddScore(comboScore);

        ArrowCompleted();
        // Cleared after ArrowCompleted; waittoplay sets it back one second later.
        GameController.data.isPlaying = false;
        Invoke("waittoplay", 1f);
    }

    void waittoplay()
    {
        GameController.data.isPlaying = true;
    }
    void Fail()
    {
        // The bar ran out while this arrow flew: Update has already completed the game.
        if (GameController.data.gameState == GameController.State.Complete)
        {
            return;
        }
        // A miss breaks every streak and the combo sum, and it adds no time to the bar.
        comboHits = comboYellowHits = comboHits_bonusTarget = comboHits_bonusAim = comboScore = 0;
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

        ArrowCompleted();
    }


    void ArrowCompleted()
    {

        // The flag is read here, before the empty-bar check further down can set it.
        if (lastArrow)
        {

            StartCoroutine(GameOver());

        }
        else
        {
            UpdateAim();
        }

        FinalScoreValue.text = score.ToString();
        UpdateLamps();
        Invoke("GoNextArrow", 1f);

        // New arrows spawn only while time remains, and they use arrowLifeTime.
        if (timeProgress.fillAmount > 0)
        {

            shooter.SpawnArrow(GetRandomPosInCollider(), arrowLifeTime);

        }

        if (timeProgress.fillAmount == 0 && !lastArrow)
        {
            lastArrow = true;
            ClockSound.Stop();
        }
        AdaptiveCamera.instance.CamFocusArrow();

        // Example: a score of 250 switches index 0 off and index 1 on. The 300 and 400 bands each
        // switch only one image, and scores from 1200 to 1499 match no branch, so the images stay
        // as they were.
        if (score >= 100 && score < 200) {
            WindImg[0].SetActive(true);
        } else if (score >= 200 && score < 300) {
            WindImg[0].SetActive(false);
            WindImg[1].SetActive(true);
        } else if (score >= 300 && score < 400) {
            WindImg[1].SetActive(false);
        } else if (score >= 400 && score < 500) {
            WindImg[2].SetActive(true);
        } else if (score >= 500 && score < 700) {
            WindImg[2].SetActive(false);
            WindImg[3].SetActive(true);
        } else if (score >= 700 && score < 900) {
            WindImg[3].SetActive(false);
            WindImg[4].SetActive(true);
        } else if (score >= 900 && score < 1100) {
            WindImg[4].SetActive(false);
            WindImg[5].SetActive(true);
        } else if (score >= 1100 && score < 1200) {
            WindImg[5].SetActive(false);
            WindImg[6].SetActive(true);
        } else if (score >= 1500) {
            WindImg[6].SetActive(false);
            WindImg[7].SetActive(true);
        }

    }

    void GoNextArrow()
    {
        
        // In FPV mode the spawn area moves farther away as the score grows. The checks run in
        // ascending order, so the highest threshold passed wins: a score of 1200 moves x to 34 and
        // then to 44. Arrows spawned after this call use the new spot, because the collider bounds
        // follow its transform.
        if (GameController.data.fpvMode)
        { 
            AdaptiveCamera.instance.GotoFPV();
                if (score > 500)
                {
                print("Increase Distance Of Bow");
                spawnCollider.transform.position = new Vector3(34, spawnCollider.transform.position.y, spawnCollider.transform.position.z); 
                }
                if(score > 1000)
                {
                print("Increase Distance Of Bow");
                spawnCollider.transform.position = new Vector3(44, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
            }
            if (score > 1500)
            {
                print("Increase Distance Of Bow");
                spawnCollider.transform.position = new Vector3(54, spawnCollider.transform.position.y, spawnCollider.transform.position.z);
            }
            if (score > 1000) {

                target.transform.parent.GetComponent<Target>().SetTargetSpeed(0.05f);
            }
        }
        else
        {
            AdaptiveCamera.instance.CamFocusArrow();

        }

    }

    void UpdateLamps()
    {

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

    /// <summary>
    /// Punches the sprite's scale to 1.2 and makes it fully opaque while keeping its color.
    /// </summary>
    void HitSectorSprite(Image sprite)
    {
        sprite.GetComponent<Transformer>().ScalePunch(new Vector3(1.2f, 1.2f), 0.3f, 1, 0);
        Color color = sprite.color;
        color.a = 1;
        sprite.color = color;
    }

    /// <summary>
    /// Adds the value and shows the total. A new best updates both labels, PlayerPrefs "BestScore"
    /// and IO.data.bs_time, then saves IO.data at once; the record sound needs an earlier best
    /// above zero.
    /// </summary>
    public void AddScore(int score_value)
    {

        score += score_value;
        scoreTxt.text = score.ToString();

        if (score > IO.data.bs_time)
        {

            bestScoreTxt.text = score.ToString();
            My_Final_Best_Score.text = score.ToString();

            PlayerPrefs.SetInt("BestScore", score);
            IO.data.bs_time = score;
            IO.data.Save();

            if (lastRecord > 0 && !hitRecord)
            {
                HitNewRecord();
            }
        }
    }

    public void HitNewRecord()
    {
        SoundController.data.PlayNewRecord();
        hitRecord = true;
    }

    /// <summary>
    /// Copies the aim bonus state to the shooter.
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

    public void ResetData()
    {

        // Read before anything else, so UpdateLamps can restore unlit lamps to this color.
        lampDefaultColor = targetLamps[0].color;

        score = 0;

        // The first arrow gets a lifetime of 1 instead of arrowLifeTime.
        shooter.SpawnArrow(GetRandomPosInCollider(), 1f);
        AdaptiveCamera.instance.CamFocusArrow();
        UpdateAim();
        scoreTxt.text = score.ToString();
          
        // Zero scale hides every pop-up until a ScalePunch enlarges it.
        pop_t_targetScore.transform.localScale
        = pop_t_comboScore.transform.localScale
        = pop_t_big_target.transform.localScale
        = pop_t_aim.transform.localScale
        = Vector3.zero;

        // The stored best is shown on both labels, even when it is zero.
        lastRecord = IO.data.bs_time;
        bestScoreTxt.text = lastRecord.ToString();
        My_Final_Best_Score.text = lastRecord.ToString();
    }

    /// <summary>
    /// Picks a uniform random point inside the x and y extents of the collider bounds and keeps z
    /// at the bounds center.
    /// </summary>
    public Vector3 GetRandomPosInCollider()
    {
        Vector3 c = spawnCollider.bounds.center;
        Vector3 p = c + new Vector3(UnityEngine.Random.Range(-spawnCollider.bounds.size.x / 2f, spawnCollider.bounds.size.x / 2f), UnityEngine.Random.Range(-spawnCollider.bounds.size.y / 2f, spawnCollider.bounds.size.y / 2f), 0);

        return p;
    }

    /// <summary>
    /// Waits two seconds so the last arrow is seen before the game is completed.
    /// </summary>
    IEnumerator GameOver()
    {

        yield return new WaitForSeconds(2);

        GameController.data.Complete();

    }
}
