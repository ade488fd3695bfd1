/*
 * Runs one spawned creature each frame, but only while the game state is Play. It wanders or runs
 * with a random turn rate, and chases, flees from or attacks the player depending on distance and
 * BehaviourType. ChangeState sets State together with the matching legacy Animation clip or
 * Animator parameters, and picks a new turn rate. GetHit only lowers HealthCurrent. The next
 * Update sees zero and calls Death, which grants rewards once by clearing isAlive, and
 * DelayedDestroy then removes the object. Bots also destroy themselves when too far from the
 * player or, for non-fish, too deep below water; OnDestroy then removes them from the spawner
 * lists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class BotController : MonoBehaviour
{
	/// <summary>
	/// Тип бота:
	/// 1) Animal - обычный сухопутный бот на 1 этаже, может двигаться только по очищенной от
	/// растительности области.
	/// 2) Bird- летающий бот, появляется на 2 и на 3 этаже(для 2 этажа меньШая вероятность), 
	/// не обязательно может двигаться
	/// по очищенной от растительности области.
	/// 3) Fish - плавающий бот, плавает в самой герст + смерть на суше(должен уходить в воду)
	/// </summary>
	[Header("Тип бота")]
	public BotType Type;

	/// <summary>
	/// Assigned by the spawner that created this bot. OnDestroy dereferences it to remove this
	/// object from that point's bots list.
	/// </summary>
	public BotSpawnPoint parentpoint;

	/// <summary>
	/// Death passes each entry to GameController.LootTheItem once.
	/// </summary>
	public ItemType[] BonusItems = new ItemType[1] { ItemType.FriedMeat };
	/// <summary>
	/// Death spawns this at the bot's position when Random.Range(0, 100) is above 25, i.e. for 74
	/// of its 100 possible values.
	/// </summary>
	public GameObject BonusGameObject;

	[Header("Настройка бота")]
	public int Scores = 50;

	/// <summary>
	/// Awake copies this into HealthCurrent. Any later value below it turns Calm bots Aggressive
	/// and Weak bots Flee.
	/// </summary>
	public int HealthMax = 10;
	/// <summary>
	/// Текущие показатели здоровья
	/// </summary>
	public float HealthCurrent;

	/// <summary>
	/// OnEnable sets runSpeed to half of this, and chasing or fleeing sets it to the full value.
	/// Walk moves at runSpeed × 2.5 and Run at runSpeed × 4.5 units per second, so MoveSpeed 1
	/// wanders at 1.25 when walking.
	/// </summary>
	public float MoveSpeed = 1f;
	/// <summary>
	/// When the player is farther than this from AttackingPlace, the bot removes itself from
	/// allBots and is destroyed.
	/// </summary>
	public float FarDistance = 180f;
	public float DistanceToFollow = 60f;
	/// <summary>
	/// Melee bots attack only inside this range and stop moving inside half of it. For shooters it
	/// scales the hit chance.
	/// </summary>
	public float DistanceToAttack = 2.2f;
	public float ChanceToAttack = 100f;
	public int Damage = 2;
	/// <summary>
	/// Seconds loaded into attackTimer after each attack; no new attack starts until it counts down
	/// to zero.
	/// </summary>
	public float AttackTime = 1.5f;

	/// <summary>
	/// Non-fish bots sinking more than 2.5 units below this are destroyed. Fish are clamped so they
	/// never rise above it.
	/// </summary>
	public float WaterHeight;

	/// <summary>
	/// Тип анимации:
	/// 1) Animation - простая анимация из консоли Unity
	/// 2) Animator - более навороченная анимация на состояниях. Задается из консоли Mecanim
	/// </summary>
	[Header("Тип анимации")]

	public bool WithAnimation;
	/// <summary>
	/// True uses legacy Animation clips named idle, walk, run, attack and death. False drives an
	/// Animator through the integer "State" and float "Speed". This has effect only when
	/// WithAnimation is set.
	/// </summary>
	public bool IsAnimation;
	/// <summary>
	/// The object searched for the animation component; when null, the first one found in children
	/// is used.
	/// </summary>
	public GameObject AnimationObject;

	/// <summary>
	/// Point from which CurrentDistance to the player is measured; Awake falls back to the bot
	/// itself.
	/// </summary>
	public GameObject AttackingPlace;

	public float CurrentDistance;

	/// <summary>
	/// Makes Death release all rigidbody constraints and apply an upward force and torque, so the
	/// body tumbles.
	/// </summary>
	public bool AddForceWhenBotDie;

	/// <summary>
	/// Список состояний бота
	/// </summary>
	public BotState State = BotState.Walk;

	/// <summary>
	/// Aggressive chases and attacks, and Flee runs directly away. Calm and Weak become these after
	/// the first damage.
	/// </summary>
	public BotAggressiveness BehaviourType = BotAggressiveness.Aggressive;

	/// <summary>
	/// Shown while DayNightSurvival time is 0.5 or less, hidden above it.
	/// </summary>
	public GameObject NightVision;

	public GameObject particleWhileAttack;

	/// <summary>
	/// Shooters need a raycast line of sight through shootLayerMask and roll a distance-scaled hit
	/// chance. Melee attacks always deal Damage.
	/// </summary>
	public bool canShoot = false;
	public LayerMask shootLayerMask;

	[Header("Звуки Атаки/Урона/Смерти")]

	public AudioClip SoundAttack;
	public AudioClip SoundGetHit;
	public AudioClip SoundDeath;

	/// <summary>
	/// True only when an AudioSource and all three clips exist; otherwise PlaySound does nothing.
	/// </summary>
	private bool hasSound;

	private float runSpeed;
	/// <summary>
	/// Yaw in degrees per second while walking or running. ChangeState randomises it, and turning
	/// around or aiming sets it to zero.
	/// </summary>
	private float turnSpeed;

	/// <summary>
	/// Cleared by Death or SetActive(false), after which Update only runs DelayedDestroy.
	/// </summary>
	private bool isAlive = true;

	/// <summary>
	/// Таймер, который отвечает за скорость атаки
	/// </summary>
	private float attackTimer;
	/// <summary>
	/// While above zero the bot keeps moving on its heading but skips random state changes, chasing
	/// and water checks, so a turn-around can finish.
	/// </summary>
	private float turnWaitTimer;          //  Ожидание после разворота
	private float deadTimer = 7.5f;
	/// <summary>
	/// Accumulates to 2 seconds, then a random roll may pick a new state.
	/// </summary>
	private float actionTimer;            //   Интервал изменения действия




	private float underwaterTimer;          //   Таймер нахождения под водой
	/// <summary>
	/// CanAttack sets this to 8 when its ray misses or hits something other than the player. It
	/// counts down every active frame; while negative, a shooter ready to fire runs for 2 seconds
	/// instead.
	/// </summary>
	private float lastSeenPlayer;

	private bool canAttack = true;

	private BotHealthBar botHealthBar;
	private Transform playerTransform;

	/// <summary>
	/// Holds a rotation whose yaw alone is reapplied, which strips pitch and roll after aiming.
	/// </summary>
	private Quaternion lastRotation;
	private AudioSource sound;
	private new Animator animator;
	private new Animation animation;
	private Rigidbody rb;
	private Vector3 startPosition;

	/// <summary>
	/// Seconds the health bar stays visible; GetHit sets 2 and Update hides the bar at zero.
	/// </summary>
	private float barTimer;

	/// <summary>
	/// Caches components and health. IsAnimation chooses between the Animation and the Animator,
	/// looked up on AnimationObject or else in children.
	/// </summary>
	private void Awake()
	{
		HealthCurrent = HealthMax;

		playerTransform = GameController.Instance.playerTransform;
		lastRotation = transform.rotation;
		sound = GetComponent<AudioSource>();
		if (sound != null && SoundAttack != null && SoundDeath != null && SoundGetHit != null) {
			hasSound = true;
		}


		if (AnimationObject != null) {

			if (IsAnimation) {
				animation = (AnimationObject.GetComponent<Animation>());
			}
			else {
				animator = (AnimationObject.GetComponent<Animator>());
			}
		}
		else {
			if (IsAnimation) {
				animation = GetComponentInChildren<Animation>();
			}
			else {
				animator = GetComponentInChildren<Animator>();
			}
		}

		if (AttackingPlace == null)
		{
			Debug.Log("Attacking place on " + name + "was set automatically");
			AttackingPlace = this.gameObject;
		}

		rb = GetComponent<Rigidbody>();
		startPosition = transform.position;
		botHealthBar = gameObject.GetComponentInChildren<BotHealthBar>();

	}

	private void Start()
	{
		playerTransform = GameController.Instance.playerTransform;
	}

	/// <summary>
	/// OnEnable runs after Awake, so the animation components are already cached. Each enable
	/// restarts the bot walking at half MoveSpeed.
	/// </summary>
	private void OnEnable()
	{
		State = BotState.Walk;
		if (WithAnimation)
		{
			if (IsAnimation)
			{
				animation.CrossFade("walk");
			}
			else
			{
				animator.SetInteger("State", (int) State);
			}
		}
		ChangeState(BotState.Walk);
		runSpeed = MoveSpeed / 2f;
	}

	/// <summary>
	/// Walk picks a yaw rate in ±45 and Run one in ±65. Idle, Attack and Death keep the previous
	/// turnSpeed. The legacy attack clip uses Play, not CrossFade, so it starts without blending.
	/// </summary>
	private void ChangeState(BotState state)
	{
		State = state;
		if (WithAnimation)
		{
			if (State == BotState.Idle)
			{
				if (IsAnimation)
				{
					animation.CrossFade("idle");
				}
				else
				{
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				}
			} else if (State == BotState.Walk)
			{
				if (IsAnimation)
				{
					animation.CrossFade("walk");
				}
				else
				{
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0.5f);
				}
				turnSpeed = UnityEngine.Random.Range(-45f, 45f);
			} else if (State == BotState.Run)
			{
				if (IsAnimation)
				{
					animation.CrossFade("run");
				 }
				 else
				 {
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 1f);
				 }
				turnSpeed = UnityEngine.Random.Range(-65f, 65f);
			}else if (State == BotState.Attack)
			{
				if (IsAnimation)
				{
					animation.Play("attack");
				 }
				 else
				 {
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				 }

			}
			else if (State == BotState.Death)
			{
				if (IsAnimation)
				{
					animation.CrossFade("death");
				}
				else
				{
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				}
			} 
			// Animated bots stop here. The code below gives bots without animation the same turn
			// rates.
			return;
		}

		if (State == BotState.Walk)
		{
			turnSpeed = UnityEngine.Random.Range(-45f, 45f);
		}else if (State == BotState.Run)
		{
			turnSpeed = UnityEngine.Random.Range(-65f, 65f);
		}
	}
	 
	 // Метод, обновляющий поведение бота
	private void Update()
	{
		// Outside Play everything freezes, including timers and movement.
		if (GameController.Instance.playerData.gameState == GameState.Play)
		{
			
			if (botHealthBar != null)
			{
				barTimer -= Time.deltaTime;
				if (barTimer < 0)
				{
					if (botHealthBar.gameObject.activeSelf)
					{
						botHealthBar.gameObject.SetActive(false);

					}
					barTimer = 0;
				}
				
			}
			
			if (isAlive)
			{

				if (DayNightSurvival.Instance.time > 0.5)
				{
					if (NightVision != null && NightVision.activeSelf)
					{
						NightVision.SetActive(false);
					}
				}
				else
				{

					if (NightVision != null && !NightVision.activeSelf)
					{
						NightVision.SetActive(true);
					}
					 
				}

			

				if (HealthCurrent > 0)
				{

					// Destroy below takes effect at the end of the frame, so the rest of this
					// Update still runs.
					CurrentDistance = Vector3.Distance(GameController.Instance.playerTransform.position, AttackingPlace.transform.position);

					if (CurrentDistance > FarDistance)
					{


						if(BotSpawnPoint.allBots != null && BotSpawnPoint.allBots.Contains(this.gameObject))
                        {
							BotSpawnPoint.allBots.Remove(this.gameObject);

						}
						Debug.Log("Destroy zxc");

						Destroy(gameObject);

					}

					if (HealthCurrent < HealthMax)
					{
						if (BehaviourType == BotAggressiveness.Calm)
						{
							BehaviourType = BotAggressiveness.Aggressive;
						} else if (BehaviourType == BotAggressiveness.Weak)
						{
							BehaviourType = BotAggressiveness.Flee;
						}
					}
					// Only yaw changes. For example, with runSpeed 1 a running bot covers 4.5
					// units per second while turning at turnSpeed degrees per second; Idle only
					// strips pitch and roll.
					if (State == BotState.Run)
					{
						transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0f));
						transform.position += transform.forward * runSpeed * 4.5f * Time.deltaTime;
					}
					else if (State == BotState.Walk)
					{
						transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0f));
						transform.position += transform.forward * runSpeed * 2.5f * Time.deltaTime;
					}else if (State == BotState.Idle)
					{
						transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y, 0f));
					}
					// Clamping to exactly zero lets the equality test below detect the end of a
					// turn.
					turnWaitTimer = turnWaitTimer > 0f ? (turnWaitTimer - Time.deltaTime) : 0f;

					if (turnWaitTimer == 0f)
					{
						actionTimer += Time.deltaTime;
						if (actionTimer > 2f)
						{
							actionTimer = 0f;
							// The roll is 0–9. Value 1 idles Animals and walks the rest, 2 runs, 3
							// walks, and the other seven values keep the current state.
							int roll = UnityEngine.Random.Range(0, 10);
							if (roll == 1)
							{
								if (Type != BotType.Animal)
								{
									ChangeState(BotState.Walk);
								}
								else
								{
									ChangeState(BotState.Idle);
								}
							}
							else if (roll == 2)
							{
								ChangeState(BotState.Run);
							}
							else if (roll == 3)
							{
								ChangeState(BotState.Walk);
							}
						}

						lastSeenPlayer -= Time.deltaTime;
						if (CurrentDistance < DistanceToFollow)
						{
							if (BehaviourType == BotAggressiveness.Aggressive)
							{
								runSpeed = MoveSpeed;
								// Fish turn toward the player only when the horizontal (x plus z)
								// gap exceeds 1.5. A vertical gap over 1 unit adds a ±1.5 force;
								// otherwise they keep turning until within twice DistanceToAttack.
								if (Type == BotType.Fish)
								{
									if (Mathf.Abs(transform.position.x - playerTransform.position.x) + Mathf.Abs(transform.position.z - playerTransform.position.z) > 1.5f)
									{
										RotateToPlayer();
										turnSpeed = 0f;
									}
									if (Mathf.Abs(transform.position.y - playerTransform.position.y) > 1)
									{
										if (transform.position.y > playerTransform.position.y)
										{
											rb.AddForce(new Vector3(0, -1.5f, 0));
										}
										else
										{
											rb.AddForce(new Vector3(0, 1.5f, 0));
										}
									}
									else
									{
										if (CurrentDistance > DistanceToAttack * 2f)
										{
											RotateToPlayer();
										}
									}

								}
								else
								{
									RotateToPlayer();
								}
								// RotateToPlayer may tilt the bot; reapplying only its yaw keeps
								// it upright.
								lastRotation = transform.rotation;
								transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y, 0));
								attackTimer = (attackTimer > 0f) ? (attackTimer - Time.deltaTime) : 0f;
								

								// A ready shooter that has not passed a failed sight check
								// recently turns and runs for 2 seconds instead of attacking.
								if (attackTimer == 0f)
								{
									if (canShoot)
									{
										if (lastSeenPlayer < 0)
										{
											turnWaitTimer = 2f;
											turnSpeed = 0f;
											lastRotation = transform.rotation;
											transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y, 0));
											State = BotState.Run;
										}
										else
										{
											canAttack = true;
										}
									}
									else
									{
										canAttack = true;
									}
								}
								else
								{
									canAttack = false;
								}
								if (canAttack)
								{
									if (CanAttack())
									{
										PlaySound(SoundAttack);
										ChangeState(BotState.Attack);
										canAttack = false;
										attackTimer = AttackTime;

										if (canShoot)
										{

											transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y, 0));
											RotateToPlayer();
											lastRotation = transform.rotation;
											transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y, 0));

											

										    StartCoroutine(ParticleShoot());
										   

											// Random.Range gives 0–99, checked against
											// ChanceToAttack × (0.8 × DistanceToAttack /
											// CurrentDistance + 0.2). With 100, 2.2 and a distance
											// of 11 the threshold is 16 + 20 = 36, about a 36%
											// hit; at 2.2 or closer every roll hits.
											if (UnityEngine.Random.Range(0, 100) < ChanceToAttack * 0.8f * (DistanceToAttack / CurrentDistance) + ChanceToAttack * 0.2f)
											{
												Debug.Log("Attack 1");
												GameController.Instance.playerData.lastAttack = 0;
												GameController.Instance.playerData.ChangeHealth(-Damage);

											}
										

										}
                                        else
                                        {
											Debug.Log("Attack 2");
											GameController.Instance.playerData.lastAttack = 0;
											GameController.Instance.playerData.ChangeHealth(-Damage);
										}



									}
									else  //  Нужно было двигаться!
									{
										// A failed check returns Attack or Idle bots to Walk so
										// they keep moving.
										if (State == BotState.Attack || State == BotState.Idle)
										{
											ChangeState(BotState.Walk);
										}
									}
								}

								// With DistanceToAttack 2.2, inside 1.1 melee bots stop and
								// shooters slow to half speed.
								if (CurrentDistance < DistanceToAttack * 0.5f)
								{
									if (canShoot)
									{
										runSpeed = MoveSpeed * 0.5f;
									}
									else
									{
										runSpeed = 0f;
									}
								}
								else
								{
									runSpeed = MoveSpeed;
								}
							}  //  Нужно было только приблизиться
							else if (CurrentDistance < DistanceToFollow && BehaviourType == BotAggressiveness.Flee)
							{
								transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y, 0));
								// The vector from the player to the bot makes it face directly
								// away.
								transform.rotation = Quaternion.LookRotation(-GameController.Instance.playerTransform.position + transform.position, Vector3.up);

								lastRotation = transform.rotation;
								transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y, 0));

								runSpeed = MoveSpeed;
							}  //  Убегает от игрока
							else
							{
								runSpeed = MoveSpeed;
							}
						}  //  Если подходит максимальное расстояние
						// Non-fish are destroyed below WaterHeight − 2.5; fish are pushed back
						// down to the surface.
						if (Type != BotType.Fish)
						{
							if (transform.position.y < (WaterHeight - 2.5f))
							{
								if (BotSpawnPoint.allBots.Contains(this.gameObject))
								{
									BotSpawnPoint.allBots.Remove(this.gameObject);
								}
								Debug.Log("Destroy zxc");
								Destroy(gameObject);
							}
						}
						else
						{
							if (transform.position.y > WaterHeight)
							{
								transform.position = new Vector3(transform.position.x, WaterHeight, transform.position.z);
							}
						}
					}
				}
				else
				{
					// Death clears isAlive, so it runs only once.
					Death();
				}
			}
			else
			{
				DelayedDestroy();
			}
		}
	}

	/// <summary>
	/// Slerps by Time.deltaTime × 2 of the remaining angle, about 3% per frame at 60 fps. It turns
	/// in full 3D, so callers flatten the result to yaw.
	/// </summary>
	private void RotateToPlayer()
	{
		transform.rotation = Quaternion.Slerp( transform.rotation ,     Quaternion.LookRotation( GameController.Instance.playerTransform.position - transform.position, Vector3.up )   , Time.deltaTime * 2   );


	}

	/// <summary>
	/// Shooters cast from one unit above the bot toward the player, as far as the player. Hitting
	/// the Player tag returns true. Hitting anything else returns false, and hitting nothing
	/// returns true; both of those also set lastSeenPlayer to 8. Melee bots only check range.
	/// </summary>
	protected virtual bool CanAttack()
	{
		if(canShoot)
		{
			var direction = GameController.Instance.playerTransform.position - transform.position;
			var ray = new Ray(transform.position + Vector3.up, direction);
			Debug.DrawRay(ray.origin, ray.direction, Color.white, (GameController.Instance.playerTransform.position - transform.position).sqrMagnitude);

			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit, (GameController.Instance.playerTransform.position - transform.position).magnitude, shootLayerMask))
			{
				// If the raycast has hit something...

				GameObject gameObject = raycastHit.collider.gameObject;


				if (gameObject.CompareTag("Player"))
				{
					Debug.Log("raycasted");
					return true;
				}
				
				Debug.Log("raycasted but failed");
				lastSeenPlayer = 8f;
				return false;
			}
			else
			{
				Debug.Log("not raycasted");
				lastSeenPlayer = 8f;
				return true;
			}

			
		}

		return (CurrentDistance < DistanceToAttack);
	}


	/// <summary>
	/// Shows the shot effect for 0.2 seconds.
	/// </summary>
	IEnumerator ParticleShoot()
    {
		particleWhileAttack.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		particleWhileAttack.SetActive(false);
    }

	
 
	/// <summary>
	/// Assigns the clip only when its name differs, then restarts playback.
	/// </summary>
	private void PlaySound(AudioClip clip)
	{
		if (hasSound)
		{
			if(sound.clip == null || sound.clip.name != clip.name)
			{
				sound.clip = clip;
			}
			
			sound.Play();
		}
	}

	void OnDestroy() {
		BotSpawnPoint.allBots.Remove(this.gameObject);
		parentpoint.bots.Remove(this.gameObject);
	}

	/// <summary>
	/// Метод, отвечающий за смерть бота
	/// </summary>
	private void Death()
	{
		if (botHealthBar != null)
		{
			botHealthBar.gameObject.SetActive(false);
			barTimer = 0f;
		}
		 
		isAlive = false;
		GameController.Instance.AddBotCounter();
		GameController.Instance.scores += Scores;
		GameController.Instance.UpdateBulletsAsMoney();

		GameController.Instance.PlayerXPAdd(Scores);

		foreach (ItemType item in BonusItems)
		{
			GameController.Instance.LootTheItem(item);
		}
		if (BonusGameObject != null && UnityEngine.Random.Range(0, 100) > 25)
		{

			Instantiate(BonusGameObject, transform.position, Quaternion.identity);
		}
		GetComponent<Rigidbody>().useGravity = true;
		State = BotState.Death;
		if (hasSound)
		{
			PlaySound(SoundDeath);
		}
		if (AddForceWhenBotDie)
		{
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			GetComponent<Rigidbody>().AddForce(0f, 100f, 0f);
			GetComponent<Rigidbody>().AddTorque(200f, 100f, 375f);
		}
		if (WithAnimation)
		{
			if (IsAnimation)
			{
				animation.CrossFade("death");
			}
			else
			{
				animator.SetInteger("State", (int) State);
			}
		}
	}
    /// <summary>
    /// Метод, который отвечает за приём урона, в зависимости от полученного урона определяется текущее
    /// здоровье бота
    /// </summary>
    /// <param name="dmg">Полученный урон</param>
    public void GetHit(float dmg)
	{
		if (botHealthBar != null)
		{
			botHealthBar.gameObject.SetActive(true);
			barTimer = 2f;
		} 

		HealthCurrent -= dmg;

		if (HealthCurrent < 0f)
		{
			HealthCurrent = 0f;
		}
		StatBarEnemyHP.Instance.ShowHP(HealthCurrent, HealthMax);
		PlaySound(SoundGetHit);
	}

	/// <summary>
	/// Destroys the object once deadTimer, 7.5 seconds after death, runs out.
	/// </summary>
	private void DelayedDestroy()
	{
		deadTimer -= Time.deltaTime; 

		if(deadTimer < 0f)
        {
			
			if (BotSpawnPoint.allBots.Contains(this.gameObject))
			{
				BotSpawnPoint.allBots.Remove(this.gameObject);
			}
			Debug.Log("Destroy zxc");
			Destroy(gameObject);
		}
	}
 
	/// <summary>
	/// Non-fish touching the Water layer turn 180° and hold the heading for 5 seconds. Other
	/// non-animated, non-Animal bots turn 180° plus −50…49 and hold it for 10 seconds.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		if (col.tag != "Player" && HealthCurrent > 0f)
		{
			if (col.gameObject.layer == LayerMask.NameToLayer("Water") && Type != BotType.Fish)
			{
				turnWaitTimer = 5f;
				turnSpeed = 0f;
				lastRotation = transform.rotation;
				transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y + 180f, 0));
			}
			else if (!WithAnimation && Type != BotType.Animal)
			{
				turnWaitTimer = 10f;
				turnSpeed = 0f;
				lastRotation = transform.rotation;
				transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y + 180f + UnityEngine.Random.Range(-50, 50), 0));
			}
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.tag != "Player" && HealthCurrent > 0f)
		{
			if (col.tag == "botBorder" && Type != BotType.Fish)
			{
				underwaterTimer = 0f;
			}
		}
	}

	/// <summary>
	/// Ignored while a turn is in progress, so repeated contacts don't keep reversing the bot.
	/// </summary>
	private void OnCollisionEnter(Collision col)
	{
		if (!WithAnimation && Type != BotType.Animal && turnWaitTimer == 0f)
		{
			turnWaitTimer = 3f;
			turnSpeed = 0f;
			lastRotation = transform.rotation;
			transform.rotation = Quaternion.Euler(new Vector3(0, lastRotation.eulerAngles.y + 180f + UnityEngine.Random.Range(-50, 50), 0));
		}
	}

	/// <summary>
	/// Changes only isAlive, not the GameObject's active state. Passing false sends Update straight
	/// to DelayedDestroy.
	/// </summary>
	public void SetActive(bool on)
    {
		isAlive = on;
    }
}
