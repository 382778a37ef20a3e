/*
 * Runs two coroutine loops, one placing enemies and one placing random power-ups. Both start from
 * startSpwaning and keep running until OnPlayerDeath sets the flag they share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _EnemyPrefab;
    [SerializeField]
    private GameObject _enemycontainer;

    private bool _StopSpwaning = false;
    [SerializeField]
    private GameObject[] PowerUps;

    public void startSpwaning() 
    {
        StartCoroutine(SpwanEnemyRoutine());
        StartCoroutine(SpawnPowerUpRoutine());
    }


    IEnumerator SpwanEnemyRoutine()
    {
        // Both loops hold off for 3 seconds before their first spawn.
        yield return new WaitForSeconds(3f);
        // The flag is only read after each wait, so a loop that is mid-wait finishes that wait and
        // then exits.
        while (_StopSpwaning == false)
        {
            // x is drawn from -9.3 to 9.3 at a fixed y of 7.2.
            Vector3 posToSpawn = new Vector3(Random.Range(-9.3f, 9.3f), 7.2f, 0f);
            var newenemy = Instantiate(_EnemyPrefab, posToSpawn, Quaternion.identity);
            // Every enemy is parented under the container object.
            newenemy.transform.parent = _enemycontainer.transform;
            yield return new WaitForSeconds(5.0f);
        }
    }

    IEnumerator SpawnPowerUpRoutine()
    {
        yield return new WaitForSeconds(3f);
        while (_StopSpwaning == false)
        {
            Vector3 posToSpawn = new Vector3(Random.Range(-9.2f, 9.2f), 7.7f, 0f);
            // The integer Range leaves out its upper bound, so the index is 0, 1 or 2, and
            // PowerUps needs at least three entries.
            int randomPowerUp = Random.Range(0, 3);
            Instantiate(PowerUps[randomPowerUp],posToSpawn,Quaternion.identity);
            // The next power-up comes 7 to 13 seconds later.
            yield return new WaitForSeconds(Random.Range(7.0f,13f));
        }
    }

    public void OnPlayerDeath()
    {
        // Once it is set, the flag stays true.
        _StopSpwaning = true;
    }
}
