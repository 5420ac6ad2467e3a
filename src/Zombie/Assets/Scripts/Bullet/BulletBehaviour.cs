/*
 * Each physics step moves a bullet along _BulletDirection at _BulletSpeed, destroys it after a
 * lifespan, and on any trigger contact removes it. If the object it touches is on layer 9, it
 * first damages that object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    public float _BulletSpeed;
    public Vector3 _BulletDirection;
    public float _bulletStrength;

    void Start()
    {
        StartCoroutine(BulletLifeSpan(5));
    }
    private void FixedUpdate()
    {
        gameObject.transform.position += _BulletDirection * _BulletSpeed * Time.deltaTime;  
    }

    /// <summary>
    /// The lifespan is counted in whole one-second waits, so BulletLifeSpan(5) from Start destroys
    /// the bullet after about five seconds unless a trigger removes it sooner.
    /// </summary>
    IEnumerator BulletLifeSpan(float _lifeSpan)
    {
            int _timer = 0;
            while (_timer < _lifeSpan)
            {
                yield return new WaitForSeconds(1);
                _timer += 1;
            }
            Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 9)
        {
            // The object hit is expected to carry HealthPoints, and takeHit receives the strength
            // the shooter wrote into _bulletStrength.
            other.gameObject.GetComponent<HealthPoints>().takeHit(_bulletStrength);
        }

        // W KAZDYM WYPADKU ZNIKA POCISK 
        Destroy(gameObject);
    }
}
