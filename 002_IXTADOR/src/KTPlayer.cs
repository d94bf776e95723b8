/*
 * Drives the player creature: it turns joystick input into movement, plays animations and looping
 * sounds, and handles melee, fireball and magic attacks, taking damage, dying, drinking, howling,
 * high flying and calling family members for help. All of this is steered by one state value.
 * SetStateAndAnim is the single gate that changes it, and it refuses changes while jumping,
 * attacking, breathing fire or dead unless the change is forced. Update applies turning, look-at,
 * slope tilt and the model's height, while FixedUpdate applies velocity and forces through
 * DoPhysics. Timed follow-ups such as the return to idle, fireball release and ragdoll are
 * scheduled with Invoke or coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KTPlayer : MonoBehaviour
{
    /// <summary>
    /// World-space bounds on X that CheckLimits clamps the position to; the Z pair below works the
    /// same way.
    /// </summary>
    public float xUpLimit;
    public float xDownLimit;

    public float zUpLimit;
    public float zDownLimit;

    /// <summary>
    /// Radius of the enemy overlap sphere used by CheckForEnemies and CallFamilyMembers, centred on
    /// the collider's bounds.
    /// </summary>
    public float sphereRadius;

    /// <summary>
    /// Local Y targets for the child model, chosen by SetFlyingPos and SetGroundedPos and eased
    /// toward in Update.
    /// </summary>
    public float flyingModelYPos;
    public float swimmingYPos;
    /// <summary>
    /// World height the body climbs toward while high flying; StartHighFly sets it to the current
    /// local Y plus highFlyingYAddPos.
    /// </summary>
    private float highFlyingYPos;
    
    /// <summary>
    /// Melee reach for Attack; ApplyMagicDamage uses twice this radius.
    /// </summary>
    public float attackRadius = 5;
    public float runAnimSpeed = 1;
    public float walkAnimSpeed = 1.5f;
    public float attackAnimSpeed = 1;

    public float groundedModelYPos = 0.04f;
    public float attackModelYPos = 0.5f;

    public float highFlyingYAddPos = 45;
    
    /// <summary>
    /// Ability switches: canFly and canChangeModelPosForSwim enable the model height easing in
    /// Update, canSwim selects swim animations on water, and canHighFly enables StartHighFly and
    /// the upward push while in air.
    /// </summary>
    public bool canFly;
    public bool canChangeModelPosForSwim;
    public bool canSwim;
    public bool canHighFly;

    public GameObject model;
    public LayerMask terrainLayer;
    public LayerMask enemyLayer;

    public AudioClip[] startingClip;
    public AudioClip[] randomClips;
    public AudioClip[] attackingClip;
    public AudioClip runningClip;
    public AudioClip deathClip;
    public AudioClip flyingClip;
    public AudioClip swimmingClip;
    public AudioClip fireClip;

    /// <summary>
    /// Helpers that CallFamilyMembers sends toward an enemy and SendBackFamilyMembers returns to
    /// idle; null entries are skipped only when sending back.
    /// </summary>
    public FamilyMember[] familyMembers;

    public Fireball fireballPrefab;
    public Fireball greenFireballPrefab;
    public Fireball blueFireballPrefab;
    public Transform throwHandTransform;

    public RagdollSwitcher ragdollSwitcher;
    public Transform homeTransform;

    /// <summary>
    /// Holds the main and horn renderers whose materials UpdateMaterial replaces.
    /// </summary>
    public RendererCollection myRenderer;
    public GameObject effectHitTarget;

    private Transform myTransform;
    private Rigidbody myRigidBody;
    /// <summary>
    /// Current behaviour state; only SetStateAndAnim and OnCollisionEnter write it after Start.
    /// </summary>
    private Constants.PlayerState state;
    /// <summary>
    /// Animation state names in the order the Animation component enumerates them; PlayerAnimKeys
    /// values are used as indices into this list.
    /// </summary>
    private List<string> animations;
    /// <summary>
    /// Last joystick input after scaling in Move: x is the turn amount and y the forward speed.
    /// </summary>
    private Vector2 movingVec;

    /// <summary>
    /// Stays false until CameraRotationComplete, and Move ignores all input until then.
    /// </summary>
    private bool isCameraRotationComplete;

    private bool isOnWater;
    private bool isInCave;
    private bool isHighFlying;
    private bool isInAir;
    private bool isInvincible;
    private bool isDoubleRun;
    private bool isDrinking;
    private bool isHowling;

    /// <summary>
    /// Local Y the model is eased toward each frame in Update.
    /// </summary>
    private float targetModelYPos;
    private float myScale;
    private int damageValue;

    /// <summary>
    /// The one enemy the player turns to face; MakeLookAt claims it and StopLookAt releases it.
    /// </summary>
    private Enemy rotationTargetEnemy;



    private AudioSource attackSource;
    private AudioSource runningSource;
    private AudioSource startingSource;
    private AudioSource fireSource;

    private Collider myCollider;


    void Start()
    {
        // Start with the ragdoll off so the animated model and root rigidbody are in control.
        if(ragdollSwitcher)
        {
            ragdollSwitcher.EnableRagdoll(false);
        }

        if(homeTransform)
        {
            // Reparent the home marker to the player's parent so it stays in place instead of
            // moving with the player.
            homeTransform.SetParent(transform.parent);
        }

        myTransform = transform;
        myRigidBody = GetComponent<Rigidbody>();
        state = Constants.PlayerState.kPlayerIdle;
        animations = new List<string>();
        // The name list must be filled before the speed lines below, which index it by animation
        // key.
        GetAllAnimations();
        model.GetComponent<Animation>()[animations[(int)Constants.PlayerAnimKeys.kPlayerRunning]].speed = runAnimSpeed;
        model.GetComponent<Animation>()[animations[(int)Constants.PlayerAnimKeys.kPlayerWalking]].speed = walkAnimSpeed;
        model.GetComponent<Animation>()[animations[(int)Constants.PlayerAnimKeys.kPlayerAttacking]].speed = attackAnimSpeed;
        model.GetComponent<Animation>()[animations[(int)Constants.PlayerAnimKeys.kPlayerAttacking2]].speed = attackAnimSpeed;
        movingVec = Vector2.zero;
        isCameraRotationComplete = false;
        SetupAudioSources();
        rotationTargetEnemy = null;
        IncreaseDrag();
        SetGroundedPos();

        // Scale grows 0.0125 per level from 0.2: level 1 gives 0.2, level 15 gives 0.375, and any
        // higher level is clamped to 0.375.
        int level = Controller.GetLevel();
        myScale = 0.2f + (level - 1) * 0.0125f;
        if (myScale > 0.375f)
            myScale = 0.375f;

        // myScale also multiplies turn and forward speed in Move, so larger creatures move faster.
        myTransform.localScale = Vector3.one * myScale;
        int iDamage = level;
        if (iDamage > 30)
            iDamage = 30;
        
        // The attack value comes from Controller and is capped at 200 here; later
        // UpdateDamageValue calls do not reapply the cap.
        UpdateDamageValue();
        if (damageValue > 200)
        {
            damageValue = 200;
        }
        myCollider = GetComponent<Collider>();
        // Take the grounded height from the model as placed in the scene, then recompute the
        // target so the model does not drift toward the inspector value.
        groundedModelYPos = model.transform.localPosition.y;
        SetGroundedPos();

        // These delayed calls run after other objects have had time to start; the idle animation
        // replaces the opening animation after 3.2 seconds.
        Invoke("UpdateMaterial", 0.2f);
        Invoke("RegisterForVolumeEvents", 0.25f);

        Invoke("ChangeToIdleAnim", 3.2f);

        
    }

    void OnDestroy()
    {
        // Removes the volume handler so the sound manager no longer calls into this destroyed
        // component.
        UnRegisterForVolumeEvents();
    }

    private void RegisterForVolumeEvents()
    {
        GameController.SharedController().soundManager.AdjustVolume += HandleAdjustVolume;
    }

    private void UnRegisterForVolumeEvents()
    {
        GameController.SharedController().soundManager.AdjustVolume -= HandleAdjustVolume;
    }

    /// <summary>
    /// Switches to idle at 80% of the stand-up clip, so the crossfade begins before the clip ends.
    /// </summary>
    private void StandUp()
    {
        float animLength = PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerStandUp);
        Invoke("ChangeToIdleAnim", animLength * 0.8f);
    }

    private void ChangeToIdleAnim()
    {
        PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerIdleAnim);
    }

    /// <summary>
    /// Attack, starting and fire sources follow the new volume directly, while the looping run
    /// source only uses zero to mean silent and otherwise keeps its fixed level: 0.1 for the flying
    /// clip and 0.04 for the running clip.
    /// </summary>
    void HandleAdjustVolume(float volume)
    {
        if(attackSource)
            attackSource.volume = volume;

        if(startingSource)
            startingSource.volume = volume;

        if (runningSource)
        {
            if (volume == 0)
                runningSource.volume = 0;
            else
                runningSource.volume = runningSource.clip == flyingClip ? 0.1f : 0.04f;

        }

        if(fireSource)
            fireSource.volume = volume;
    }

    void Update()
    {
        // Turning applies only while moving: a scaled x of 10 turns 20 degrees per second.
        if(state == Constants.PlayerState.kPlayerRunning || 
            state == Constants.PlayerState.kPlayerWalking)
        {
            myTransform.Rotate(new Vector3(0, movingVec.x * Time.deltaTime * 2, 0), Space.Self);
            if(state == Constants.PlayerState.kPlayerRunning && isHighFlying)
            {
                // While running in high flight, the body eases toward highFlyingYPos, closing
                // about deltaTime of the remaining gap each frame.
                myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, new Vector3(myTransform.localPosition.x, highFlyingYPos, myTransform.localPosition.z), Time.deltaTime);
            }
        }

        Look();
        RotateOnSlope();

        if (canFly || canChangeModelPosForSwim)
        {
            // Eases the child model toward targetModelYPos at ten times deltaTime per frame, so
            // the body lifts, dips for swimming or drops for attacks smoothly.
            model.transform.localPosition = Vector3.Lerp(model.transform.localPosition,
                                                        new Vector3(model.transform.localPosition.x,
                                                        targetModelYPos,
                                                        model.transform.localPosition.z),
                                                        Time.deltaTime * 10);
        }
    }

    void FixedUpdate()
    {
        DoPhysics();
    }

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water"))
        {
            // Landing on terrain or water ends a downward jump.
            if(state == Constants.PlayerState.kPlayerJumpingDown)
            {
                state = Constants.PlayerState.kPlayerIdle;
            }
            // A high flier that has already ended high flight lands here, clearing isInAir and
            // forcing idle so DoPhysics stops pushing it up.
            if (isInAir && !isHighFlying && canHighFly)
            {
                isInAir = false;
                BecomeIdle(true);
            }

            if(other.gameObject.CompareTag("Water"))
            {
                // Being on water switches the model to the swimming height and shows the drink
                // button; swimmers that are already moving change to the swim animation at once.
                isOnWater = true;
                SetGroundedPos();
                GameController.SharedController().uiController.ShowDrinkButton(true);

                if (state == Constants.PlayerState.kPlayerWalking ||
                   state == Constants.PlayerState.kPlayerRunning)
                {
                    if (canSwim)
                    {
                        PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerSwimming);
                    }
                }
            }
        }
        else if(other.gameObject.CompareTag("Log"))
        {
            // Touching a log hands the response to its Log component.
            other.gameObject.GetComponent<Log>().Touch();
        }
        else if(other.gameObject.CompareTag("Mushroom"))
        {
            // A mushroom is consumed: hidden, a sound played and everything refilled.
            other.gameObject.SetActive(false);
            GameController.SharedController().soundManager.PlayMushroomSound();
            GameController.SharedController().RefillEverything();
        }
        else if(other.gameObject.CompareTag("SpecialEffect"))
        {
            // Damage from effects applies only to a living, non-invincible player; the health cost
            // depends on Constants.canAttack, while the hit reaction in TakeDamage plays only from
            // idle.
            if (state != Constants.PlayerState.kPlayerDead)
            {
                if (!isInvincible)
                {
                    if (Constants.canAttack)
                    {
                        GameController.SharedController().ApplyPlayerDamage(10);
                    }
                    TakeDamage();
                }
            }
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("Water"))
        {
            // Leaving water hides the drink button, restores the normal model height and puts
            // swimmers back on the walk or run animation matching their state.
            GameController.SharedController().uiController.ShowDrinkButton(false);
            isOnWater = false;
            SetGroundedPos();
            if (canSwim)
            {
                if (state == Constants.PlayerState.kPlayerWalking)
                {
                    PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerWalking);
                }
                else if (state == Constants.PlayerState.kPlayerRunning)
                {
                    PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerRunning);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("CaveArea"))
        {
            // The cave flag flips on every entry into a cave trigger, so the first entry turns
            // cave sound and fog on and the next entry turns them off.
            isInCave = !isInCave;
            if(isInCave)
            {
                GameController.SharedController().soundManager.PlayCaveSound();
                other.GetComponent<CaveArea>().EnableFogEffect(true);
            }
            else
            {
                GameController.SharedController().soundManager.PlayNormalBackgroundSound();
                other.GetComponent<CaveArea>().EnableFogEffect(false);
            }
        }
        else if(other.CompareTag("WiseCat"))
        {
            other.gameObject.GetComponent<WiseObject>().PresentTip();
        }
        else if(other.CompareTag("Book"))
        {
            other.gameObject.GetComponent<Book>().Pick();   
        }
    }

    void SetupAudioSources()
    {
        // The starting source is not made here; SetupStartingSound creates it later.
        float volume = Controller.GetSFXValue();
        attackSource = GetAudioSource(attackingClip[0], volume);
        if(volume == 0)
        {
            // The running loop gets a fixed quiet level of 0.04, or zero when sound effects are
            // off, instead of the full SFX volume.
            runningSource = GetAudioSource(runningClip, 0, true);
        }
        else
        {
            runningSource = GetAudioSource(runningClip, 0.04f, true);
        }
        fireSource = GetAudioSource(fireClip, volume);
    }

    public void PlayRandomSource()
    {
        // Picks a random clip and plays it on the starting source, so SetupStartingSound must have
        // run first.
        startingSource.clip = randomClips[Random.Range(0, randomClips.Length)];
        startingSource.Play();
    }

    public IEnumerator SetupStartingSound()
    {
        // After a half-second delay, plays the chosen start clip once, then schedules a random
        // clip every 25 seconds starting 25 seconds from now.
        yield return new WaitForSeconds(0.5f);

        startingSource = GetAudioSource(startingClip[Controller.GetStartClipIndex()], Controller.GetSFXValue());
        startingSource.Play();
        InvokeRepeating("PlayRandomSource", 25, 25);
    }

    AudioSource GetAudioSource(AudioClip clip, float volume, bool loop = false)
    {
        // Each call adds a new AudioSource component to this object, set to 2D-style linear
        // rolloff and not to play on awake.
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.loop = loop;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.volume = volume;

        return source;
    }

    private void SetGroundedPos()
    {
        // Creatures without any of these abilities keep their target height unchanged; for the
        // others, water selects the swimming height.
        if(canFly || canChangeModelPosForSwim || canSwim)
        {
            if(isOnWater)
            {
                targetModelYPos = swimmingYPos;
            }
            else
            {
                targetModelYPos = groundedModelYPos;
            }
        }
    }

    private void SetFlyingPos()
    {
        if(canFly)
        {
            targetModelYPos = flyingModelYPos;
        }
    }

    private void SetAttackingPos()
    {
        if(canFly)
        {
            targetModelYPos = attackModelYPos;
        }
    }

    private void Walk()
    {
        DecreaseDrag();
        // In the air, walking uses the flying-walk animation; on water, swimmers use the swim
        // animation.
        if (isInAir)
        {
            SetStateAndAnim(Constants.PlayerState.kPlayerWalking, (int)Constants.PlayerAnimKeys.kPlayerFlyingWalking);
        }
        else
        {
            if (isOnWater && canSwim)
            {
                SetStateAndAnim(Constants.PlayerState.kPlayerWalking, (int)Constants.PlayerAnimKeys.kPlayerSwimming);
            }
            else
            {
                SetStateAndAnim(Constants.PlayerState.kPlayerWalking, (int)Constants.PlayerAnimKeys.kPlayerWalking);
            }
        }
        // False selects the ground running clip for the loop.
        PlayRunningSound(false);
        SetGroundedPos();
    }

    private void Run(bool isForced = false)
    {
        DecreaseDrag();

        // On water a swimmer cannot run: it is put in the walking state with the swim animation,
        // and the flying height is then skipped because the state is not running.
        if(!isOnWater || !canSwim)
        {
            SetStateAndAnim(Constants.PlayerState.kPlayerRunning, (int)Constants.PlayerAnimKeys.kPlayerRunning, isForced);
        }
        else
        {
            SetStateAndAnim(Constants.PlayerState.kPlayerWalking, (int)Constants.PlayerAnimKeys.kPlayerSwimming);
        }
        // True switches the loop to the flying clip even when the swim branch above was taken.
        PlayRunningSound(true);
        if (state == Constants.PlayerState.kPlayerRunning)
        {
            SetFlyingPos();
        }
    }

    /// <summary>
    /// Returns the new animation's length, or -1 when the change is refused. Normally the state
    /// changes only if it differs and the current state is not jumping, attacking, fire breathing
    /// or dead; forcing overrides everything but dead. Asking again for the current state without
    /// forcing returns -1 and does not restart the animation.
    /// </summary>
    private float SetStateAndAnim(Constants.PlayerState newState, int animNumber, bool isForcing = false)
    {
        if((state != newState && state != Constants.PlayerState.kPlayerJumpingUp &&
           state != Constants.PlayerState.kPlayerJumpingDown &&  state != Constants.PlayerState.kPlayerAttacking &&
           state != Constants.PlayerState.kPlayerDead && state != Constants.PlayerState.kBreathFire) ||
           (isForcing && state != Constants.PlayerState.kPlayerDead))
        {
            state = newState;
            return PlayAnimation(animNumber);
        }
        return -1.0f;
    }


    private void DoPhysics()
    {
        // Howling freezes movement without changing state; walking and running set horizontal
        // velocity along facing and keep the vertical part so gravity and jumps carry on.
        if((state == Constants.PlayerState.kPlayerWalking || state == Constants.PlayerState.kPlayerRunning) && !isHowling)
        {
            // Move the controller
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 dirVec = forward * movingVec.y;

            dirVec.y = myRigidBody.velocity.y;

            myRigidBody.velocity = dirVec;
        }
        else if(state == Constants.PlayerState.kPlayerJumpingUp)
        {
            // FixedUpdate sees the fixed timestep as deltaTime, so at 0.02 s the jump force is 600
            // per step, and the downward jump force below is 1000.
            myRigidBody.AddForce(Vector3.up * Time.deltaTime * 30000);
        }

        if(state == Constants.PlayerState.kPlayerJumpingDown)
        {
            myRigidBody.AddForce(Vector3.down * Time.deltaTime * 50000);
        }

        // After high flight ends but before landing, a can-high-fly creature gets a steady upward
        // push of 300 per physics step.
        if(!isHighFlying)
        {
            if(isInAir)
            {
                if(canHighFly)
                {
                    myRigidBody.AddForce(Vector3.up * 300);
                }
            }
        }
    }

    private void GetAllAnimations()
    {
        foreach(AnimationState anim in model.GetComponent<Animation>())
        {
            animations.Add(anim.name);
        }
    }

    /// <summary>
    /// After the delay, a living creature that is still high flying resumes forced running so it
    /// keeps flying; otherwise it goes idle with the given forcing.
    /// </summary>
    private IEnumerator GoToIdle(float delay, bool isForcing = false)
    {
        yield return new WaitForSeconds(delay);
        if(state != Constants.PlayerState.kPlayerDead)
        {
            if(isHighFlying)
            {
                Run(true);
            }
            else
            {
                BecomeIdle(isForcing);
            }
        }
    }

    /// <summary>
    /// Always forces idle if still alive; TakeDamage starts and stops this coroutine by name.
    /// </summary>
    private IEnumerator GoToIdleForced(float delay)
    {
        yield return new WaitForSeconds(delay);
        if(state != Constants.PlayerState.kPlayerDead)
            BecomeIdle(true);
    }

    /// <summary>
    /// Crossfades to the named animation and returns the clip length in seconds, ignoring any speed
    /// set on the state.
    /// </summary>
    private float PlayAnimation(int index)
    {
        model.GetComponent<Animation>().CrossFade(animations[index]);
        return model.GetComponent<Animation>().GetClip(animations[index]).length;
    }

    private void CheckLimits()
    {
        // Clamps X and Z into the configured bounds while keeping Y.
        if(myTransform.position.x > xUpLimit)
        {
            myTransform.position = new Vector3(xUpLimit, myTransform.position.y, myTransform.position.z);
        }
        else if(myTransform.position.x < xDownLimit)
        {
            myTransform.position = new Vector3(xDownLimit, myTransform.position.y, myTransform.position.z);
        }

        if(myTransform.position.z > zUpLimit)
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zUpLimit);
        }
        else if(myTransform.position.z < zDownLimit)
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zDownLimit);
        }
    }

    private void CheckForEnemies()
    {
        if(state != Constants.PlayerState.kPlayerDead)
        {
            // Every enemy in range that is not a mate is marked unsafe, and those that can be
            // provoked are provoked.
            Collider[] hitColliders = Physics.OverlapSphere(GetComponent<Collider>().bounds.center, sphereRadius, enemyLayer.value);

            for(int i = 0; i < hitColliders.Length; i++)
            {
                if(hitColliders[i].gameObject.GetComponent<Enemy>())
                {
                    Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
                    if(enemy.extra != Constants.ExtraType.kExtraMate)
                    {
                        if(enemy.CanProvoke())
                        {
                            enemy.Provoked(false);
                        }
                        enemy.IsSafe = false;
                    }
                }
            }
        }
    }
    
    private void IncreaseDrag()
    {
    }
    
    private void DecreaseDrag()
    {
    }

    private void RotateOnSlope()
    {
        RaycastHit hit;
        // Casts down from the collider centre for one full collider height to find the ground
        // under the body.
        Ray landingRay = new Ray(myCollider.bounds.center, Vector3.down);

        if(Physics.Raycast(landingRay, out hit, myCollider.bounds.extents.y * 2))
        {
            if(hit.transform.tag.Equals("Terrain"))
            {
                // Rotates the body so its up axis meets the terrain normal, and blends about twice
                // deltaTime of the way each frame so slopes tilt it gradually.
                Quaternion tempRot = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
                tempRot.eulerAngles = new Vector3(tempRot.eulerAngles.x, tempRot.eulerAngles.y, tempRot.eulerAngles.z);
                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, tempRot, Time.deltaTime * 2);
            }
            else
            {
                // Over anything but terrain, pitch and roll are cleared at once and only the
                // heading is kept.
                myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0);
            }
        }
    }

    private void Look()
    {
        // Facing a target happens only while idle, hurt or attacking, so it never fights the
        // joystick turning during movement.
        if(state == Constants.PlayerState.kPlayerIdle ||
           state == Constants.PlayerState.kPlayerTakingDamage || state == Constants.PlayerState.kPlayerAttacking)
        {
            if(rotationTargetEnemy != null)
            {
                Quaternion tempRot = Quaternion.LookRotation(rotationTargetEnemy.transform.position - myTransform.position);
                // Only the heading toward the enemy is used; the current pitch and roll are kept
                // so slope tilt is not undone.
                tempRot.eulerAngles = new Vector3(myTransform.eulerAngles.x, tempRot.eulerAngles.y, myTransform.eulerAngles.z);
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, tempRot, Time.deltaTime * 5);
            }
        }
    }

    private void PlayRunningSound(bool isFlying)
    {
        // The clip is swapped only when it is the wrong one, stopping the source first and setting
        // its level: 0.1 for flying and 0.04 for running, or zero when sound effects are off. A
        // source that is already playing the right clip is left running.
        if(isFlying && runningSource.clip == runningClip)
        {
            runningSource.Stop();
            if(Controller.GetSFXValue() == 0)
            {
                runningSource.volume = 0;
            }
            else
            {
                runningSource.volume = 0.1f;
            }
            runningSource.clip = flyingClip;
        }
        else if(!isFlying && runningSource.clip == flyingClip)
        {
            runningSource.Stop();
            if(Controller.GetSFXValue() == 0)
            {
                runningSource.volume = 0;
            }
            else
            {
                runningSource.volume = 0.04f;
            }
            runningSource.clip = runningClip;
        }
        
        if(!runningSource.isPlaying)
        {
            runningSource.Play();
        }
    }

    public void StopRunningSound()
    {
        if(runningSource.isPlaying)
            runningSource.Stop();
    }

    private void SendBackFamilyMembers()
    {
        for (int i = 0; i < familyMembers.Length; i++)
        {
            if(familyMembers[i])
            {
                // Non-null family members are forced back to idle.
                familyMembers[i].BecomeIdle(true, false);
            }
        }
    }

    void ReleaseBall()
    {
        // The fireball starts parented at the throwing hand's origin, and Throw receives the
        // player's transform and current damage; the blue and green versions below differ only in
        // prefab.
        Fireball fireball = Instantiate(fireballPrefab);
        fireball.transform.parent = throwHandTransform;
        fireball.transform.localPosition = new Vector3(0, 0, 0);
        fireball.Throw(myTransform, damageValue);
    }

    void ReleaseBlueBall()
    {
        Fireball fireball = Instantiate(blueFireballPrefab);
        fireball.transform.parent = throwHandTransform;
        fireball.transform.localPosition = new Vector3(0, 0, 0);
        fireball.Throw(myTransform, damageValue);
    }

    void ReleaseGreenBall()
    {
        Fireball fireball = Instantiate(greenFireballPrefab);
        fireball.transform.parent = throwHandTransform;
        fireball.transform.localPosition = new Vector3(0, 0, 0);
        fireball.Throw(myTransform, damageValue);
    }

    /// <summary>
    /// Returns true only when no target was held and this enemy becomes it; it returns false when
    /// the same enemy or a different one already holds it.
    /// </summary>
    public bool MakeLookAt(Enemy enemy)
    {
        if(rotationTargetEnemy == null)
        {
            rotationTargetEnemy = enemy;
            return true;
        }
        else if(rotationTargetEnemy != enemy)
        {
            return false;
        }
        else
        {
            return false;
        }
    }

    public void StopLookAt(Enemy enemy)
    {
        if(rotationTargetEnemy != null)
        {
            if(rotationTargetEnemy == enemy)
            {
                rotationTargetEnemy = null;
            }
        }
    }

    public Constants.PlayerState State
    {
        get
        {
            return state;
        }
    }

    #region public

    /// <summary>
    /// Input is discarded until the camera intro completes. Turn input is scaled by speed times
    /// scale times 0.085 and forward input by speed times scale times 0.15, doubled while a double
    /// run can still drain stamina: at scale 0.2 forward input 1 becomes 0.03 times speed.
    /// </summary>
    public void Move(Vector2 movingVal, Constants.PlayerState currentState)
    {
        if(!isCameraRotationComplete)
            return;

        movingVec = movingVal;
        float doubleRun = 1;
        if (isDoubleRun)
        {
            if (GameController.SharedController().uiController.DepleteStaminaBar())
            {
                doubleRun = 2;
            }
        }

        movingVec.x *= Controller.GetSpeed() * myScale * 0.085f;
        movingVec.y *= Controller.GetSpeed() * myScale * 0.15f * doubleRun;

        // Howling and fire breathing keep the scaled input but ignore the requested state change.
        if(isHowling)
        {
            currentState = Constants.PlayerState.kPlayerIdle;
            return;
        }
        if (state == Constants.PlayerState.kBreathFire)
        {
            return;
        }

        // Any requested state other than walking, running or dead becomes an unforced idle
        // request.
        if(currentState == Constants.PlayerState.kPlayerWalking)
        {
            Walk();
        }
        else if(currentState == Constants.PlayerState.kPlayerRunning)
        {
            Run();
        }
        else if(currentState == Constants.PlayerState.kPlayerDead)
        {

        }
        else
        {
            BecomeIdle(false);
        }
    }

    public void BecomeIdle(bool isForcing = false)
    {
        // While drinking, the idle request plays the drinking animation instead.
        int animIndex = (int)Constants.PlayerAnimKeys.kPlayerIdle;
        if(isDrinking)
        {
            animIndex = (int)Constants.PlayerAnimKeys.kPlayerDrinking;
        }

        // A creature still in the air cannot idle; it is kept walking with the flying-walk
        // animation.
        if (isInAir)
        {
            SetStateAndAnim(Constants.PlayerState.kPlayerWalking, (int)Constants.PlayerAnimKeys.kPlayerFlyingWalking);
        }
        else
        {
            SetStateAndAnim(Constants.PlayerState.kPlayerIdle, animIndex, isForcing);
        }

        StopRunningSound();
        IncreaseDrag();
        SetGroundedPos();
    }

    public void Attack()
    {
        // Reads the current attack type and then advances it in Controller, so type 1 picks the
        // second attack animation.
        int attackType = Controller.GetPlayerAttackType();
        Controller.SetPlayerAttackType();

        int anim = (int)Constants.PlayerAnimKeys.kPlayerAttacking;
        if (attackType == 1)
            anim = (int)Constants.PlayerAnimKeys.kPlayerAttacking2;

        float animLength = SetStateAndAnim(Constants.PlayerState.kPlayerAttacking, anim);
        // The length is scaled by playback speed, and a refused change stays negative: -1 divided
        // by 1 is still -1, so nothing below runs. A 1.2 s clip at speed 1 returns to idle after
        // about 1.0 s, at 83% of its length.
        animLength /= attackAnimSpeed;
        if(animLength >= 0)
        {
            StopRunningSound();
            IncreaseDrag();
            SetAttackingPos();
            // Attacking halves the current velocity, lowers the flier to attack height and stops
            // the run loop.
            myRigidBody.velocity /= 2;

            StartCoroutine(GoToIdle(animLength * 0.83f, true));

            // Damage lands immediately, once for every collider found on a living enemy within
            // attackRadius.
            Collider[] hitColliders = Physics.OverlapSphere(GetComponent<Collider>().bounds.center, attackRadius, enemyLayer.value);

            for(int i = 0; i < hitColliders.Length; i++)
            {
                if(hitColliders[i].gameObject.GetComponent<Enemy>())
                {
                    Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
                    if(enemy.State != Constants.EnemyState.kEnemyDead)
                    {
                        int damageVal = damageValue;
                        enemy.ApplyDamage(damageVal);
                    }
                }
            }
            attackSource.clip = attackingClip[Controller.GetAttackClipIndex()];
            attackSource.Play();
        }
    }

    public void Die()
    {
        // Forced so death wins over any attack or jump, and once dead no later state change is
        // accepted.
        float animLength = SetStateAndAnim(Constants.PlayerState.kPlayerDead, (int)Constants.PlayerAnimKeys.kPlayerDyingNew, true);
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        StopRunningSound();
        IncreaseDrag();
        SetGroundedPos();
        AudioSource source = GetAudioSource(deathClip, Controller.GetSFXValue());
        source.Play();
        // The death sound plays on its own added source, removed when the clip ends.
        Destroy(source, source.clip.length);
        isDrinking = false;
        // Cancelling first stops repeated or stacked calls, then family members are sent home
        // after one second.
        CancelInvoke("SendBackFamilyMembers");
        CancelInvoke("PlayRandomSource");
        Invoke("SendBackFamilyMembers", 1);
        // The ragdoll takes over once the dying animation's length has passed.
        Invoke("EnableRagdoll", animLength);
    }

    private void EnableRagdoll()
    {
        if(ragdollSwitcher)
        {
            // The root rigidbody and colliders are removed or disabled before the ragdoll is
            // switched on, so only the ragdoll bodies remain in the physics simulation.
            Destroy(myRigidBody);
            myCollider.enabled = false;
            Destroy(model.GetComponent<BoxCollider>());
            ragdollSwitcher.EnableRagdoll(true);
        }
    }

    public float GetXJoystickValue()
    {
        return movingVec.x;
    }

    public float Speed
    {
        get
        {
            // movingVec.y already includes Controller.GetSpeed from Move, so this value scales by
            // it again.
            return movingVec.y * Controller.GetSpeed();
        }
    }

    public bool CanTakeDamage()
    {
        if(state == Constants.PlayerState.kPlayerDead)
        {
            return false;
        }
        return true;
    }

    public void TakeDamage()
    {
        // The hit reaction plays only from idle and only when not invincible; moving or attacking
        // creatures show no reaction.
        if (state == Constants.PlayerState.kPlayerIdle && !isInvincible)
        {
            float animLength = SetStateAndAnim(Constants.PlayerState.kPlayerTakingDamage, (int)Constants.PlayerAnimKeys.kPlayerDamageTaken, true);
            StopRunningSound();
            IncreaseDrag();
            SetGroundedPos();
            // Restarts the forced return to idle by name, so repeated hits push it out to 0.05 s
            // past the end of the newest hit animation.
            StopCoroutine("GoToIdleForced");
            StartCoroutine("GoToIdleForced", animLength + 0.05f);
        }
    }

    /// <summary>
    /// Opens Move to input and asks the game controller to start the enemy generator.
    /// </summary>
    public void CameraRotationComplete()
    {
        isCameraRotationComplete = true;
        GameController.SharedController().CallEnemyGenerator();
    }

    public void ShootFire()
    {
        ThrowFireBall("ReleaseBall");
    }

    public void ApplyInvincibility()
    {
        isInvincible = true;
        // Lasts four seconds plus half a second per magic point, truncated: 3 points give 5.5,
        // which becomes 5 seconds.
        int time = (int)(4.0f + Controller.GetMagicPoints() * 0.5f);
        Invoke("TurnOffInvincibility", time);
        GameController.SharedController().effectsHandler.ShowFloorEffect();
        GameController.SharedController().soundManager.PlayInvincibilitySound();
    }

    public void ThrowGreenFireBall()
    {
        ThrowFireBall("ReleaseGreenBall");
    }

    /// <summary>
    /// Shares Attack's animation choice, speed scaling and idle timing, but names the release
    /// method to Invoke at 30% of the scaled clip, so the ball leaves the hand partway through the
    /// throw.
    /// </summary>
    void ThrowFireBall(string methodName)
    {
        int attackType = Controller.GetPlayerAttackType();
        Controller.SetPlayerAttackType();

        int anim = (int)Constants.PlayerAnimKeys.kPlayerAttacking;
        if (attackType == 1)
            anim = (int)Constants.PlayerAnimKeys.kPlayerAttacking2;

        float animLength = SetStateAndAnim(Constants.PlayerState.kPlayerAttacking, anim);
        animLength /= attackAnimSpeed;
        if(animLength >= 0)
        {
            StopRunningSound();
            IncreaseDrag();
            SetAttackingPos();
            myRigidBody.velocity /= 2;
            StartCoroutine(GoToIdle(animLength * 0.83f, true));

            bool shouldPlaySound = false;
            if(shouldPlaySound)
            {
                attackSource.clip = attackingClip[Controller.GetAttackClipIndex()];
                attackSource.Play();
            }

            Invoke(methodName, animLength * 0.3f);
        }
    }

    public void ApplyThunderbolt()
    {
        GameController.SharedController().effectsHandler.ShowThunderEffect();
        // Damage is a quarter of the attack value per magic point, truncated: attack 40 with 3
        // points gives 30.
        int damage = (int)(damageValue * Controller.GetMagicPoints() * 0.25f);
        ApplyMagicDamage(damage);
    }

    private void ApplyMagicDamage(int damage)
    {
        // Magic reaches twice the melee radius and hits each collider on a living enemy.
        Collider[] hitColliders = Physics.OverlapSphere(GetComponent<Collider>().bounds.center, attackRadius * 2f, enemyLayer.value);

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].gameObject.GetComponent<Enemy>())
            {
                Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
                if (enemy.State != Constants.EnemyState.kEnemyDead)
                {
                    enemy.ApplyDamage(damage);
                }
            }
        }
    }

    private void TurnOffInvincibility()
    {
        isInvincible = false;
    }

    public Constants.HelpState CallFamilyMembers()
    {
        // A dead player and an empty area both report that there is no enemy.
        if(state == Constants.PlayerState.kPlayerDead)
        {
            return Constants.HelpState.kHelpNoEnemy;
        }
        Constants.HelpState helpState = Constants.HelpState.kHelpNoEnemy;
        
        Collider[] hitColliders = Physics.OverlapSphere(GetComponent<Collider>().bounds.center, sphereRadius, enemyLayer.value);

        Enemy targetEnemy = null;
        // minRange -1 marks that no candidate is chosen yet, so the first living, visible enemy is
        // taken and later ones replace it only when nearer.
        float minRange = -1;
        for(int i = 0; i < hitColliders.Length; i++)
        {
            if(hitColliders[i].gameObject.GetComponent<Enemy>())
            {
                Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
                float distance = Vector3.Distance(myTransform.position, enemy.transform.position);
                if(enemy.State != Constants.EnemyState.kEnemyDead && enemy.IsVisible)
                {
                    if(minRange != -1)
                    {
                        if(distance < minRange)
                        {
                            minRange = distance;
                            targetEnemy = enemy;
                        }
                    }
                    else
                    {
                        minRange = distance;
                        targetEnemy = enemy;
                    }
                }
            }
        }

        if(targetEnemy != null)
        {
            helpState = Constants.HelpState.kHelpOn;
            
            int arrLength = familyMembers.Length;
            float[] angles = new float[arrLength];
            Vector3[] directions = new Vector3[arrLength];
            // Fixed approach directions are written for the first four members, one each from
            // left, front, right and back.
            directions[0] = Vector3.left;
            directions[1] = Vector3.forward;
            directions[2] = Vector3.right;
            directions[3] = Vector3.back;

            // Spreads angles in 1.5 steps with an extra gap at the middle: for four members they
            // are -3, -1.5, 1.5 and 3.
            float start = -3;
            for(int i = 0; i < arrLength; i++)
            {
                angles[i] = start;
                start += 1.5f;
                if(i == (arrLength / 2) - 1)
                    start += 1.5f;
            }

            int cantHelp = 0;
            bool isAnyoneHelping = false;

            for(int i = 0; i < familyMembers.Length; i++)
            {
                // Each member is asked to help against the nearest enemy; refusals are counted,
                // and anyone already helping keeps the result at help on.
                bool result = familyMembers[i].Help(1, directions[i], targetEnemy.transform);
                if(result == false)
                {
                    cantHelp++;
                }
                if(familyMembers[i].IsHelping)
                {
                    isAnyoneHelping = true;
                }
            }
            if(isAnyoneHelping)
            {
                helpState = Constants.HelpState.kHelpOn;
            }
            else
            {
                // Only when nobody is helping and four members refused is no-family reported.
                if(cantHelp == 4)
                    helpState = Constants.HelpState.kHelpNoFamily;
                else
                    helpState = Constants.HelpState.kHelpOn;
            }
        }

        return helpState;
    }

    public void StartDoubleRun()
    {
        isDoubleRun = true;
    }

    public void EndDoubleRun()
    {
        isDoubleRun = false;
    }

    public void StartDrink()
    {
        isDrinking = true;
        // Drinking only changes the animation now if idle; otherwise BecomeIdle picks the drinking
        // animation later.
        if(state == Constants.PlayerState.kPlayerIdle)
        {
            PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerDrinking);
        }
    }

    public void EndDrink()
    {
        isDrinking = false;
        if(state == Constants.PlayerState.kPlayerIdle)
        {
            PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerIdle);
        }
    }

    public void Howl()
    {
        if(state != Constants.PlayerState.kPlayerDead)
        {
            isHowling = true;
            float delay = PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerHowling);
            // Howling lasts half the howl clip; StopHowling then restores the animation that
            // matches the current state.
            Invoke("StopHowling", delay * 0.5f);
        }
    }

    void StopHowling()
    {
        isHowling = false;
        if(state == Constants.PlayerState.kPlayerIdle)
        {
            PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerIdle);
        }
        else if(state == Constants.PlayerState.kPlayerWalking)
        {
            PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerWalking);
        }
        else if(state == Constants.PlayerState.kPlayerRunning)
        {
            PlayAnimation((int)Constants.PlayerAnimKeys.kPlayerRunning);
        }
    }

    public void UpdateMaterial()
    {
        // Picks the material set by the saved avatar index; main slot 0 gets body, slot 1 wings,
        // and the horn gets body.
        MaterialCollection matCollection = GameController.SharedController().editUI.GetComponent<EditPanel>().mats[Controller.GetAvatarMatIndex()];

        Material[] mainMats = myRenderer.mainRenderer.materials;
        mainMats[1] = matCollection.wingsMat;
        mainMats[0] = matCollection.bodyMat;
        // Renderer materials are read as a copy, so the edited array must be assigned back to take
        // effect.
        myRenderer.mainRenderer.materials = mainMats;

        Material[] hornMats = myRenderer.hornRenderer.materials;
        hornMats[0] = matCollection.bodyMat;
        myRenderer.hornRenderer.materials = hornMats;
    }

    /// <summary>
    /// Reloads the attack value from Controller, without the 200 cap applied in Start.
    /// </summary>
    public void UpdateDamageValue()
    {
        damageValue = Controller.GetAttack();
    }

    public void StartHighFly()
    {
        if (canHighFly)
        {
            if (!isHighFlying)
            {
                // High flight can start only while running or attacking, and the target height is
                // set only when not already in the air, so an airborne restart keeps the earlier
                // target.
                if (state == Constants.PlayerState.kPlayerRunning ||
                   state == Constants.PlayerState.kPlayerAttacking)
                {
                    if (!isInAir)
                    {
                        highFlyingYPos = myTransform.localPosition.y + highFlyingYAddPos;
                    }

                    // Freezing X and Z stops sideways drift while the body climbs.
                    myRigidBody.constraints = RigidbodyConstraints.FreezePositionX 
                                            | RigidbodyConstraints.FreezePositionZ
                                            | RigidbodyConstraints.FreezeRotation;
                    isHighFlying = true;
                    isInAir = true;
                }
            }
        }
    }

    public void EndHighFly()
    {
        if (canHighFly)
        {
            if (isHighFlying)
            {
                // Ending high flight frees X and Z again but leaves isInAir set, so DoPhysics
                // keeps lifting until OnCollisionEnter registers a landing.
                myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;

                isHighFlying = false;
            }
        }
    }

    public int DamageValue
    {
        get
        {
            return damageValue;
        }
    }

    public bool IsInvincible
    {
        get
        {
            return isInvincible;
        }
    }

    #endregion
}
