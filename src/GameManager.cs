using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private bool _isgameover;
    [SerializeField]
    private GameObject _PausePanel;
    private Animator _pauseAnimator;
    // Start is called before the first frame update

    //is srtarting as false and we enable the restart feature when game is over
    void Start()
    {
        _isgameover = false;

        _pauseAnimator = GameObject.Find("Pause_menu").GetComponent<Animator>();
        // The pause menu animator runs on unscaled time so it can still play while timeScale is 0.
        _pauseAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
        
    }

    // Update is called once per frame
    void Update()
    {
        //we will restart the current level by pressing R  
        if (Input.GetKeyDown(KeyCode.R)==true && _isgameover)
        {
            Time.timeScale = 1f;
            SceneManager.LoadScene(1);
        }
        //quit by clicking q
        if (Input.GetKeyDown(KeyCode.Q)==true)
        {
            Application.Quit();
        }
        // Pausing shows the panel and sets timeScale to 0, which also halts coroutine waits and
        // every Time.deltaTime movement.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _PausePanel.SetActive(true);
            _pauseAnimator.SetBool("IsPaused", true);
            Time.timeScale = 0;
        }
    }

    public void GameOver()
    {
        _isgameover = true;
    }

    public void ResumeGame()
    {
        _PausePanel.SetActive(false);
        Time.timeScale = 1f;
    }
    public void BackToMainmenu()
    {
        // timeScale is set back to 1 before loading, because it stays 0 in the next scene
        // otherwise.
        _PausePanel.SetActive(false);
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }
}
