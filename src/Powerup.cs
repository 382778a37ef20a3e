/*
 * Moves a pick-up down the screen and, when it touches the player, applies the effect chosen by
 * its ID and removes itself.
 */
using UnityEngine;


public class Powerup : MonoBehaviour
{
    [SerializeField]
    private float _speed = 3.0f;
    [SerializeField]
    private int _powerupID;
    [SerializeField]
    private AudioClip _PowerUPSound;
    // Update is called once per frame
    void Update()
    {
        
        transform.Translate(Vector3.down * _speed * Time.deltaTime);

        // A pick-up that falls past y -5.6 without being collected is removed.
        if (transform.position.y < -5.6f)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            MyPlayer player = collision.transform.GetComponent<MyPlayer>();

            if (player !=null)
            {
                // PlayClipAtPoint plays from a separate audio object, so the sound keeps playing
                // after this pick-up is destroyed below.
                AudioSource.PlayClipAtPoint(_PowerUPSound, transform.position);
                // IDs map as 0 triple shot, 1 speed boost, 2 shield; any other value only logs.
                switch (_powerupID)
                {
                    case 0:
                        player.TripleShootActive();
                        break;
                    case 1:
                        player.SpeedBoostActive();
                        break;
                    case 2:
                        player.ShieldisActivate();
                        break;
                    default:
                        Debug.Log("deafult value");
                        break;

                }
            }

            // Runs for any Player-tagged contact, even when no MyPlayer component was found.
            Destroy(this.gameObject);
        }
    }
}
