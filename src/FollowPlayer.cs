/*
 * Drives this object's NavMeshAgent toward player every frame, running faster when far away, and
 * sets the Animator's Attacking flag while within the agent's stopping distance.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public GameObject player;
    private UnityEngine.NavMeshAgent agent;
    private float distance;
    private bool check;
	// Use this for initialization
	void Start ()
    {
        this.check = false;
        this.agent = GetComponent<UnityEngine.NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (player)
        {
            this.agent.SetDestination(player.transform.position);
            this.distance = Vector3.Distance(player.transform.position, transform.position);
            // At 100 units or more the agent moves at speed 20, otherwise at 10.
            if (this.distance >= 100)
            {
                this.agent.speed = 20;
            }
            else
            {
                this.agent.speed = 10;
            }
            if (this.distance <= this.agent.stoppingDistance)
            {
                // check sends Attacking true only once per approach, while being out of range
                // clears it on every frame.
                if (!this.check)
                {
                    check = true;
                    this.GetComponent<Animator>().SetBool("Attacking", true);
                }
            }
            else
            {
                this.check = false;
                this.GetComponent<Animator>().SetBool("Attacking", false);

            }
        }
	}
}
