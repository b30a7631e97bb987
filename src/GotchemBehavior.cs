using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chases the player once detected and lunges when close enough, hurting the player on contact
/// while sparks play; cheers once the player is dead.
/// </summary>
public class GotchemBehavior : MonoBehaviour
{
	[Header("Player Info")]
	private Player playerInf;
	Rigidbody playerRB;
	PlayerMovement playerMov;
	PlayerHoverBoard playerHov;
	Transform playerTarget;

	[Header("Target Info")]
	Target target;
	TargetInfo targetInf;
	Rigidbody targetRB;

	[Header("Behavior Info")]
	public TargetMover targetMov;
	public float timeBeforeLunge;
	public float cooldown;

	[Header("Target Effects")]
	public Animator targetAnim;
	public ParticleSystem gotchemSparks;
	public AudioClip lungeSFX;
	public AudioSource sparkSFX;
	public AudioClip chargeSFX;

	bool isLunging;

	void Start()
	{
		//Target Info
		target = GetComponent<Target>();
		targetInf = target.targetInf;
		targetRB = target.targetRB;

		//Player Info
		playerInf = Player.current;
		playerRB = playerInf.playerRB;
		playerMov = playerInf.playerMov;
		playerHov = playerInf.playerHov;
		playerTarget = playerInf.transform;

		//Other
		targetMov.tempRadius = targetMov.Radius;
	}

	void Update()
	{
		Vector3 look = playerTarget.position - transform.position;
		look.y = 0f;

		//If player dead, stop all coroutines, play cheer animation, and face the player
		if (playerInf.isDead)
		{
			StopAllCoroutines();
			isLunging = false;
			sparkSFX.Stop();
			gotchemSparks.Stop();
			targetAnim.SetTrigger("isCheering");
			transform.rotation = Quaternion.LookRotation(look.normalized);
		}

		//Don't do anything if player is dead
		if (playerInf.isDead) return;

		// Getting hurt cancels a lunge and sets a 2.5 s cooldown before it can lunge again.
		if (target.isHurt)
		{
			StopAllCoroutines();
			isLunging = false;
			cooldown = 2.5f;
			sparkSFX.Stop();
			StartCoroutine("GotchemCooldown");

			target.isHurt = false;
		}

		//Detection
		if (playerInf.Notoriety < 50)
		{
			// The detection radius grows by 1 per frame up to aggroRadius once the player is
			// inside it; with Notoriety 50 or more the player is always detected.
			if (Vector3.Distance(transform.position, playerTarget.position) < targetMov.tempRadius)
			{
				//First Sighting
				if (!targetMov.detectedPlayer)
				{
					//Sighted SFX
					if (targetInf.sighted)
					{
						ObjectPool.PlaySound(targetInf.sighted, 0.2f);
					}

					//Sighted Animation
					if (targetAnim)
					{
						targetAnim.SetTrigger("Sighted");
					}

					//Lift into the air
					targetRB.velocity = new Vector3(targetRB.velocity.x, 30f, targetRB.velocity.z);

					//Aggro'd
					targetMov.detectedPlayer = true;
				}

				if (targetMov.tempRadius < targetMov.aggroRadius)
				{
					targetMov.tempRadius += 1;
				}
			}
		}
		else
		{
			targetMov.detectedPlayer = true;
		}

		//Face Player
		if (targetMov.detectedPlayer)
		{
			//Face the player (parent)
			transform.rotation = Quaternion.LookRotation(look.normalized);

			//Face the player (child)
			target.TargetModel.transform.rotation = Quaternion.LookRotation(look.normalized);

			//Adjust target model orientation
			target.TargetModel.transform.rotation = target.TargetModel.transform.rotation * Quaternion.Euler(0, 90, 0);
		}

		//Start spark particles if lunging
		if (isLunging)
		{
			gotchemSparks.Play();
		}
		else
		{
			gotchemSparks.Stop();
		}
	}

	void FixedUpdate()
	{
		//Don't do anything if player is dead
		if (playerInf.isDead) return;

		//Move towards player
		if (targetMov.detectedPlayer && !isLunging)
		{
			//Far from player, move towards him
			if (Vector3.Distance(transform.position, playerTarget.position) > targetMov.stoppingPointRadius)
			{
				if (!playerInf.EnableHBoard)
				{
					targetRB.AddRelativeForce(0, 0, (targetMov.runSpeed * 10f));
				}
				else
				{
					targetRB.AddRelativeForce(0, 0, (targetMov.hoverChaseSpeed * 10f));
				}
			}

			//Close to player, ready to lunge
			else
			{
				if (cooldown <= 0)
				{
					StartCoroutine("GotchemLunge");
					// Set after the coroutine starts; GotchemLunge counts this 5 down after the
					// lunge.
					cooldown = 5f;

				}
			}

			//Running animation
			if (targetRB.velocity.magnitude > 5f)
			{
				targetAnim.SetBool("isRunning", true);
			}
			else
			{
				targetAnim.SetBool("isRunning", false);
			}
		}
	}

	IEnumerator GotchemCooldown()
	{
		while (cooldown > 0)
		{
			// Drops 0.1 per step with a 0.01 s wait; waits cannot be shorter than one frame, so 5
			// takes 50 frames, not 0.5 s.
			cooldown -= 0.1f;
			yield return new WaitForSeconds(0.01f);
		}
	}

	IEnumerator GotchemLunge()
	{
		isLunging = true;
		targetRB.velocity = Vector3.zero;

		//Sparks SFX
		sparkSFX.Play();

		//Charge Animation
		targetAnim.SetTrigger("isLunging");
		ObjectPool.PlaySound(chargeSFX);

		//Post buffer to react
		yield return new WaitForSeconds(timeBeforeLunge);

		ObjectPool.PlaySound(lungeSFX);
		targetRB.AddRelativeForce(0, targetMov.jumpVelocity, (targetMov.runSpeed * 10f), ForceMode.Impulse);

		while (cooldown > 0)
		{
			cooldown -= 0.1f;
			yield return new WaitForSeconds(0.01f);
		}

		//Sparks SFX
		sparkSFX.Stop();

		isLunging = false;
	}

	void OnCollisionEnter(Collision collision)
	{
		// Only hurts the player while sparks play, which is during a lunge.
		if (collision.collider.CompareTag("Player") && gotchemSparks.isPlaying && !playerInf.isDead)
		{
			target.DmgPlayer();
		}
	}
}
