/*
 * On each frame in which Fire1 is first pressed, spawns leafPrefab at firePoint's position and
 * rotation.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Transform firePoint;
    public GameObject leafPrefab;

    private void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Shoot();
        }
    }

    private void Shoot()
    {
        Instantiate(leafPrefab, firePoint.position, firePoint.rotation);
    }
}
