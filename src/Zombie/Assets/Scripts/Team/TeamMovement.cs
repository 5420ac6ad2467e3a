/*
 * Drives the team object from player input. GatherPlayerInputs polls Unity's Input and returns a
 * tuple that PlayerControl and PlayerShooting also request each frame. Update moves the team's
 * rigidbody unless it is in the trench. It also starts 45-degree turn coroutines, toggles trench
 * state, and starts a camera zoom. The _teamRotating and _cameraZooming flags make a second
 * coroutine of the same kind exit at once, so presses during a running turn or zoom are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;
public class TeamMovement : MonoBehaviour
{
    public float _speed = 6f;
    public float _turnSmoothTime = 0.5f;
    float _turnSmoothVelocity;

    public bool _inTrench = false;
    bool _teamRotating = false;
    bool _cameraZooming = false;
    bool _cameraZoomedIn = true;

    public Transform cam;
    public Rigidbody teamRigid;
    

    void Start()
    {
        GatherPlayerInputs();
    }

    void Update()
    {        
        (float _hori, float _vert, float _Rhori, float _Rvert, bool _rotateRight, bool _rotateLeft, bool _enterExitTrench, Vector3 _mousePos) = GatherPlayerInputs();

        if (!_inTrench)
        {
            MoveTeam(_hori, _vert);
        }
        else
        {
            // In the trench, velocity is zeroed every frame, so the team cannot drift or be pushed
            // along.
            teamRigid.velocity = Vector3.zero;
        }
        if(_rotateRight)
        {
            // A new coroutine is started on each press; rotateObject itself discards it if a turn
            // is already running.
            StartCoroutine(rotateObject(.5f, true));
        }
        else if (_rotateLeft)
        {
            StartCoroutine(rotateObject(.5f, false));
        }
        // Blocking the toggle during a zoom keeps trench state and zoom level changing together,
        // one zoom per toggle.
        if(_enterExitTrench && !_cameraZooming)
        {
            EnterExitTrench();
            StartCoroutine(ZoomOutCamera(14, 20, .5f));
        }

    }

    // GATHERS INPUTS:
    public (float, float, float, float, bool, bool, bool, Vector3) GatherPlayerInputs()
    {
        // The mouse vector is nonzero only while the left button is held. The cursor is measured
        // from screen centre and normalized onto XZ. Example: on 1920x1080, cursor (1920,540)
        // gives (960,0,0) and then (1,0,0). A centred cursor stays zero, which reads as not
        // shooting.
        Vector3 mousePos = Vector3.zero;

        if (Input.GetKey(KeyCode.Mouse0))
        {
            mousePos = Input.mousePosition;
            mousePos = new Vector3(mousePos.x - Screen.width / 2, 0, mousePos.y - Screen.height / 2).normalized;

        }
        var _Rhorizontal = mousePos.x;
        var _Rvertical = mousePos.z;

        // Raw axes skip Unity's input smoothing, so movement starts and stops on the same frame as
        // the key.
        var _horizontal = Input.GetAxisRaw("Horizontal");
        var _vertical = Input.GetAxisRaw("Vertical");

        bool _rotateRight = Input.GetButtonDown("RotateRight");
        bool _rotateLeft = Input.GetButtonDown("RotateLeft");
        bool _enterExitTrench = Input.GetButtonDown("InTrench");


        return (_horizontal, _vertical, _Rhorizontal, _Rvertical, _rotateRight, _rotateLeft, _enterExitTrench, mousePos);
    }

    public void MoveTeam(float _horizontal, float _vertical) // camera view ruszac z teamem
    {
        if (_horizontal == 0 && _vertical == 0) // jesli nie ma inputu to team stoi
        {
            teamRigid.velocity = Vector3.zero;
        }
        else
        {
            // Movement is relative to the camera's yaw. Input (1,1) becomes 45 degrees plus the
            // camera angle, and the fixed _speed magnitude keeps diagonals no faster than straight
            // moves.
            var direction = new Vector3(_horizontal, 0, _vertical).normalized;
            float targetRot = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg + cam.eulerAngles.y;

            Vector3 moveDirection = Quaternion.Euler(0, targetRot, 0) * Vector3.forward;
            teamRigid.velocity = moveDirection.normalized * _speed;
        }
    }

    /// <summary>
    /// Entering adds 10 to the bullet-strength slider and shows TrenchShield; leaving subtracts 10
    /// and hides it.
    /// </summary>
    public void EnterExitTrench()
    {
        _inTrench = !_inTrench;
        if (_inTrench)
        {
            Slider BulletStrengthSlider = GameObject.Find("BulletStrengthSlider").GetComponent<Slider>();
            BulletStrengthSlider.value += 10;
            MeshRenderer TrenchShield = GameObject.Find("TrenchShield").GetComponent<MeshRenderer>();
            TrenchShield.enabled = true;
        }
        else if(!_inTrench)
        {
            Slider BulletStrengthSlider = GameObject.Find("BulletStrengthSlider").GetComponent<Slider>();
            BulletStrengthSlider.value -= 10;
            MeshRenderer TrenchShield = GameObject.Find("TrenchShield").GetComponent<MeshRenderer>();
            TrenchShield.enabled = false;
        }
    }

    /// <summary>
    /// Zooms out from 14 to 20 when zoomed in, otherwise back from 20 to 14. The final step's ratio
    /// may pass 1, but Mathf.Lerp clamps it, so the size ends exactly on the target.
    /// </summary>
    IEnumerator ZoomOutCamera(float zoomInDistance, float zoomOutDistance, float duration)
    {
        GameObject WirtualnaKamera = GameObject.Find("MainCineMachine");
        if (_cameraZooming)
        {
            yield break;
        }
        _cameraZooming = true;

        float counter = 0;
        if (_cameraZoomedIn)
        {
            while (counter < duration)
            {
                counter += Time.deltaTime;
                WirtualnaKamera.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = Mathf.Lerp(zoomInDistance, zoomOutDistance, counter / duration);
                yield return null;
            }
        }
        else if (!_cameraZoomedIn)
        {
            while (counter < duration)
            {
                counter += Time.deltaTime;
                WirtualnaKamera.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = Mathf.Lerp(zoomOutDistance, zoomInDistance, counter / duration);
                yield return null;
            }
        }
        // The zoom state and busy flag only change after the loop, so a zoom that is still running
        // keeps later trench toggles blocked.
        _cameraZoomedIn = !_cameraZoomedIn;
        _cameraZooming = false;
    }

    IEnumerator rotateObject(float duration, bool rotateRight)
    {
        float _fixedRotation;
        // A right turn adds 45 degrees to the team's heading; a left turn subtracts 45.
        if (rotateRight == true)
        {
            _fixedRotation = 45;
        }
        else
        {
            _fixedRotation = -45;
        }
        if (_teamRotating)
        {
            yield break;
        }
        _teamRotating = true;

        Quaternion currentRot = transform.rotation;
        // The target is taken from the current heading, so a team facing 90 ends at 135 after a
        // right turn. Quaternion.Lerp clamps the ratio, so the turn lands exactly on newRot.
        float newRotFloat = Mathf.Atan2(transform.forward.x, transform.forward.z) * Mathf.Rad2Deg + _fixedRotation;
        Quaternion newRot = Quaternion.Euler(0f, newRotFloat, 0);

        float counter = 0;
        while (counter < duration)
        {
            counter += Time.deltaTime;
            transform.rotation = Quaternion.Lerp(currentRot, newRot, counter / duration);
            yield return null;
        }

        _teamRotating = false;
    }
    
}
