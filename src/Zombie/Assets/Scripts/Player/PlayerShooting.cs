/*
 * Fires bullets for a player while the mouse button is held and the player's line matches the aim
 * side. Update re-reads the team's input tuple and rebuilds the state list through PlayerControl,
 * then calls PlayerShoot at most once per 0.2 seconds. PlayerShoot first lets AutoAim turn the
 * player toward a layer-9 target found by a fan of rays. It then spawns the bullet prefab taken
 * from PlayerType and hands it speed, the resulting facing, and the current slider strength. Start
 * must have run so the prefab and line flag are set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShooting : MonoBehaviour
{
    GameObject BulletPrefab;
    [SerializeField]
    private float _bulletSpeed = 30f;

    private float lastShot = 0f;
    public float _autoAimStrength = .07f;
    bool _backLinePlayer;
    void Start()
    {
        // The back-line flag is copied once, so later changes on PlayerControl are not seen here.
        _backLinePlayer = GetComponent<PlayerControl>()._backLinePlayer;
        BulletPrefab = GetComponent<PlayerType>().MyPlayerType._bulletPrefab;
    }

    // Update is called once per frame
    void Update()
    {
        
        (float _hori, float _vert, float _Rhori, float _Rvert, bool _rotateRight, bool _rotateLeft, bool _enterExitTrench, Vector3 _mousePos) = GameObject.Find("Team").GetComponent<TeamMovement>().GatherPlayerInputs();
        List<string> _stateCheck = GetComponent<PlayerControl>().RegisterPlayerState(_hori, _vert, _Rhori, _Rvert, _mousePos);

        if (GetComponent<PlayerControl>().CheckIfYouCanShoot(_stateCheck, _Rhori, _Rvert) && _stateCheck.Contains("Shooting"))
        {
            // lastShot only grows while shooting. A first shot needs over 0.2 seconds of holding,
            // but after a pause the stored time lets the next press fire at once.
            if( lastShot > .2f)
            {
                PlayerShoot(_Rhori, _Rvert, _backLinePlayer, _stateCheck);
                lastShot = 0;
            }
            lastShot += Time.deltaTime;
        }
    }
    public void PlayerShoot(float _rHorizontal, float _rVertical, bool _backLinePlayer, List<string> PlayerStates)
    {
        // Strength is read from the slider on every shot, so UI changes and the trench bonus apply
        // to the next bullet.
        float _bulletStrength = GameObject.Find("BulletStrengthSlider").GetComponent<Slider>().value;
        // A "Shooting" state without the matching FrontFiring or BackFiring entry spawns nothing.
        if ((!_backLinePlayer && PlayerStates.Contains("FrontFiring")) || (_backLinePlayer && PlayerStates.Contains("BackFiring")))
        {
            //sparwdza czy nie ma wroga w pobliżu jak jest bierze jego te kordy

            AutoAim(_rHorizontal, _rVertical);
            // Direction is read after AutoAim so the bullet follows any corrected rotation.
            Vector3 direction = transform.forward;
            // Spawn point is 2 units ahead of the player on the horizontal plane at a fixed height
            // of 1.2.
            Vector3 spawnbullet = new Vector3(transform.position.x + 2 * direction.x , 1.2f, transform.position.z + 2 * direction.z);//pozycja pionka
            GameObject bullet = Instantiate(BulletPrefab, spawnbullet, Quaternion.identity); //tu BulletPrefab
            bullet.GetComponent<BulletBehaviour>()._BulletSpeed = _bulletSpeed;
            bullet.GetComponent<BulletBehaviour>()._BulletDirection = direction;
            bullet.GetComponent<BulletBehaviour>()._bulletStrength = _bulletStrength;
                
        }
    }
    //TEN SKRYPT JEST NA GRACZU I DODAJE STRZELANIE DO PLAYERCONTROL

    public void AutoAim(float _rHorizontal, float _rVertical)
    {
        // Tries up to six steps. Step i offsets forward by plus and minus _autoAimStrength*i on x
        // and z. With 0.07 at i=3 that is 0.21, and step 0 tests forward itself.
        Vector3 _autoAimDirection = new Vector3(_rHorizontal, 0, _rVertical);
        Vector3 pos = new Vector3(transform.position.x, 0.2f, transform.position.z);
        Debug.DrawRay(pos, transform.forward * 20);
        List<Vector3> aimList = new List<Vector3>();
        for (int i = 0; i < 6; i++)
        {
            RaycastHit hit;
            Vector3 newDirectionPlus, newDirectionMinus;
            Ray rayPlus, rayMinus;
            // When forward's x and z share a sign, they are pushed in opposite directions;
            // otherwise both are pushed the same way.
            if (transform.forward.x > 0 && transform.forward.z > 0 || (transform.forward.x < 0 && transform.forward.z < 0))
            {
                
                newDirectionPlus = new Vector3(transform.forward.x + _autoAimStrength*i, 0, transform.forward.z - _autoAimStrength*i);
                rayPlus = new Ray(pos, newDirectionPlus);

                newDirectionMinus = new Vector3(transform.forward.x - _autoAimStrength*i, 0, transform.forward.z + _autoAimStrength*i);
                rayMinus = new Ray(pos, newDirectionMinus);

                aimList.Add(newDirectionMinus.normalized);
                aimList.Add(newDirectionPlus.normalized);
            }
            else
            {
                
                newDirectionPlus = new Vector3(transform.forward.x + _autoAimStrength*i, 0, transform.forward.z + _autoAimStrength *i);
                rayPlus = new Ray(pos, newDirectionPlus);

                newDirectionMinus = new Vector3(transform.forward.x - _autoAimStrength*i, 0, transform.forward.z - _autoAimStrength*i);
                rayMinus = new Ray(pos, newDirectionMinus);

                aimList.Add(newDirectionMinus.normalized);
                aimList.Add(newDirectionPlus.normalized);
                
            }


            // The plus ray is tested before the minus ray. The first 20-unit hit on layer 9 sets a
            // world-space heading and ends the search.
            if (Physics.Raycast(rayPlus, out hit, 20f, 1 << 9))
            {
                Debug.DrawRay(pos, newDirectionPlus * 20, Color.red);
                _autoAimDirection = newDirectionPlus.normalized;
                float targetRot = Mathf.Atan2(_autoAimDirection.x, _autoAimDirection.z) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0f, targetRot, 0f);
                break;
            }
            else if(Physics.Raycast(rayMinus, out hit, 20f, 1 << 9))
            {
                Debug.DrawRay(pos, newDirectionMinus * 20, Color.red);
                _autoAimDirection = newDirectionMinus.normalized;
                float targetRot = Mathf.Atan2(_autoAimDirection.x, _autoAimDirection.z) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0f, targetRot, 0f);
                break;
            }
            else
            {
                // A miss points the player along the mouse vector plus camera yaw. After six
                // misses, that mouse-based heading is the final rotation.
                Transform cam = Camera.main.transform;
                float targetRot = Mathf.Atan2(_autoAimDirection.x, _autoAimDirection.z) * Mathf.Rad2Deg + cam.eulerAngles.y;

                transform.rotation = Quaternion.Euler(0f, targetRot, 0f);
            }
        }
        
        // This loop only draws debug rays, red where a layer-9 object is within 20 units. The list
        // holds only the steps reached before a hit.
        foreach (Vector3 item in aimList)
        {
            RaycastHit hit;
            Ray shootBouce = new Ray(pos, item);
            if (Physics.Raycast(shootBouce, out hit, 20f, 1 << 9))
            {
                Debug.DrawRay(pos, item* 20, Color.red);               
            }
            else
            {
                Debug.DrawRay(pos, item * 20);
            }

        }
    }

    /// <summary>
    /// Setter for a UI control; the new strength takes effect on the next AutoAim call.
    /// </summary>
    public void UIChangeAutoAim(float _newAutoAimStrength)
    {
        _autoAimStrength = _newAutoAimStrength;
    }

}
