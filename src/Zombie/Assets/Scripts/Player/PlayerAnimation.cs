/*
 * Squashes the object into a crouch pose for about one second while _playerDuck is set, then
 * clears the flag and restores the normal pose.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    public bool _playerDuck = false;
    float _duckingTimer = 0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void LateUpdate()
    {
        if(_playerDuck == true)
        {
            gameObject.transform.localPosition = new Vector3(0, 0.15f, 0);
            gameObject.transform.localScale = new Vector3(1, 0.3f, 1);
            _duckingTimer += Time.deltaTime;
            if(_duckingTimer> 1)
            {
                _playerDuck = false;
            }
        }
        else if (_playerDuck == false)
        {
            gameObject.transform.localPosition = new Vector3(0, 0, 0);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            // Resetting here means every new duck runs its full second from zero.
            _duckingTimer = 0f;
        }
    }
}
