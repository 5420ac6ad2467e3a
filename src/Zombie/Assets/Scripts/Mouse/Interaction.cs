/*
 * Spawns a given enemy prefab near this object, optionally as a still copy whose walking and
 * animation are switched off.
 */
using UnityEngine;

public class Interaction : MonoBehaviour
{
    public void ConfirmTheScript()
    {
        Debug.Log("I've accessed Interaction script!");
    }
    public void SpawnEnemy(GameObject enemy, bool _staticEnemy)
    {
        // Spawn point is 2 units below and 2 units back along world z from this object.
        Vector3 spawnPawn = new Vector3(transform.position.x, transform.position.y - 2, transform.position.z - 2);//pozycja pionka
        if (_staticEnemy == false)
        {
            Instantiate(enemy, spawnPawn, Quaternion.identity);
            
        }
        else if (_staticEnemy == true)
        {

            // ZombieWalk and Animator are looked up in children, so the prefab may keep them on a
            // child object.
            GameObject ghost = Instantiate(enemy, spawnPawn, Quaternion.identity);
            ghost.GetComponentInChildren<ZombieWalk>().enabled = false;
            ghost.GetComponentInChildren<Animator>().enabled = false;
          
        }

    }
}
