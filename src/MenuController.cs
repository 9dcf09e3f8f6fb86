/*
 * Drives the main menu scene. While the object is enabled, it listens for daily reward claims and
 * adds each reward to both a reward total and TotalCoins. Start opens the level panel directly
 * when ControllerArcade.OpenLevelPanel is 1, and fills the sensitivity slider from IO. Mode
 * buttons show a loading screen and load their scene after a short coroutine delay. Choosing a
 * level stores the level number and loads the arcade scene through the scene loader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using NiobiumStudios;
public class MenuController : MonoBehaviour {
  
    public bl_SceneLoader loading;
    public GameObject panelSettings;
    public GameObject mainmanu;
    /// <summary>
    /// Assigned in Start, not Awake, so it is unset for any script that reads it earlier.
    /// </summary>
    public static MenuController data;
    public Slider sensivitySlider;
    public float secretTimer;
    public bool True;
    public GameObject level_Penal;
    public GameObject Loading_Screen;
    public int secretTaps;
    
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the handler from staying attached to
	/// the rewards singleton after this menu is disabled or destroyed.
	/// </summary>
	void OnEnable () 
	{
		DailyRewardsCore<DailyRewards>.instance.onClaimPrize += OnClaimPrizeDailyRewards;
	}
	void OnDisable () 
	{
		DailyRewardsCore<DailyRewards>.instance.onClaimPrize -= OnClaimPrizeDailyRewards;
	}
	/// <summary>
	/// For example, with TotalCoins at 200 and a reward of 50, TotalCoins becomes 250. The explicit
	/// Save comes before that write, so it is flushed at the next PlayerPrefs save.
	/// </summary>
	public void OnClaimPrizeDailyRewards (int day) 
	{
		Reward reward = DailyRewardsCore<DailyRewards>.instance.GetReward(day);
		Debug.Log( reward.unit);
		Debug.Log(reward.reward);
		var rew = PlayerPrefs.GetInt ("MY_REWARD_KEY", 0);
		rew += reward.reward;
		PlayerPrefs.SetInt ("MY_REWARD_KEY", rew);
		PlayerPrefs.Save ();
		// The claimed reward is added to the player's coins.
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + reward.reward);
	}

    void Start()
    {
		// When ControllerArcade.OpenLevelPanel is 1 the menu opens straight on level selection
		// instead of the main panel.
		if (ControllerArcade.OpenLevelPanel == 1) 
		{
			level_Penal.SetActive (true);
			mainmanu.SetActive (false);
		}

        data = this;
        panelSettings.SetActive(false);
        sensivitySlider.value = IO.data.sensivity;
    }

    public void UpdateSensivitySlider()
    {
        IO.data.sensivity = sensivitySlider.value;
        IO.data.Save();
    }
    void Update()
    {
        // In the menu, escape quits the application instead of pausing.
        if (Input.GetKeyDown("escape")) Application.Quit();
    }

    public void LoadScene(string scene_id)
    {
        loading.LoadLevel(scene_id);
    }
    public void switchSettings()
    {
        panelSettings.SetActive(!panelSettings.activeInHierarchy);
    }

    public void Select_Level(int Level)
    {
        // The level number is stored under Levels before the arcade scene loads.
        PlayerPrefs.SetInt("Levels", Level);
        loading.LoadLevel("1_Arcade");
    }

    public void LevelBack()
    {
        level_Penal.SetActive(false);
        mainmanu.SetActive(true);
        ConsoliAds.Instance.initialize(True);
        // The ad call here passes 0, whereas GameController passes 1.
        ConsoliAds.Instance.ShowInterstitial(0);
    }
    public void StoryMode()
    {
        mainmanu.SetActive(false);
        level_Penal.SetActive(true);
    }
    public void iVS1Mode()
    {
        loading.LoadLevel("1vs1 Mode");
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void Story_Mode_Btn()
    {
        StartCoroutine(WaitForStoryLoading());
    }

    public void Distance_Mode_Btn()
    {
        StartCoroutine(WaitForDistanceLoading());
    }

    public void Time_Mode_Btn()
    {
        StartCoroutine(WaitForTimeLoading());
    }

    public void RateGame()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }


    IEnumerator WaitForDistanceLoading()
    {
        Loading_Screen.SetActive(true);
        // WaitForSeconds counts scaled time, so at a time scale of 1.5 the 3 seconds last about 2
        // real seconds.
        yield return new WaitForSeconds(3);
        
        SceneManager.LoadScene("My_Distance_Mode");
    }

    IEnumerator WaitForTimeLoading()
    {
        Loading_Screen.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("My_Time_Mode");
    }
    /// <summary>
    /// No scene is loaded here. After one second the loading screen is swapped for the level panel,
    /// and the main panel is left as it is.
    /// </summary>
    IEnumerator WaitForStoryLoading()
    {
        Loading_Screen.SetActive(true);
        yield return new WaitForSeconds(1);
        Loading_Screen.SetActive(false);
        level_Penal.SetActive(true);
        print("levels_screen");
        }

    IEnumerator WaitFor1V1Loading()
    {
        // The scene loader starts first, and the direct load follows 1.5 scaled seconds later.
        loading.LoadLevel("My_1V1_Mode");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("My_1V1_Mode");
    }
}
