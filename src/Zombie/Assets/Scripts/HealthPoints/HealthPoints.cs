using UnityEngine;

public class HealthPoints : MonoBehaviour
{
    public float _HealthPoints;
    public float _MaxHealthPoints;
    float _HPBar;

    private Animator animator;
    private float _lastHitTimer = 0f;
    private float _deathTimer = 0f;
    void Start()
    {
        _HealthPoints = _MaxHealthPoints;
        _HPBar = _HealthPoints / _MaxHealthPoints;
    }
    void Update() // sprawdza czy trzeba destroy lub czy hp bar trzeba schowac
    {
        DestroyOnDeath();
        _lastHitTimer += Time.deltaTime;
        if (_lastHitTimer > 2f && _lastHitTimer < 5f)
        {
            FadeHPBar(_lastHitTimer); // jesli od ostatniego hita minely ponad dwie sekundy to sciemnia hp bar
        }
    }
    public void takeHit(float _hitStrength) // zmniejsza liczbe hp i zmienia liczbe w hp barze 
    {
        _HealthPoints -= _hitStrength;

        Material _material = transform.Find("Plane").GetComponent<MeshRenderer>().material;
        _HPBar = _HealthPoints / _MaxHealthPoints;
        _material.SetFloat("_HPPercentage", _HPBar);
        _lastHitTimer = 0;
        _material.SetFloat("_VisibilityPercentage", 1f);

    }
    public void DestroyOnDeath()
    {
        if (_HealthPoints <= 0) // sprawdza czy hp jest rowne 0 = wywoluje animacje smierci i usuwa 
        {
            animator = GetComponent<Animator>();
            animator.SetBool("hpEmpty", true);
            GetComponent<ZombieWalk>().enabled = false;
            GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            _deathTimer += Time.deltaTime;
            if (_deathTimer > 3)
            {
                Destroy(gameObject);
            }
        }
    }
    private void FadeHPBar(float _timer)
    {
        Material _material = transform.Find("Plane").GetComponent<MeshRenderer>().material;
        float _transparancyPercentage = 1 - (_lastHitTimer - 2) / 3; //im wiekszy timer (_lastHitTimer) tym slabiej widoczny bedzie hpBar
        _material.SetFloat("_VisibilityPercentage", _transparancyPercentage);
    }
}
