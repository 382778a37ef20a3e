using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UImanager : MonoBehaviour
{
    [SerializeField]
    private Text Score_text;
    //we use UI namespace because of the use of image it will show us where to use image
    [SerializeField]
    private Image _livesimg;
    [SerializeField]
    private Sprite[] _livesDisplay;
    [SerializeField]
    private Text _GameIsOver;
    [SerializeField]
    private Text _RestartLevel;

    private GameManager _GM;

    //we are going to use this to reference the actual script and this helps when we have a null checker(alert message)
    

    // Start is called before the first frame update
    void Start()
    {
        //this makes the start score on the screen as 0

        Score_text.text = "Score: " + 0.ToString();
        _GameIsOver.gameObject.SetActive(false);
        _RestartLevel.gameObject.SetActive(false);

        _GM = GameObject.Find("Game_Manager").GetComponent<GameManager>();

        if (_GM == null)
        {
            Debug.Log("GM is null - Dev");
        }
       
	}

  
   

    public void UpdatingScore(int playerscore)
    {
        Score_text.text = "Score: " + playerscore.ToString();

    }

    public void UpdateLivesImg(int CurrentLives) 
    {
        // The number of lives is used directly as the index, so _livesDisplay needs one sprite for
        // each count from 0 to 3.
        _livesimg.sprite = _livesDisplay[CurrentLives]; //this is very important as it will allow us to use the other length of Lives for different 
                                                        //stage of image display 

        if (CurrentLives==0)
        {
            // Reaching 0 lives marks the game as over in GameManager, which lets R restart the
            // level.
            GameOverSequence();
        }

    }


    public void GameOverSequence()
    {
        _GM.GameOver();
        _GameIsOver.gameObject.SetActive(true);
        _RestartLevel.gameObject.SetActive(true);
        StartCoroutine(FLickering());
    }

    IEnumerator FLickering()
    {
        // The loop never ends, so the text blinks every 0.3 seconds until the scene is unloaded.
        while (true)
        {
            
            _GameIsOver.text = "GAME OVER";
            yield return new WaitForSeconds(0.3f);
            _GameIsOver.text = "";
            yield return new WaitForSeconds(0.3f);
           
        }
    }
}
