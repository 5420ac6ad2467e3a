using UnityEngine;

public class GlobeRotate : MonoBehaviour
{
    private float _turnSmoothTime = 1f;
    float _turnSmoothVelocity;

    void Update()
    {
        float targetRot = Mathf.Atan2(transform.right.x, transform.right.z) * Mathf.Rad2Deg; //jez musi byc right a nie forward bo x jest teraz z 

        float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetRot, ref _turnSmoothVelocity, _turnSmoothTime);

        transform.rotation = Quaternion.Euler(0f, angle, 0f);
    }
}
