using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyPlayer : MonoBehaviour
{
    [SerializeField]
    private float _speed = 4f;
    [SerializeField]
    private float _FireRate = 0.3f;
    private float _canfire = -1f;
    [SerializeField]
    private int _lives = 3;
    private SpawnManager _spwanmanager;

    private bool _tripleShootOn = false;
    private int _tripleShootPickups = 0;
    [SerializeField]
    private GameObject _TripleShootPrefab;

    private bool _SpeedBoostOn = false;
    private bool _SheildOn = false;
    private int _shieldPickups = 0;
    private int _speedMultiplyer = 2;
    [SerializeField]
    private GameObject _LaserPrefab;
    [SerializeField]
    private GameObject _ShieldVisuals;
    [SerializeField]
    private int Score;
    private UImanager _uimanager;
    [SerializeField]
    private GameObject _right_engine,_left_engine;
    [SerializeField]
    private AudioClip _LaserAudio;

    private AudioSource _audio;

   
    void Start()
    {
        //this is the spaces to give the first position to the player-the player starts at the center of the axis
        transform.position = new Vector3(0, 0, 0);
        _spwanmanager = GameObject.Find("Spawn_Manager").GetComponent<SpawnManager>();
        _uimanager = GameObject.Find("Canvas").GetComponent<UImanager>();
        _audio = GetComponent<AudioSource>();

        if (_spwanmanager==null)
        {
            Debug.LogError("The spawn manager has an error pls check it- Dev");
        }

        if (_uimanager == null)
        {
            Debug.Log("The UIManager is null- Dev");
        }
       

        if (_audio==null)
        {
            Debug.Log("Audio source for laser is null-Dev");
        }
        else
        {
            _audio.clip = _LaserAudio;
        }

        


    }


    void Update()
    {

        movement();
        //here we will use an inbuilt unity keyword called inputgetkey(for space)
        //the function will run every time the user press the key
        if (Input.GetKeyDown(KeyCode.Space) && Time.time>_canfire )
        {
            //every time the player presses space then we will be using the newly created function
            //when we press space it will create a prefab

            lasershooting();

        }
    }

    void movement()
    {
        //this two keyword will help use to move the horizantally and vertically 
        float horizontalInput = Input.GetAxis("Horizontal");
        float Verticalinput = Input.GetAxis("Vertical");
        Vector3 direction = new Vector3(horizontalInput, Verticalinput, 0);


        transform.Translate(direction * _speed * Time.deltaTime);
        // Vertical movement is held between -3.5 and 0, but horizontal movement is not clamped and
        // wraps around instead.
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, -3.5f, 0), 0);


        // Going past x = 11.3 on one side moves the ship to the other side at the same height.
        if (this.transform.position.x <= -11.3f)
        {
            this.transform.position = new Vector3(11.3f, this.transform.position.y, 0);
        }
        else if (this.transform.position.x >= 11.3f)
        {
            this.transform.position = new Vector3(-11.3f, this.transform.position.y, 0);
        }
    }

    void lasershooting()
    {
        // Setting the next allowed time first is what limits shots to one per _FireRate, 0.3
        // seconds by default.
        _canfire = Time.time + _FireRate;//we are pushing it foward

        if (_tripleShootOn==true)
        {
            Instantiate(_TripleShootPrefab, transform.position, Quaternion.identity);

            
        }

        else if (_tripleShootOn==false)
        {
            // The single laser spawns 1.05 units above the ship, while the triple shot prefab is
            // placed at the ship itself.
            Instantiate(_LaserPrefab, transform.position + new Vector3(0, 1.05f, 0), Quaternion.identity);
            //this will create an exact copy of charater
        }
        _audio.Play();

    }

    public void damage()
    {
        // An active shield takes the hit and no life is lost.
        if (_SheildOn==true)
        {
            return;
        }
        _lives -= 1;

        // Each life lost turns on one more damaged engine, the left at 2 lives and the right at 1.
        switch (_lives)
        {
            case 2:
                _left_engine.SetActive(true);
                break;
            case 1:
                _right_engine.SetActive(true);
                break;
        }
        
        // This runs before the death check, so the UI shows 0 lives and starts game over before
        // the player is destroyed.
        _uimanager.UpdateLivesImg(_lives);

        if (_lives < 1)
        {
            _spwanmanager.OnPlayerDeath();
            Debug.Log("checking");
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Picking up another triple shot while one is running starts a second timer, and only the
    /// newest timer ends the effect.
    /// </summary>
    public void TripleShootActive()
    {
        _tripleShootOn = true;
        StartCoroutine(TripleShootpowerdownroutine());
    }


    IEnumerator TripleShootpowerdownroutine()
    {
        // The loop runs once: it waits 6 seconds, clears the flag and ends, unless a newer pick-up
        // has started its own timer.
        int pickup = ++_tripleShootPickups;
        while (_tripleShootOn)
        {
            yield return new WaitForSeconds(6f);
            if (pickup != _tripleShootPickups)
            {
                yield break;
            }
            _tripleShootOn = false;
        }
        
    }

    public void SpeedBoostActive()
    {
        _SpeedBoostOn = true;
        // Two speed boosts that overlap multiply speed twice, and each timer divides it once, so
        // speed always returns to its base.
        _speed *= _speedMultiplyer;
        StartCoroutine(SpeedBoostPowerDownRoutine());
    }

    IEnumerator SpeedBoostPowerDownRoutine()
    {
        yield return new WaitForSeconds(5f);
        _SpeedBoostOn = false;
        _speed/=_speedMultiplyer;
    }

    public void ShieldisActivate()
    {
        _SheildOn = true;
        _ShieldVisuals.SetActive(true);
        StartCoroutine(ShieldPowerDownRoutine());
    }

    /// <summary>
    /// Unlike damage, the shield has no hit count and lasts only 6 seconds.
    /// </summary>
    IEnumerator ShieldPowerDownRoutine()
    {
        int pickup = ++_shieldPickups;
        yield return new WaitForSeconds(6f);
        if (pickup != _shieldPickups)
        {
            yield break;
        }
        _SheildOn = false;
        _ShieldVisuals.SetActive(false);
    }

    public void AddToScore(int points)
    {
        Score += points;
        _uimanager.UpdatingScore(Score);
    }


}
