/*
 * Runs one gameplay scene's flow: a static singleton holds the current run's state, its panels and
 * its time scale. StartPlay moves the state from StartUp to InGame. TogglePause switches between
 * InGame and Paused, and Complete, Level_Complete and Level_Fail end the run. Time.timeScale is
 * 1.5 in third-person view, 1 in first-person view and 0 while paused. Each ending saves the IO
 * data and shows an interstitial ad. Because IO.data.sensivity is read in Start, the IO singleton
 * must already be set up when this scene starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, which runs before any Start in the scene, so other scripts' Start methods
    /// can reach this controller through it.
    /// </summary>
    public static GameController data;
    public GameObject GameUI, PanelPause, PanelComplete, DebugButtonsPanel;
    public Shooter shooter;
    public bool isPlaying = false;
    /// <summary>
    /// TogglePause does nothing in StartUp or Complete, so once a run has ended it can no longer be
    /// paused.
    /// </summary>
    public State gameState;
    public Slider sensivitySlider;
    public bool fpvMode;
    public RectTransform canvasRect;
    public enum State
    {
        InGame,
        Paused,
        Complete,
        StartUp
    }
    /// <summary>
    /// This is a per-instance field, so reloading the scene resets it to 0 and allows the award
    /// again.
    /// </summary>
    private int  levelCompleteCount = 0;
    /// <summary>
    /// Passed as the argument to every ad initialize call in this class.
    /// </summary>
    public bool True;
    public Text Player_Name;
    public Text Good_Job_Text;
    public GameObject Panel_Success, Panel_Fail;
     public GameObject RatePanel;
    void Awake()
    {
        data = this;
    }
    void Start () {
        gameState = State.StartUp;
        GameUI.SetActive(false);
        PanelPause.SetActive(false);
        PanelComplete.SetActive(false);
        // BroadcastMessage reaches this object and all of its children.
        this.BroadcastMessage("ShowPanelStart");
        // 1.5 is the third-person speed that SwitchViewMode and TogglePause also restore.
        Time.timeScale = 1.5f;
        sensivitySlider.value = IO.data.sensivity;
        Player_Name.text = PlayerPrefs.GetString("PlayerName");
    }
    void Update()
    {
        if (Input.GetKeyDown("escape")) TogglePause();
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Reloading by name rebuilds the scene, which resets this controller's state.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }
    public void StartPlay()
    {
        GameUI.SetActive(true);
        isPlaying = true;
        gameState = State.InGame;
    }
    public void Complete()
    {
        PanelComplete.SetActive(true);
        isPlaying = false;
        gameState = State.Complete;
        // The greeting uses the name that the profile menu stores under PlayerName.
        Good_Job_Text.text = "Good Job " + PlayerPrefs.GetString("PlayerName");
        SoundController.data.PlayGameOver();
        IO.data.Save();
        ConsoliAds.Instance.initialize(True);
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void Level_Complete()
    {
        // levelCompleteCount makes the 100-coin award and success panel happen once per scene load,
        // even if called repeatedly.
        if (levelCompleteCount == 0)
        {
            Panel_Success.SetActive(true);
            Good_Job_Text.text = "Good Job " + PlayerPrefs.GetString("PlayerName");
            isPlaying = false;
            gameState = State.Complete;
            SoundController.data.PlayWonApplauseSound();
            IO.data.Save();
            // The 100 coins go to TotalCoins, the same key that the menu displays and that daily
            // rewards add to.
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 100);
            levelCompleteCount = 1;
            ConsoliAds.Instance.initialize(True);
            ConsoliAds.Instance.ShowInterstitial(1);
        }
    }


    public void Level_Fail()
    {
        Panel_Fail.SetActive(true);
        isPlaying = false;
        gameState = State.Complete;
        SoundController.data.PlayGameOver();
        IO.data.Save();
        ConsoliAds.Instance.initialize(True);
        ConsoliAds.Instance.ShowInterstitial(1);
    }


    public void RateGameBtn(string bundle_ID)
    {
        // bundle_ID is appended unchanged as the store page's id query value.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundle_ID);
        RatePanel.SetActive(false);
    }
    public void RateLaterBtn()
    {
        RatePanel.SetActive(false);
    }


    public void Restart() {
        SceneManager.LoadScene (SceneManager.GetActiveScene().name);
        ConsoliAds.Instance.initialize(True);
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    /// <summary>
    /// fpvMode is read here but not written, so both the camera change and the new time scale
    /// follow its value at the moment of the call.
    /// </summary>
    public void SwitchViewMode(){
		if (fpvMode){
			AdaptiveCamera.instance.GotoTPV();
		} else{
			AdaptiveCamera.instance.GotoFPV();
		}
		Time.timeScale = fpvMode ? 1 : 1.5f;
		shooter.UpdateAim();
	}

    public void TogglePause()
    {
        if (gameState == State.StartUp || gameState == State.Complete)
            return;

        isPlaying = !isPlaying;

        PanelPause.SetActive(!isPlaying);
        // For example, in third-person view the first call gives isPlaying false, shows the pause
        // panel and sets the scale to 0. The next call gives isPlaying true, hides the panel and
        // restores 1.5.
        Time.timeScale = (isPlaying) ? (fpvMode ? 1 : 1.5f) : 0;

        gameState = (isPlaying) ? State.InGame : State.Paused;

        // The interstitial is shown on both pause and resume.
        ConsoliAds.Instance.initialize(True);
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void UpdateSensivitySlider()
    {
        IO.data.sensivity = sensivitySlider.value;
        // Every slider change rewrites the save file.
        IO.data.Save();
    }

    public void LoadMenu()
    {
        // Build index 0 is loaded, not a scene name.
        SceneManager.LoadScene(0);
    }
    public void ToggleDebugPanel()
    {
        DebugButtonsPanel.SetActive(!DebugButtonsPanel.activeInHierarchy);
    }
    public void ClearData()
    {
        // Resets the IO file to its defaults and then wipes every PlayerPrefs key, including the
        // name, coins and best scores.
        IO.data.Clear();
        PlayerPrefs.DeleteAll();
    }

	public Vector2 WorldToCanvasPosition (Vector3 position){
		//Vector position (percentage from 0 to 1) considering camera size.
		//For example (0,0) is lower left, middle is (0.5,0.5)
	    Vector2 temp = Camera.main.WorldToViewportPoint(position);
	 
	    //Calculate position considering our percentage, using our canvas size
	    //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
	    temp.x *= canvasRect.sizeDelta.x;
	    temp.y *= canvasRect.sizeDelta.y;
	 
	    //The result is correct only if the canvas pivot is (0,0), so offset it by the pivot
	    temp.x -= canvasRect.sizeDelta.x * canvasRect.pivot.x;
	    temp.y -= canvasRect.sizeDelta.y * canvasRect.pivot.y;
	 
	    // For example, a point at the viewport centre on a (1100,500) canvas with pivot (0.5,0.5)
	    // gives (550,250) minus (550,250), which is (0,0).
	    return temp;
	}
}
