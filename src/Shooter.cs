using UnityEngine;

/// <summary>
/// Drives enemies, tanks and player helpers: walks toward currentTarget until castleStoppingDistance,
/// attacks within minAttackDistance and, at the end of each attack loop, hurts the player by
/// damage / 100 of Life (helpers hurt no one). At 0 lives it dies once, counting a kill unless it is
/// a helper.
/// </summary>
public class Shooter : MonoBehaviour
{
	public GameObject currentTarget;
	public bool amIPlayerHelper;
	public float lives = 20;
	public float damage = 1;
	public float minAttackDistance = 10;
	public float castleStoppingDistance = 8;
	[HideInInspector] public bool isPlayerHitted;

	Animator animator;
	NavMeshAgent agent;
	PlayerHealthSystem health;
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
		if (lives <= 0)
		{
			if (!isDead)
			{
				isDead = true;
				if (!amIPlayerHelper)
				{
					CustomContoller.enemyCounter++;
				}
				Destroy(gameObject);
			}
			return;
		}
		if (!currentTarget)
		{
			return;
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
			// One hit per loop of the attack animation, at its end.
			float time = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
			if (time % 1 >= 0.95f && (int)time >= attackLoop)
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
