/*
 * Keeps settings and best scores in a JSON file named gameData.dat under
 * Application.persistentDataPath, and shares them through a static instance that survives scene
 * loads. Save copies the public fields into a DataFile and writes it as JSON. Load reads the file
 * back. Clear writes the defaults and then reloads them. A missing or unreadable file falls back
 * to Clear. Data is also saved when the application quits.
 */
using UnityEngine;
using System.IO;

public class IO : MonoBehaviour {
    #region variables
    public static IO data;
    public float sensivity;
    public float music_volume;
    public float sound_volume;
    public int bs_arcade;
    public int bs_time;
    public float bs_distance;
    #endregion


    /// <summary>
    /// JsonUtility needs this class to be serializable. A new setting must be added here and in
    /// Save, Load and Clear.
    /// </summary>
    [System.Serializable]
    public class DataFile
    {
        public float sensivity;
        public float music_volume;
        public float sound_volume;
        public int bs_arcade;
        public int bs_time;
        public float bs_distance;
    }

	void Awake () {
        // Load runs before the duplicate check, so a duplicate that is about to be destroyed still
        // reads the file.
        Load();
        if (data == null)
        {
            DontDestroyOnLoad(gameObject);
            data = this;
        }
        else if (data != this)
        {
            // Only the first instance is kept, so its values win over any duplicate placed in a
            // later scene.
            Destroy(gameObject);
        }
    }
    void OnApplicationQuit()
    {
        Save();
    }
    #region Methods
    public void Save()
    {
        DataFile d = new DataFile();
        d.sensivity = this.sensivity;
        d.music_volume = this.music_volume;
        d.sound_volume = this.sound_volume;
        d.bs_arcade = this.bs_arcade;
        d.bs_time = this.bs_time;
        d.bs_distance = this.bs_distance;
        File.WriteAllText(Application.persistentDataPath + "/gameData.dat", JsonUtility.ToJson(d));
    }
    public void Load()
    {
        try
        {
            if (File.Exists(Application.persistentDataPath + "/gameData.dat"))
            {
                // Fields that are absent from the JSON keep the DataFile defaults, which are 0 for
                // every field.
                DataFile d = JsonUtility.FromJson<DataFile>(File.ReadAllText(Application.persistentDataPath + "/gameData.dat"));
                sensivity = d.sensivity;
                music_volume = d.music_volume;
                sound_volume = d.sound_volume;
                bs_arcade = d.bs_arcade;
                bs_time = d.bs_time;
                bs_distance = d.bs_distance;
            }
            else
            {
                Clear();
            }
        }
        catch (System.Exception e)
        {
            // Any failure, such as malformed JSON or a read error, is logged and then replaced
            // with defaults, which overwrites the file.
            Debug.Log(e.Message);
            Clear();
        }
    }
    public void Clear()
    {
        // Defaults are a sensitivity of 1, both volumes at 1 and all best values at 0.
        DataFile d = new DataFile();
        d.sensivity = 1;
        d.music_volume = 1.0f;
        d.sound_volume = 1.0f;
        d.bs_arcade = 0;
        d.bs_time = 0;
        d.bs_distance = 0;
        File.WriteAllText(Application.persistentDataPath + "/gameData.dat", JsonUtility.ToJson(d));
        // Reloading copies the defaults into the fields through the same path as a normal load.
        Load();
    }
    #endregion
}
