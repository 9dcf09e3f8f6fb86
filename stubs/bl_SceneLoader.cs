// Stands in for the loading-screen asset's bl_SceneLoader: a small replacement that loads the named
// scene through SceneManager.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }
}
