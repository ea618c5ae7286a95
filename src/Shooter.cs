using UnityEngine;

/// <summary>
/// Drives enemies, tanks and player helpers: walks toward currentTarget until castleStoppingDistance
/// (its agent stops no farther), attacks within minAttackDistance and, at the end of each attack loop,
/// hurts the player by damage / 100 of Life (helpers hurt no one). The moment lives fall to 0 it dies
/// once, counting a kill unless it is a helper.
/// </summary>
public class Shooter : MonoBehaviour
{
	public GameObject currentTarget;
	public bool amIPlayerHelper;
	public float lives
	{
		get { return life; }
		// The moment lives fall to 0 or below is kept, even if they are set again before Update.
		set { life = value; isDead |= life <= 0; }
	}
	public float damage = 1;
	public float minAttackDistance = 10;
	public float castleStoppingDistance = 8;
	[HideInInspector] public bool isPlayerHitted;

	Animator animator;
	NavMeshAgent agent;
	PlayerHealthSystem health;
	float life = 20;
	int attackLoop;
	bool isDead;

	void Start ()
	{
		animator = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		health = GameObject.Find("GameManager").GetComponent<PlayerHealthSystem>();
	}

	void Update ()
	{
		if (isDead)
		{
			if (!amIPlayerHelper)
			{
				CustomContoller.enemyCounter++;
			}
			Destroy(gameObject);
			return;
		}
		if (!currentTarget)
		{
			return;
		}
		if (agent.stoppingDistance > castleStoppingDistance)
		{
			agent.stoppingDistance = castleStoppingDistance;
		}
		float distance = Vector3.Distance(transform.position, currentTarget.transform.position);
		if (distance > castleStoppingDistance)
		{
			agent.SetDestination(currentTarget.transform.position);
		}
		if (distance <= minAttackDistance)
		{
			if (!animator.GetBool("Attacking"))
			{
				animator.Play("Attacking");
				animator.SetBool("Attacking", true);
				attackLoop = 0;
			}
			// One hit per loop of the attack animation, at its end; the count starts over with the state.
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
			float time = state.normalizedTime;
			if (!state.IsName("Attacking"))
			{
				attackLoop = 0;
			}
			else if (time % 1 >= 0.95f && (int)time >= attackLoop)
			{
				attackLoop = (int)time + 1;
				isPlayerHitted = true;
				if (!amIPlayerHelper && health)
				{
					health.Life -= damage / 100;
				}
			}
		}
		else
		{
			animator.SetBool("Attacking", false);
			isPlayerHitted = false;
		}
	}

	public void ApplyDamage (float amount)
	{
		lives -= amount;
	}
}
