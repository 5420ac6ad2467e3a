using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Team_HP : MonoBehaviour
{
    public float _hpMax = 50;
    public float _HP;
    float _HPBar;
    float _lastHitTimer = 0f;
    // Start is called before the first frame update
    void Start()
    {
        _HP = _hpMax;
        _HPBar = _HP / _hpMax;
    }
    public void UIChangeMaxHP(float newHPMax)
    {
        _hpMax = newHPMax;
        _HP = newHPMax;
    }

    // Update is called once per frame
    void Update()
    {
        DetectMeleeHit();
        _lastHitTimer += Time.deltaTime;
        if (_lastHitTimer > 2f && _lastHitTimer < 5f)
        {
            FadeHPBar(_lastHitTimer); // jesli od ostatniego hita minely ponad dwie sekundy to sciemnia hp bar
        }
    }
    private void FadeHPBar(float _timer)
    {
        Material _material = GetComponent<MeshRenderer>().material;
        float _transparancyPercentage = 1 - (_lastHitTimer - 2) / 3; //im wiekszy timer (_lastHitTimer) tym slabiej widoczny bedzie hpBar
        _material.SetFloat("_VisibilityPercentage", _transparancyPercentage);
    }

    private void TeamTakesHit(float HitStrength)
    {
        Material _material = GetComponent<MeshRenderer>().material;
        _HP -= HitStrength;
        _HPBar = _HP / _hpMax;
        _material.SetFloat("_HPPercentage", _HPBar);
        _lastHitTimer = 0;
        _material.SetFloat("_VisibilityPercentage", 1f);
    }

    private void DetectMeleeHit()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, 4f);
        foreach (var collider in colliders)
        {
            if(collider.gameObject.layer == 9)
            {
                Destroy(collider.gameObject);
                TeamTakesHit(10);
            }
        }
  
    }

    


}
