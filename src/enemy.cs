/*
 * Moves an enemy downward, sending it back to the top when it drops out of the bottom. It fires a
 * laser at random intervals of 4.5 to 6 seconds. On touching the player or a laser, it plays its
 * death animation and sound, stops moving and firing, loses its collider and is destroyed 2.6
 * seconds later. It finds the player at start so that laser kills can add to the score.
 */
using UnityEngine;

public class enemy : MonoBehaviour
{
    [SerializeField]
    private float _speed = 4.0f;
    private float _FireRate = 4.5f;
    private float _CanFire = -1f;
    private Animator _anim;
    [SerializeField]
    private AudioClip _EnemyExplosionAudio;
    private AudioSource _EnemyAudio;
    private MyPlayer _player;
    [SerializeField]
    private GameObject _LaserPrefab;
    // Start is called before the first frame update
    void Start()
    {
        // The null check below only catches a Player object that has no MyPlayer component.
        _player = GameObject.Find("Player").GetComponent<MyPlayer>();
        _EnemyAudio = GetComponent<AudioSource>();

        if (_player == null)
        {
            Debug.Log("_player is null-Dev");
        }

        _anim = GetComponent<Animator>();

        if (_anim == null)
        {
            Debug.Log("Animatore is null- Dev");
        }

        if (_EnemyAudio==null)
        {
            Debug.Log("Enemy Explosion sound is empty- Dev");
        }
        else
        {
            _EnemyAudio.clip = _EnemyExplosionAudio;
        }
    }

    // Update is called once per frame
    void Update()
    {
        calculateMovement();
        // _CanFire starts at -1, so the first Update fires at once.
        if (Time.time>_CanFire)
        {
            _FireRate = Random.Range(4.5f, 6f);
            // For example, at time 10 with a roll of 5.2, the next shot comes after 15.2.
            _CanFire = Time.time + _FireRate;
            GameObject enemyLaser = Instantiate(_LaserPrefab, transform.position, Quaternion.identity);
            // The prefab can hold several Laser children. Each one is flagged as enemy fire, so it
            // moves down and can damage the player.
            Laser[] lasers = enemyLaser.GetComponentsInChildren<Laser>();
            foreach (Laser laser in lasers)
            {
                laser.EnemyGonnaBeTrue();
            }
        }
    }

    void calculateMovement()
    {
        transform.Translate(Vector3.down * _speed * Time.deltaTime);

        // Past y -5.1 the enemy reappears at y 7 with a new random x.
        if (transform.position.y < -5.1f)
        {
            float Xposition = Random.Range(-9.3f, 9.3f);
            transform.position = new Vector3(Xposition, 7f, 0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag=="Player")
        {
            MyPlayer player = other.transform.GetComponent<MyPlayer>();
            if (player!=null)
            {
               player.damage();
            }
            _anim.SetTrigger("OnEnemyDeath");
            _speed = 0f;
            // A dying enemy fires no more.
            _CanFire = float.MaxValue;
            _EnemyAudio.Play();
            // Removing the collider stops further hits during the 2.6 second death.
            Destroy(GetComponent<Collider2D>());
            Destroy(this.gameObject,2.6f);
        }
        else if (other.tag=="Laser")
        {
            
            Destroy(other.gameObject);

            if (_player!=null)
            {
                // A laser kill is worth 10 points.
                _player.AddToScore(10);
            }
           
       

            //to disable the colider
            _anim.SetTrigger("OnEnemyDeath");
            _speed = 0f;
            _CanFire = float.MaxValue;
            _EnemyAudio.Play();
            Destroy(GetComponent<Collider2D>());
            Destroy(this.gameObject,2.6f);
        }
    }

}
