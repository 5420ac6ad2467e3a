/*
 * Each frame sends this object's NavMeshAgent toward the object named Team, looked up once in
 * Start.
 */
using UnityEngine;
using UnityEngine.AI;

public class ZombieWalk : MonoBehaviour
{
    NavMeshAgent agent;
    Transform team;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        team = GameObject.Find("Team").transform;
    }

    void Update() // idzie do teamu
    {
        agent.SetDestination(team.position);
    }
}
