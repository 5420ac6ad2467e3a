using UnityEngine;

public class TeamViewOcclusion : MonoBehaviour
{
    private Transform kamera;
    private Transform team;
    private bool imDown = false;


    public float _teamDistanceFromCamera;
    public float _myDistanceFromCamera;
    public float _myDistanceFromTeam;
    public Transform myParentTransform;
    public Transform myTransform;

    void Start()
    {
        kamera = GameObject.Find("Main Camera").GetComponent<Transform>();
        team = GameObject.Find("Team").GetComponent<Transform>();

        _teamDistanceFromCamera = CalculateTeamDistanceFromCamera(kamera, team);
    }

    void Update()
    {
        _myDistanceFromCamera = CalculateMyDistanceFromCamera(kamera); // call calculate distance function
        _myDistanceFromTeam = CalculateMyDistanceFromTeam(team);


        if (_myDistanceFromCamera < _teamDistanceFromCamera && _myDistanceFromCamera > _teamDistanceFromCamera - 7 && _myDistanceFromTeam < 10 && imDown == false) //checks if there is little distance between player object and the camera if so it puts the player object "down" by changing his position
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y - 3.5f, myTransform.position.z);
            imDown = true;
        }
        else if ((_myDistanceFromCamera > _teamDistanceFromCamera || _myDistanceFromCamera < _teamDistanceFromCamera - 7 || _myDistanceFromTeam > 10) && imDown == true) //puts the object "up" when the distance stops being so small
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y + 3.5f, myTransform.position.z);
            imDown = false;
        }

    }

    // funkcja calculating distance between my parent and camera X and Z VALUES ONLY
    public float CalculateMyDistanceFromCamera(Transform kamera)
    {
        float _myDistanceFromCamera = Mathf.Sqrt(Mathf.Pow(myParentTransform.position.x - kamera.position.x, 2) + Mathf.Pow(myParentTransform.position.z - kamera.position.z, 2));


        return _myDistanceFromCamera;
    }
    public float CalculateTeamDistanceFromCamera(Transform kamera, Transform team)
    {
        float _teamDistanceFromCamera = Mathf.Sqrt(Mathf.Pow((team.position.x - kamera.position.x), 2) + Mathf.Pow((team.position.z - kamera.position.z), 2));

        return _teamDistanceFromCamera;
    }
    public float CalculateMyDistanceFromTeam(Transform team)
    {
        float _myDistanceFromTeam = Mathf.Sqrt(Mathf.Pow((team.position.x - myParentTransform.position.x), 2) + Mathf.Pow((team.position.z - myParentTransform.position.z), 2));



        return _myDistanceFromTeam;
    }

}
