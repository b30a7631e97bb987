using UnityEngine;

/// <summary>
/// Flies forward and turns toward a point 2 units above the player, speeding up each frame up to
/// MaxVelocity.
/// </summary>
public class ExpShard : MonoBehaviour
{
	public Transform baseTarget; //Crystal Root
	private Transform player;
	private Weapon playerWep;

	//Velocity
	public Vector3 m_velocity;
	public float ShardVelocity = 80;
	public float MaxVelocity = 800;
	public float VelocityRate = 25;
	public float turn = 600;

	public bool lookAtPlayer;

	//When shard is pulled out by magnet
	void Start()
	{
		player = Player.current.transform;
		playerWep = player.GetComponent<Weapon>();
	}

	void OnEnable()
	{
		// Only velocity is reset on enable, so a reused shard keeps its grown ShardVelocity.
		m_velocity = Vector3.zero;
	}

	void Update()
	{
		if (ShardVelocity < MaxVelocity)
		{
			// VelocityRate is the gain per sixtieth of a second, so it does not depend on frame rate.
			ShardVelocity += VelocityRate * 60f * Time.deltaTime;
		}
		m_velocity = transform.forward * ShardVelocity * Time.deltaTime;
		transform.position += m_velocity;

		//Head towards the Player
		if (player != null)
		{
			//Generate look rotation
			var look = Quaternion.LookRotation(new Vector3(player.position.x, player.position.y + 2, player.position.z) - transform.position);
			//Rotate towards target
			transform.rotation = Quaternion.RotateTowards(transform.rotation, look, turn);
		}
	}

	void FixedUpdate()
	{

	}
}
