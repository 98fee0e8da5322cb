/*
 * Unity component whose Start and Update callbacks are empty.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
