using UnityEngine;

public class Laser : MonoBehaviour
{

    //Т.е. для обьявления приватной переменной мы должны использовать термин 
    //которое делает данный объект доступным впурку сцене,так же нужно сделать это приватной
    [SerializeField]
    private float _speed = 8.2f;
    /// <summary>
    /// False means the laser belongs to the player, so it moves up and passes through the player.
    /// </summary>
    private bool _isEnemyFiring=false;

    

    //Update is called once per frame
    void Update()
    {
        if (_isEnemyFiring==false)
        {
            MoveUp();
        }
        else
        {
            MoveDown();
        }
    }

    void MoveUp()
    {
        transform.Translate(Vector3.up * _speed * Time.deltaTime);

        // Past y = 7 the laser is removed, together with a parent, so an empty triple shot
        // container is removed too.
        if (transform.position.y >= 7f)
        {
            if (this.transform.parent != null)
            {
                Destroy(this.transform.parent.gameObject);
            }
            Destroy(this.gameObject);
        }
    }

    void MoveDown()
    {
       
        transform.Translate(Vector3.down * _speed * Time.deltaTime);

        // An enemy laser is removed below y = -7, along with its parent container.
        if (transform.position.y < -7f)
        {
            if (this.transform.parent != null)
            {
                Destroy(this.transform.parent.gameObject);
            }
            Destroy(this.gameObject);
        }
    }

    public void EnemyGonnaBeTrue()
    { 
        _isEnemyFiring = true; 
    }

    //this is the check if enemy laser hit the player (bad comment i know)
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Player lasers also touch the player's trigger, so only lasers marked as enemy fire may
        // deal damage.
        if (other.tag=="Player" && _isEnemyFiring==true)
        {
            MyPlayer player = other.GetComponent<MyPlayer>();
            if (player!=null)
            {
                player.damage();
            }
            Destroy(this.gameObject);
        }
    }

}
