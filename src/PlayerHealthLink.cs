/*
 * Holds the HealthBar that ChaserEnemy damages on contact with this collider.
 */
using UnityEngine;

public class PlayerHealthLink : MonoBehaviour
{
    public HealthBar healthBar;
}
