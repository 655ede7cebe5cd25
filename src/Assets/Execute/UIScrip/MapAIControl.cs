/*
 * Moves an object along a NavMeshAgent to a destination and destroys the object once it arrives;
 * setting Target enables the agent and starts the trip.
 */
using UnityEngine;
[RequireComponent(typeof(NavMeshAgent))]
public class MapAIControl : MonoBehaviour
{

    public Vector3 Target
    {
        get
        {
            return m_agent.destination;
        }
        set
        {
            m_agent.enabled = true;
            m_agent.destination = value;
            m_start = true;
        }
    }

    public float Speed
    {
        get
        {
            return m_agent.speed;
        }
        set
        {
            m_agent.speed = value;
        }
    }

    private bool m_start = false;

    private NavMeshAgent m_agent;

    void Awake()
    {
        m_agent = GetComponent<NavMeshAgent>();
    }
    void Start()
    {
    }
    void Update()
    {
        // Arrival requires a started trip, a finished and complete path, and no remaining
        // distance. pathPending is checked so that a destination still being computed is not taken
        // as arrival.
        if (m_start && m_agent.enabled && !m_agent.pathPending && m_agent.pathStatus == NavMeshPathStatus.PathComplete && m_agent.remainingDistance <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
