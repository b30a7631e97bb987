/*
 * Walks a pedestrian through waypoints with its NavMeshAgent, and stops it to face the player when
 * the player's weapon is active within Radius. Touching a hoverboarding player knocks it into the
 * air and disables the agent. While the citizen is airborne, FixedUpdate shows the ragdoll
 * animation; once it is grounded, RefreshCitizen re-enables walking after 1.5 s. Update uses the
 * trigger collider while walking and the solid collider while knocked down, disables both at zero
 * health, and eases the spin back to zero on the ground. The agent, rigidbody, billboard and
 * spinner all come from the shared Target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CitizenBehavior : MonoBehaviour

{

	[Header("AI Data")]
	public Target target;
	public CapsuleCollider triggerCollider;
	public CapsuleCollider collisionCollider;
	Rigidbody targetRB;

	public float Radius = 100f;
	public bool aiRefreshBuffer;

	[Header("Visuals")]
	public SpriteRenderer spriteRend;
	public SpriteAlignmentAnimator spriteAnim;
	public GameObject shadow;

	Billboard targetBill_B;
	RotateObject targetSpin;

	[Header("WayPoints")]
	public Transform[] WayPoints;
	public Transform SetPoint;
	public int CurrentWayPoint = 0;

	NavMeshAgent agent;

	[Header("Player Data")]
	Player playerInf;
	Transform playerTarget;
	Weapon playerWep;

	[Header("Camera Info")]
	CameraFollowTELRILIN camInf;

	// Start is called before the first frame update
	void Start()
	{
		target = GetComponent<Target>();
		agent = target.targetAgent;
		targetRB = target.targetRB;
		spriteAnim = GetComponent<SpriteAlignmentAnimator>();
		targetBill_B = target.targetBill_B;
		targetSpin = target.targetSpin;

		// The first destination is random, but CurrentWayPoint stays 0, so the next waypoint
		// trigger moves to index 1.
		SetPoint = WayPoints[Random.Range(0, WayPoints.Length)];
		agent.SetDestination(SetPoint.position);

		playerInf = Player.current;
		playerWep = playerInf.GetComponent<Weapon>();
		playerTarget = playerInf.transform;
		camInf = CameraFollowTELRILIN.current;
	}

	// Update is called once per frame
	void Update()
	{
		if (target.Health > 0)
		{
			//Can navigate without exertion
			if (agent.isActiveAndEnabled)
			{
				NavigationAI();

				triggerCollider.enabled = true;
				collisionCollider.enabled = false;

				// A walking citizen is marked grounded every frame.
				target.IsGrounded = true;
				shadow.SetActive(true);
			}

			//Exertion
			else
			{
				triggerCollider.enabled = false;
				collisionCollider.enabled = true;
			}
		}
		else
		{
			triggerCollider.enabled = false;
			collisionCollider.enabled = false;
		}

		if (target.Health <= 0 && target.deathInit)
		{
			// This runs on every frame that deathInit holds, pushing the body upward and picking a
			// new random spin each time.
			targetRB.AddForce(0, 32000, 0, ForceMode.Acceleration);
			targetSpin.rotZ = Random.Range(-60, 60);
		}

		if (target.IsGrounded)
		{
			// Moves rotZ one unit toward zero per frame (5, 4, … 0). The integer start values from
			// Random.Range land exactly on zero, where the check stops.
			if (Mathf.Abs(targetSpin.rotZ) > 0f)
			{
				targetSpin.rotZ += Mathf.Sign(-targetSpin.rotZ);
			}
		}
	}

	IEnumerator RefreshCitizen()
	{
		// aiRefreshBuffer keeps FixedUpdate from starting a second refresh while this one waits.
		aiRefreshBuffer = true;

		yield return new WaitForSeconds(1.5f);

		// If the citizen left the ground during the wait, nothing is restored, and FixedUpdate
		// retries once it is grounded again.
		if (target.IsGrounded)
		{
			//Enable AI NavMeshAgent
			agent.enabled = true;
			agent.angularSpeed = 2000;

			//Turn on billboard
			targetBill_B.enabled = true;

			//Orient transform
			transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);

			//Walk animation
			spriteAnim.targetAnimation = 0;
		}

		aiRefreshBuffer = false;
	}
	void FixedUpdate()
	{
		//Knockdown Refresh
		if (!aiRefreshBuffer && target.IsGrounded && !agent.isActiveAndEnabled)
		{
            StartCoroutine("RefreshCitizen");
		}

		//Manage settings if knocked down
		if (!target.IsGrounded && !agent.isActiveAndEnabled)
		{
            // Cancels any pending refresh while the citizen is airborne.
            StopAllCoroutines();
			aiRefreshBuffer = false;
			shadow.SetActive(false);

			//Ragdoll animation
			spriteAnim.targetAnimation = 1;
		}
	}
	void NavigationAI()
	{
		//Only do action when player is within distance
		if (Vector3.Distance(playerTarget.position, transform.position) <= Radius)
		{
			//Stop and face the player
			if (playerWep.isWeaponActive)
			{
				// Stops the agent and zeroes its turning so the slerp below can turn the citizen
				// toward the player on the horizontal plane.
				agent.isStopped = true; //Stop agent
				agent.speed = 100f; //Walk speed
                agent.angularSpeed = 0;

				Vector3 lookDir = playerTarget.position - transform.position;
				Quaternion rotDir = Quaternion.LookRotation(new Vector3(lookDir.x, 0, lookDir.z));
				transform.rotation = Quaternion.Slerp(transform.rotation, rotDir, Time.deltaTime * 22f);
			}
			else
			{
				agent.isStopped = false; //Resume agent
				agent.speed = 55f; //Walk speed
				agent.angularSpeed = 2000;
			}
		}
		else
		{
			agent.isStopped = false; //Resume agent
			agent.speed = 55f; //Walk speed
            agent.angularSpeed = 2000;
		}
	}
	void OnTriggerEnter(Collider other)
	{
		//AI WayPoints
		if (agent.isActiveAndEnabled)
		{
			if (other.gameObject.CompareTag("WayPoint"))
			{
				// The index stops at the last waypoint, so later triggers keep sending the citizen
				// back to that last point.
				if (CurrentWayPoint + 1 < WayPoints.Length)
				{
					CurrentWayPoint++;
				}
				SetPoint = WayPoints[CurrentWayPoint];
				agent.SetDestination(SetPoint.position);
			}
		}

		if (other.gameObject.CompareTag("Player"))
		{
			// Contact with the player knocks the citizen down only while the hoverboard is
			// enabled.
			if (playerInf.EnableHBoard)
			{
				//Knock down
				agent.enabled = false;
				targetBill_B.enabled = false;
				targetSpin.rotZ = Random.Range(-60, 60);

				AudioManager.instance.Play("destructible_dmg");
				targetRB.AddForce(0, 22000, 0, ForceMode.Acceleration);

				//Random sideways velocity
				targetRB.velocity = new Vector3(Random.Range(-150, 150), targetRB.velocity.y, targetRB.velocity.z);
			}
		}
	}
}
