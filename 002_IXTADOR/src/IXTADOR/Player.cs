using Mad2D;
using PlayerState = Constants.PlayerState;
using PlayerAnimKeys = Constants.PlayerAnimKeys;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using IXTADOR;

namespace IXTADOR
{
	public class Player : MonoBehaviour
	{
		//Publics
		public float sphereRadius;
		public float runAnimSpeed = 1.0f;
		public float walkAnimSpeed = 1.0f;
		public GameObject model;
		public LayerMask enemyLayer;
		//Audio
		public AudioClip[] startingClip;
		public AudioClip[] attackingClip;
		public AudioClip runningClip;
		public AudioClip deathClip;

		//Privates
		private Transform myTransform;
		private Rigidbody myRigidBody;
		private PlayerState state;
		private List<string> animations;
		private Vector2 movingVec;
		private bool isCameraRotationComplete;
		private bool isOnWater;
		private float myScale;
		private int damageValue;
		private Enemy rotationTargetEnemy;
		private AudioSource attackSource;
		private AudioSource runningSource;
		private Collider myCollider;

		// Use this for initialization
		void Start()
		{
			myTransform = transform;
			myRigidBody = GetComponent<Rigidbody>();
			state = PlayerState.kPlayerIdle;
			animations = new List<string>();
			GetAllAnimations();
			model.GetComponent<Animation>()[animations[(int)PlayerAnimKeys.kPlayerRunning]].speed = runAnimSpeed; // Running speed
			model.GetComponent<Animation>()[animations[(int)PlayerAnimKeys.kPlayerWalking]].speed = walkAnimSpeed; // Walking speed
			movingVec = Vector2.zero;
			isCameraRotationComplete = false;

			SetupAudioSources();

			rotationTargetEnemy = null;

			int level = Controller.GetLevel();
			myScale = 1.0f + ((level - 1) * 0.05f);
			if (myScale > 1.3f)
			{
				myScale = 1.3f;
			}
			myTransform.localScale = Vector3.one * myScale;

			damageValue = Controller.attackStartingValue + (int)(Controller.attackStartingValue * 0.1f * level);
			if (damageValue > 200)
			{
				damageValue = 200;
			}

			myCollider = GetComponent<Collider>();
		}

		// Called when player instance is destroyed
		void OnDestroy()
		{
		}

		// Update is called once per frame
		void Update()
		{
			if (state == PlayerState.kPlayerRunning || state == PlayerState.kPlayerWalking)
			{
				myTransform.Rotate(0, movingVec.x * Time.deltaTime * 2.0f, 0);
			}
			CheckForEnemies();
			Look();
			RotateOnSlope();
		}

		// FixedUpdate is called once per frame when physics is applied
		void FixedUpdate()
		{
			DoPhysics();
		}

		// Called when player collides with some other object
		void OnCollisionEnter(Collision other)
		{
			if (other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water"))
			{
				if (state == PlayerState.kPlayerJumpingDown)
				{
					// Player collided while jumping down
					state = PlayerState.kPlayerIdle;
				}

				if (other.gameObject.CompareTag("Water"))
				{
					isOnWater = true;
					if (state == PlayerState.kPlayerWalking || state == PlayerState.kPlayerRunning)
					{
						PlayAnimation((int)PlayerAnimKeys.kPlayerSwimming);
					}
				}
			}
		}

		// Called when player no longer collides with some other object
		void OnCollisionExit(Collision other)
		{
			if (other.gameObject.CompareTag("Water"))
			{
				isOnWater = false;
				if (state == PlayerState.kPlayerWalking)
				{
					PlayAnimation((int)PlayerAnimKeys.kPlayerWalking);

				}
				else if (state == PlayerState.kPlayerRunning)
				{
					PlayAnimation((int)PlayerAnimKeys.kPlayerRunning);
				}
			}
		}

		// Setup Player's audio sources
		void SetupAudioSources()
		{
			attackSource = GetAudioSource(attackingClip[0], 1.0f);

			runningSource = GetAudioSource(runningClip, 0.4f, true);
		}

		// Plays starting clip when player starts the game
		public IEnumerator PlayStartingSound()
		{
			yield return new WaitForSeconds(0.5f);

			AudioSource source = GetAudioSource(startingClip[Controller.GetStartClipIndex()], 0.5f);
			source.Play();

			Destroy(source, source.clip.length);
		}

		// Returns configured audiosource
		AudioSource GetAudioSource(AudioClip clip, float volume, bool loop = false)
		{
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.playOnAwake = false;
			source.loop = loop;
			source.rolloffMode = AudioRolloffMode.Linear;
			source.volume = volume;

			return source;
		}

		// Makes the player start walking
		void Walk()
		{
			PlayRunningSound();
			if (isOnWater)
			{
				SetStateAndAnim(PlayerState.kPlayerWalking, (int)PlayerAnimKeys.kPlayerSwimming);
			}
			else
			{
				SetStateAndAnim(PlayerState.kPlayerWalking, (int)PlayerAnimKeys.kPlayerWalking);
			}
		}

		// Makes the player start running
		void Run()
		{
			PlayRunningSound();
			if (isOnWater)
			{
				SetStateAndAnim(PlayerState.kPlayerRunning, (int)PlayerAnimKeys.kPlayerSwimming);
			}
			else
			{
				SetStateAndAnim(PlayerState.kPlayerRunning, (int)PlayerAnimKeys.kPlayerRunning);
			}
		}

		// Sets player's state and plays animation for that state
		float SetStateAndAnim(PlayerState newState, int animNumber, bool isForcing = false)
		{
			if (state != newState &&
				state != PlayerState.kPlayerJumpingUp &&
				state != PlayerState.kPlayerJumpingDown &&
				state != PlayerState.kPlayerAttacking &&
				state != PlayerState.kPlayerDead || (isForcing && state != PlayerState.kPlayerDead))
			{

				state = newState;
				return PlayAnimation(animNumber);
			}

			return -1.0f;
		}

		// Applies physics to player's movement
		void DoPhysics()
		{
			if (state == PlayerState.kPlayerWalking || state == PlayerState.kPlayerRunning)
			{
				var fwd = transform.TransformDirection(Vector3.forward);
				Vector3 velocityVector = fwd * movingVec.y;
				velocityVector.y = myRigidBody.velocity.y;
				myRigidBody.velocity = velocityVector;
			}
			else if (state == PlayerState.kPlayerJumpingUp)
			{
				myRigidBody.AddForce(Vector3.up * Time.deltaTime * 30000.0f);
			}
			if (state == PlayerState.kPlayerJumpingDown)
			{
				myRigidBody.AddForce(-Vector3.up * Time.deltaTime * 50000.0f);
			}
		}

		// Gets names of all the animations the model has
		void GetAllAnimations()
		{
			foreach (AnimationState state in model.GetComponent<Animation>())
			{
				animations.Add(state.name);
			}
		}

		// Makes player become idle according to
		// current state
		IEnumerator GoToIdle(float delay, bool isForcing = false)
		{
			yield return new WaitForSeconds(delay);
			if (state != PlayerState.kPlayerDead)
			{
				BecomeIdle(isForcing);
			}
		}

		// Forces player to go to idle unless it is dead
		IEnumerator GoToIdleForced(float delay)
		{
			yield return new WaitForSeconds(delay);
			if (state != PlayerState.kPlayerDead)
			{
				BecomeIdle(true);
			}
		}

		// Plays animation at the given index and returns the animation length
		float PlayAnimation(int index)
		{
			model.GetComponent<Animation>().CrossFade(animations[index]);
			return model.GetComponent<Animation>().GetClip(animations[index]).length;
		}

		// Checks for enemies around the player in a specified radius
		void CheckForEnemies()
		{
			if (state != PlayerState.kPlayerDead)
			{
				Collider[] enemies = Physics.OverlapSphere(GetComponent<Collider>().bounds.center, sphereRadius, enemyLayer.value);
				for (int i = 0; i < enemies.Length; i++)
				{
					if (enemies[i].gameObject.GetComponent<Enemy>())
					{
						Enemy foundEnemy = enemies[i].gameObject.GetComponent<Enemy>();

						if (foundEnemy.extra != Constants.ExtraType.kExtraMate)
						{
							if (foundEnemy.CanProvoke())
							{
								foundEnemy.Provoked(false);
							}
							foundEnemy.IsSafe = false;
						}
					}
				}
			}
		}

		// Rotates player on slope
		void RotateOnSlope()
		{
			RaycastHit hit;
			Ray ray = new Ray(myCollider.bounds.center, Vector3.down);
			if (Physics.Raycast(ray, out hit, myCollider.bounds.extents.y * 2))
			{
				if (hit.transform.tag.Equals("Terrain"))
				{
					Quaternion slopeRotation = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
					slopeRotation.eulerAngles = new Vector3(slopeRotation.eulerAngles.x, slopeRotation.eulerAngles.y, myTransform.eulerAngles.z);
					myTransform.rotation = Quaternion.Lerp(myTransform.rotation, slopeRotation, Time.deltaTime * 2.0f);
				}
				else
				{
					myTransform.localEulerAngles = new Vector3(0.0f, myTransform.localEulerAngles.y, 0.0f);
				}
			}
		}

		// Makes the player rotate towards an enemy
		void Look()
		{
			if (state == PlayerState.kPlayerIdle || state == PlayerState.kPlayerTakingDamage || state == PlayerState.kPlayerAttacking)
			{
				if (rotationTargetEnemy != null)
				{
					Quaternion dir = Quaternion.LookRotation(rotationTargetEnemy.transform.position - myTransform.position);
					dir.eulerAngles = new Vector3(myTransform.eulerAngles.x, dir.eulerAngles.y, myTransform.eulerAngles.z);
					myTransform.rotation = Quaternion.Slerp(myTransform.rotation, dir, Time.deltaTime * 5.0f);
				}
			}
		}

		// Plays running sound only if it is not already playing
		void PlayRunningSound()
		{
			if (!runningSource.isPlaying)
			{
				runningSource.Play();
			}
		}

		// Stops running sound only if it is playing
		void StopRunningSound()
		{
			if (runningSource.isPlaying)
			{
				runningSource.Stop();
			}
		}

		// Sets enemy as player's rotation target
		public bool MakeLookAt(Enemy enemy)
		{
			if (rotationTargetEnemy == null)
			{
				rotationTargetEnemy = enemy;
				return true;
			}
			if (rotationTargetEnemy != enemy)
			{
				return false; // player is already focused on some other enemy
			}
			return false;
		}

		// Unsets the given enemy as player's rotation target
		public void StopLookAt(Enemy enemy)
		{
			if (rotationTargetEnemy != null && rotationTargetEnemy == enemy)
			{
				rotationTargetEnemy = null;
			}
		}

		// Getters and setters
		public PlayerState State
		{
			get
			{
				return state;
			}
		}

		public void Move(Vector2 movingVal, PlayerState currentState)
		{
			if (isCameraRotationComplete == true)
			{
				movingVec = movingVal;
				movingVec.x *= Controller.GetSpeed() * myScale * 0.02f;
				movingVec.y *= Controller.GetSpeed() * myScale * 0.03f;
				if (currentState == PlayerState.kPlayerWalking)
				{
					Walk();
				}
				else if (currentState == PlayerState.kPlayerRunning)
				{
					Run();
				}
				else if (currentState != PlayerState.kPlayerDead)
				{
					BecomeIdle();
				}
			}
		}

		// Makes player become idle
		public void BecomeIdle(bool isForcing = false)
		{
			SetStateAndAnim(PlayerState.kPlayerIdle, (int)PlayerAnimKeys.kPlayerIdle, isForcing);
			StopRunningSound();
		}

		// Plays attack animation and sound and applies
		// damage on enemy if player attacked one
		public void Attack()
		{
			int attackType = Controller.GetPlayerAttackType();
			Controller.SetPlayerAttackType();

			int animIndex = (int)PlayerAnimKeys.kPlayerAttacking2;
			if (attackType == 1)
			{
				animIndex = (int)PlayerAnimKeys.kPlayerAttacking;
			}

			float animTime = SetStateAndAnim(PlayerState.kPlayerAttacking, animIndex);
			if (animTime >= 0)
			{
				StopRunningSound();
				myRigidBody.velocity /= 2;
				StartCoroutine(GoToIdle(animTime * 0.83f, true));

				bool isEnemyHit = false;
				Collider[] enemies = Physics.OverlapSphere(GetComponent<Collider>().bounds.center, 3.0f, enemyLayer.value);
				for (int i = 0; i < enemies.Length; i++)
				{
					if (enemies[i].gameObject.GetComponent<Enemy>())
					{
						Enemy foundEnemy = enemies[i].gameObject.GetComponent<Enemy>();
						if (foundEnemy.State != Constants.EnemyState.kEnemyDead)
						{
							int damage = damageValue;
							foundEnemy.ApplyDamage(damage);
							isEnemyHit = true;
						}
					}
				}

				if (isEnemyHit == true)
				{
					attackSource.clip = attackingClip[Controller.GetAttackClipIndex()];
					attackSource.Play();
				}
			}
		}

		// Makes player die
		public void Die()
		{
			SetStateAndAnim(PlayerState.kPlayerDead, (int)PlayerAnimKeys.kPlayerDyingNew, true);
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			StopRunningSound();

			AudioSource source = GetAudioSource(deathClip, 1.0f);
			source.Play();
			Destroy(source, source.clip.length);

			CancelInvoke("SendBackFamilyMembers");
			Invoke("SendBackFamilyMembers", 1.0f);
		}

		// Returns X value of joystick provided by player
		public float GetXJoystickValue()
		{
			return movingVec.x;
		}

		// Determines whether the player can take damage or not
		public bool CanTakeDamage()
		{
			if (state == PlayerState.kPlayerDead)
			{
				return false;
			}
			return true;
		}

		// Makes player take damage
		public void TakeDamage()
		{
			if (state == PlayerState.kPlayerIdle)
			{
				float animLength = SetStateAndAnim(PlayerState.kPlayerTakingDamage, (int)PlayerAnimKeys.kPlayerDamageTaken, true);
				StopRunningSound();
				StopCoroutine("GoToIdleForced");
				StartCoroutine("GoToIdleForced", animLength + 0.05f);
			}
		}

		// Called when the camera rotation at the start of the game is complete
		public void CameraRotationComplete()
		{
			isCameraRotationComplete = true;
			GameController.SharedController().CallEnemyGenerator();
		}

		// Returns Player's speed
		public float Speed
		{
			get
			{
				return movingVec.y * Controller.GetSpeed();
			}
		}

		public int DamageValue
		{
			get
			{
				return damageValue;
			}
		}
	}
}
