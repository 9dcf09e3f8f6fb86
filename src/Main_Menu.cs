/*
 * Runs the profile and main menu panels. The player's name and a dropdown choice are stored in
 * PlayerPrefs under PlayerName and Flag. Every frame it re-reads the name, coins and best values
 * from PlayerPrefs. As a result, writes made elsewhere, such as daily reward coins, appear on the
 * next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Main_Menu : MonoBehaviour
{
    public Dropdown dropdown;
    public InputField Name;
    public Text Nameinput;
    public GameObject Mainpenal;
    public GameObject Profile_penal;
    public GameObject Quit_Penal;
    public Text Total_Coins;
    public Text  Player_Best_Distance;
    public Text Player_Best_Score;
    void Start()
    {
        // The dropdown index is stored as an int, and an unset key gives index 0.
        dropdown.value = PlayerPrefs.GetInt("Flag");
        Name.text = PlayerPrefs.GetString("PlayerName");
    }

    void Update()
    {
        // These labels are polled every frame instead of being updated when a value changes.
        Nameinput.text = PlayerPrefs.GetString("PlayerName");
        Total_Coins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        Player_Best_Distance.text = PlayerPrefs.GetFloat("BestDistance").ToString();
        Player_Best_Score.text = PlayerPrefs.GetInt("BestScore").ToString();
    }
    /// <summary>
    /// Returns to the main panel and then stores the current dropdown and name.
    /// </summary>
    public void Save()
    {
       Mainpenal.SetActive(true);
       Profile_penal.SetActive(false);

        PlayerPrefs.SetInt("Flag" ,dropdown.value);
        PlayerPrefs.SetString("PlayerName", Name.text);

    }

    public void Profile()
    {
        Mainpenal.SetActive(false);
        Profile_penal.SetActive(true);
    }



    
    /// <summary>
    /// Closes the quit confirmation that Quit opens; Yes exits instead.
    /// </summary>
    public void NO()
    {
        Quit_Penal.SetActive(false);
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void Quit()
    {
        Quit_Penal.SetActive(true);
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=com.example.game");
    }

    public void MORE()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000"); 
    }






}
