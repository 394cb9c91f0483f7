/*
 * Drives a non-player character that walks a loop of patrol points with a NavMeshAgent. A trigger
 * sphere detects the player, and a field-of-view angle plus a raycast decide playerInSight and
 * record Global.lastPlayerPosition. Each LateUpdate picks patrol, chase-and-fire for a soldier, or
 * standing still for a sniper. Once the death flag is set, it plays a death animation chosen by
 * hitPoint and drops money. Invoke then schedules DropWeapon and DeathFinish.
 */
using UnityEngine;

public class PublicCharacter : MonoBehaviour
{

	public GameObject player;

	private Animator anim;
	private NavMeshAgent agent;
	private SphereCollider sphereCol;

	public float fieldOfViewAngle = 110.0f;
	public float aimingZ = 178f;
	public float aimingX = -176f;
	public float aimingY = 220.9f;
	public float point = 30f;

	//Instantiated effects
	public Transform bulletSpawnPoint;
	public Transform cartridgeSpawnPoint;
	public GameObject bulletSoundClone;
	public GameObject bulletSoundPrefab;
	public GameObject bulletLineClone;
	public GameObject bulletLinePrefab;
	public GameObject muzzleFlashClone;
	public GameObject muzzleFlashPrefab;
	public GameObject cartridgeClone;
	public GameObject cartridgePrefab;
	public GameObject moneyClone;
	public GameObject moneyPrefab;
	public GameObject weapon;

	//Bool
	public bool death;
	public bool dying;
	public bool enemySoldier;
	public bool enemySniper;
	public bool playerInRange;
	public bool playerInSight;
	public bool patrol;
	public bool sighted;
	public bool shooting;

	public Transform lookRange;
	public Transform sightPoint;
	public string hitPoint;

	//patrolling
	public Transform[] points;
	/// <summary>
	/// Index of the next patrol point, wrapping after the last, so with three points the agent
	/// visits 0, 1, 2, 0 and so on.
	/// </summary>
	private int destPoint = 0;

	void Start()
	{
		anim = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		sphereCol = GetComponent<SphereCollider> ();

		player = GameObject.FindGameObjectWithTag ("Player");

		dying = false;
		playerInRange = false;
		patrol = true;

		// Start sends the agent to points[0]; Patrol moves it on to each later point.
		GotoNextPoint();
	}

	void LateUpdate()
	{
		if (death) {
			// LateUpdate keeps running after death, so dying makes this setup happen only on the
			// first frame death is seen.
			if (!dying) {
				dying = true;
				patrol = false;
				agent.enabled = false;
				// The money drop appears at the bullet spawn point's position and rotation.
				moneyClone = Instantiate (moneyPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject; // money drop

				// hitPoint picks the death animation and its timings; any value other than head,
				// rShldr or lShldr gets the chest death, which drops the weapon at 2.6 s and
				// finishes at 3.35 s.
				if (hitPoint == "head")
				{
					anim.SetBool ("DeathHeadShot", true);
					Invoke ("DropWeapon", 0.5f);
					Invoke ("DeathFinish", 3f);
				}
				else if (hitPoint == "rShldr")
				{
					anim.SetBool ("ShoulderHitRight", true);
					anim.SetBool ("DeathShoulderShot", true);
					Invoke ("DropWeapon", 0.2f);
					Invoke ("DeathFinish", 3f);
				}
				else if (hitPoint == "lShldr")
				{
					// The left shoulder reuses the shoulder death but with ShoulderHitRight
					// cleared.
					anim.SetBool ("ShoulderHitRight", false);
					anim.SetBool ("DeathShoulderShot", true);
					Invoke ("DropWeapon", 0.2f);
					Invoke ("DeathFinish", 3f);
				}
				else {
					anim.SetBool ("DeathChestShot", true);
					Invoke ("DropWeapon", 2.6f);
					Invoke ("DeathFinish", 3.35f);
				}
			}
		} 
		else {
			// While alive and patrolling: out of range or unseen it patrols; in range and seen, a
			// soldier closes in at 0.5 and fires, and a sniper stops at speed 0 but still targets
			// the player's position.
			if (patrol) {
				if (!playerInRange) { // Stop Following
					Patrol ();
				}
				else if (playerInSight) { // Follow
					if (enemySoldier) {
						agent.speed = 0.5f;
						anim.SetFloat ("Forward", agent.speed);
						agent.SetDestination (player.transform.position);

						// Aim    
						Vector3 aim = new Vector3 (aimingX, aimingY, aimingZ);
					
						// Hip Fire
						Ray myRay = new Ray (bulletSpawnPoint.position, player.transform.position);
						Vector3 aimPoint = myRay.GetPoint (point);

						// shooting stays true until ResetShoot runs 0.2 s after Shoot, so the
						// soldier fires at most once every 0.2 seconds.
						if (!shooting) {
							shooting = true;
							Shoot ();
						}
					} 
					else if (enemySniper) {
						agent.speed = 0;
						anim.SetFloat ("Forward", agent.speed);
						agent.SetDestination (player.transform.position);
					}
				} else { // Can't See Player
					Patrol ();
				}
			}
		}
	}

	void GotoNextPoint()
	{
		// Returns if no points have been set up
		if (points.Length == 0)
			return;

		// Set the agent to the destination point
		agent.destination = points[destPoint].position;

		// Choose the next destination point when enemy opponent arrives at previous
		destPoint = (destPoint + 1) % points.Length;
	}

	void DeathFinish()
	{
		// Switching off the Animator stops animation, so the body stays in its last death pose.
		anim.enabled = false;
	}

	void OnTriggerStay(Collider col)
	{
		// This runs on every physics step the player is inside the trigger, and it resets
		// playerInSight first, so sight holds only while the latest test passes.
		if (col.gameObject == player) {
			Debug.Log ("Player In Range");
			playerInRange = true;
			playerInSight = false;

			Vector3 direction = col.transform.position - this.transform.position;
			float angle = Vector3.Angle(direction, this.transform.forward);
			RaycastHit hit;
			// Sight needs the player within half the field of view on either side (55 degrees at
			// the default 110) and a ray from one unit above the origin, capped at the sphere
			// radius, whose first hit is the player.
			if(angle < fieldOfViewAngle * 0.5f && 
				Physics.Raycast(transform.position + transform.up, direction.normalized, out hit, sphereCol.radius))
			{
				Debug.DrawLine(this.transform.position + transform.up, direction.normalized);
				Debug.Log ("Sight Ray Hit: " + hit.transform.name);

				if (hit.collider.gameObject == player) { // Can see Player

					playerInSight = true;
					Global.lastPlayerPosition = player.transform.position;
				} else {
					playerInSight = false;
				}
			}
		}
	}

	void OnTriggerExit(Collider col){

		// Once the player leaves the trigger, LateUpdate goes back to Patrol whatever
		// playerInSight says.
		if (col.gameObject == player) {
			playerInRange = false;
		}
	}

	public void DropWeapon()
	{
		// The weapon is unparented and made non-kinematic so it falls freely; it needs a Rigidbody
		// and a BoxCollider.
		weapon.transform.parent = null;
		weapon.GetComponent <Rigidbody> ().isKinematic = false;
		weapon.GetComponent <BoxCollider> ().enabled = true;
	}

	void Patrol()
	{
		// The patrol speed of 0.4 also feeds the Forward animation parameter.
		agent.speed = 0.4f;
		anim.SetFloat ("Forward", agent.speed);

		// Within 0.5 units of the current point, the agent moves on to the next one.
		if (agent.remainingDistance < 0.5f)
		{
			GotoNextPoint();
		}
	}

	void Shoot()
	{
		// Each shot spawns a tracer, a muzzle flash and a sound at the barrel and a cartridge at
		// the ejection point; each Clone field keeps only the latest instance.
		bulletLineClone = Instantiate(bulletLinePrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
		muzzleFlashClone = Instantiate(muzzleFlashPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
		cartridgeClone = Instantiate (cartridgePrefab, cartridgeSpawnPoint.position, cartridgeSpawnPoint.rotation) as GameObject;
		bulletSoundClone = Instantiate (bulletSoundPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
		Invoke ("ResetShoot", 0.2f);
	}

	public void ResetShoot()
	{
		shooting = false;
	}
}
