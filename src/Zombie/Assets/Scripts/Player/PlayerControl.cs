/*
 * Turns a player to face its movement and keeps its animator flags in step with the team's input.
 * Each frame it pulls the input tuple from the TeamMovement on the object named "Team" and
 * condenses it into a list of state strings. It then rotates the player from that list.
 * PlayerShooting calls RegisterPlayerState and CheckIfYouCanShoot again on the same component, so
 * the list is rebuilt there and animator flags are set twice per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public bool _backLinePlayer;
    public float _turnSmoothTime;
    private float _turnSmoothVelocity;
    // Update is called once per frame

    private void Update()
    {
        (float _hori, float _vert, float _Rhori, float _Rvert, bool _rotateRight, bool _rotateLeft, bool _enterExitTrench, Vector3 _mousePos) = GameObject.Find("Team").GetComponent<TeamMovement>().GatherPlayerInputs();
        List<string> _stateCheck = RegisterPlayerState(_hori, _vert, _Rhori, _Rvert, _mousePos);
        WatchWhereYoureGoing(_stateCheck, _hori, _vert);
    }

    /// <summary>
    /// Builds the state list and sets animator flags. "Running" is added when either move axis is
    /// nonzero. "Shooting" is added when the mouse vector is nonzero, which only happens while the
    /// button is held. "FrontFiring" or "BackFiring" is added only when the aim side matches the
    /// player's line, and "Idle" only when nothing else was added. Example: back-line, button held,
    /// _rVertical 0.6 gives just ["Shooting"], and _playerFiring keeps its previous value.
    /// </summary>
    public List<string> RegisterPlayerState(float _horizontal, float _vertical, float _rHorizontal, float _rVertical, Vector3 _mousePos)
    {
        List<string> playerState = new List<string>();
        Animator animator = GetComponent<Animator>();
        
        if (_horizontal == 0 & _vertical == 0)
        {
            animator.SetBool("_playerWalkingForwards", false);
        }
        else
        {
            playerState.Add("Running");
            animator.SetBool("_playerWalkingForwards", true);
        }

        if (_mousePos != Vector3.zero)
        {
            playerState.Add("Shooting");
            if (_rVertical > 0 && !_backLinePlayer)
            {
                playerState.Add("FrontFiring");
                animator.SetBool("_playerFiring", true);
            }
            else if(_rVertical < 0 && _backLinePlayer)
            {
                playerState.Add("BackFiring");
                animator.SetBool("_playerFiring", true);
            }
        }
        else
        {
            animator.SetBool("_playerFiring", false);
        }

        if (playerState.Count == 0)
        {
            playerState.Add("Idle");
        }
        return playerState;
    }
    public void WatchWhereYoureGoing(List<string> PlayerStates, float _horizontal, float _vertical)
    {
        // Turning here only happens while running without shooting; while shooting, rotation is
        // left to PlayerShooting.AutoAim.
        if (PlayerStates.Contains("Running") && !PlayerStates.Contains("Shooting"))
        {
            Transform cam = Camera.main.transform;
            
            var direction = new Vector3(_horizontal, 0, _vertical);
            // The angle is taken relative to camera yaw, so input (1,0) gives 90 plus the camera's
            // y angle.
            float targetRot = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg + cam.eulerAngles.y;
            // These flips keep a back-line player facing down-screen and a front-line player
            // facing up-screen. Example: front-line with input (0,-1) gives 180 + 180 = 360, the
            // same heading as moving up.
            if(_backLinePlayer && _vertical > 0)
            {
                targetRot += 180;
            }
            if (!_backLinePlayer && _vertical < 0)
            {
                targetRot += 180;
            }
            // _turnSmoothVelocity persists between calls so the damped turn continues smoothly
            // frame to frame.
            float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetRot, ref _turnSmoothVelocity, _turnSmoothTime);


            transform.rotation = Quaternion.Euler(0f, angle, 0f);
        }
        
    }   
    /// <summary>
    /// Returns _canShoot, which stays true in every case. While shooting, it casts a 20-unit ray
    /// forward from height 0.2 against layer 7 only. It sets _playerDuck on the PlayerAnimation of
    /// whatever it hits.
    /// </summary>
    public bool CheckIfYouCanShoot(List<string> PlayerStates, float _Rhorizontal, float _Rvertical)
    {
        bool _canShoot = true;
        if (PlayerStates.Contains("Shooting"))
        {
            Vector3 pos = new Vector3(transform.position.x, .2f, transform.position.z);
            Ray ray = new Ray(pos, transform.forward);
            Debug.DrawRay(pos, transform.forward * 20);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                
            }
            if(Physics.Raycast(ray, out hit  , 20f, 1 << 7)) 
            {
                
                PlayerAnimation pAnim = hit.collider.gameObject.GetComponent<PlayerAnimation>();
                pAnim._playerDuck = true;
            }
        }
        return _canShoot;
    }
}
