/*
 * Loads the scene at build index 1 when LoadScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    
    public void LoadScene()
    {
        SceneManager.LoadScene(1);
    }
}
