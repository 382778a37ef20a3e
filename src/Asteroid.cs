using UnityEngine;

public class Asteroid : MonoBehaviour
{
    [SerializeField]
    private float _Rotationspeed = 3f;
    [SerializeField]
    private float _speed = 3f;
    [SerializeField]
    private GameObject _Explosion;

    private SpawnManager _spwanManager;



    //after every collision we need to spawn enemies-start spwaning will be done



    // Start is called before the first frame update
    void Start()
    {
        _spwanManager = GameObject.Find("Spawn_Manager").GetComponent<SpawnManager>();
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * _Rotationspeed * Time.deltaTime);
        transform.Translate(Vector3.down * _speed* Time.deltaTime);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a player laser triggers this, so the enemy waves and power-up drops begin with the
        // first shot that hits the asteroid.
        if (collision.tag=="Laser")
        {
            Instantiate(_Explosion, transform.position, Quaternion.identity);
            Destroy(collision.gameObject);
            _spwanManager.startSpwaning();
            Destroy(GetComponent<Collider2D>());
            // The 0.25 second delay lets the explosion spawn over the asteroid before it vanishes.
            Destroy(this.gameObject,0.25f);
        }
 
    }
    



}
