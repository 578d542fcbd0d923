/*
 * Drives one pedestrian or police NPC through NavMeshAgent movement, Animator states, sounds and a
 * ragdoll death. Awake caches the components. OnEnable and Start then choose a pose or walk style
 * and schedule repeating timers by method name: wandering, one-second player targeting, and a
 * greeting view scan. Those timers, plus damage calls, car triggers and hit callbacks, move the
 * NPC between wandering, ducking, fleeing, chasing or punching, and aiming. The alive, chase,
 * punching and sighted flags and health are the shared state. Die switches to the ragdoll, cancels
 * every pending invoke, reports to GameManager and AIManager, and schedules cleanup 10 seconds
 * later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ManAI : MonoBehaviour
{
    /// <summary>
    /// Exactly 100 counts as unhurt: TakeDamage and GetScared react only at 100, so only the first
    /// hit or scare picks a reaction. Die runs once health drops below 1.
    /// </summary>
    public int health = 100;
    public int damage = 10;
    public float walkSpeed = 2f;
    public float runSpeed = 7f;

    /// <summary>
    /// alive makes Die run only once. sighted allows greetings from the view scan; Start clears it
    /// for idle, shop and police NPCs, and any damage clears it.
    /// </summary>
    bool alive = true, sighted = true;

    public GameObject rig;
    /// <summary>
    /// Set by StartHitting and cleared by StopHitting; ApplyDamage hurts the player only while it
    /// is true.
    /// </summary>
    private bool punching;
    public bool IsPolice;
    public bool IsShooter;
    public bool IsIdle;
    public bool IsShopkeeper;
    public bool DestroyItself;
    private NavMeshAgent agent;
    private CapsuleCollider capsule;
    private Animator animator;
    private AudioSource audioSource;
    /// <summary>
    /// Awake refills this from every child Rigidbody, replacing any inspector value; the first one
    /// found receives the death impulse in Die.
    /// </summary>
    public Rigidbody[] bodies;
    PoliceTrigger trigger;
    /// <summary>
    /// Yaw-only Euler angles pointing at the player, written by AimGun and eased toward in Update
    /// while a police agent is stopped.
    /// </summary>
    Vector3 TargetRotation;
    public bool Randomise = true;
    /// <summary>
    /// Checked in this order (mobile, sit-and-aim, angry, then dance) and the first true one wins;
    /// each sets walkSpeed to 0.
    /// </summary>
    public bool UseMobile, SitNAim, Angry;
    /// <summary>
    /// 0 or less means no dance; 1 to 4 plays that dance; 5 or more plays a random dance from 1 to
    /// 4.
    /// </summary>
    public int danceId;
    public GameObject[] Headwear, Eyewear, Moustaches, Beards;
    /// <summary>
    /// True for police from Start and for civilians after Chase or Fight; it lets SetPoliceTarget
    /// steer toward the player, lets StartHitting punch, and stops Die from raising the wanted
    /// level.
    /// </summary>
    private bool chase;
    public GameObject hitTrigger   , bat, pistol, muzzle;

    /// <summary>
    /// true makes the ragdoll bodies simulate and collide; false makes them kinematic and
    /// non-colliding so the animation drives them. Start passes false and Die passes true.
    /// </summary>
    private void ToggleRigidbodies(bool state)
    {
        foreach (var b in bodies)
        {
            b.isKinematic = !state;
            b.detectCollisions = state;
        }
    }

    /// <summary>
    /// Reacts to a hit. There is a 30% chance of a new wander target. An unhurt civilian also rolls
    /// for a duck, run or chase reaction, then screams and resumes its agent. The NPC always loses
    /// health and dies below 1.
    /// </summary>
    public void TakeDamage2(int damage, Vector3 force, bool rightFoot)
    {
        // Range(0,100) gives 0 to 99, so under 30 is a 30% chance; SetRandomTarget still changes
        // nothing unless the agent is within 1 unit of its destination.
        if (alive && UnityEngine.Random.Range(0, 100) < 30)
        {
            SetRandomTarget();
        }
        if (!IsPolice)
        {
            // The roll runs only for an unhurt NPC. Values 0 to 14 duck, 15 to 59 run, and 60 to
            // 99 chase. For example, a roll of 42 runs. At health 90 no reaction is rolled.
            if (health == 100)
            {
                int roll = UnityEngine.Random.Range(0, 100);
                if (roll < 15)
                {
                    Duck();
                }
                else if (roll < 60)
                {
                    Run();
                }
                else
                {
                    Chase();
                }
            }
            PlayScream();
            // Resumes an agent halted by AimGun, StartHitting or StopAgentAnim so the flee or
            // chase can move.
            if (agent.isStopped)
            {
                agent.isStopped = false;
            }
        }
        // Any damage ends greeting: sighted is cleared and the one-second view scan is cancelled.
        sighted = false;
        CancelInvoke("GetObjectInView");
        health -= damage;
        // Example: health 5 and damage 10 leave -5, which is below 1, so Die runs. Police skip the
        // reaction block above but still die here.
        if (health < 1)
        {
            Die(force, true, rightFoot);
        }
    }


    /// <summary>
    /// Die schedules this 10 seconds after death. It flags DestroyItself and starts CheckNDestroy
    /// on a Culler found on this object or a child every 3 seconds after a 3-second delay. A Culler
    /// must exist there.
    /// </summary>
    void EnableDestroy()
    {
        DestroyItself = true;
        GetComponentInChildren<Culler>().InvokeRepeating("CheckNDestroy", 3f, 3f);
    }

    /// <summary>
    /// Turns a civilian into a chaser: running speed, hit trigger on, fight animation, and player
    /// targeting in place of wandering.
    /// </summary>
    void Chase()
    {
        chase = true;
        hitTrigger.SetActive(true);
        animator.SetTrigger("Fight");
        agent.speed = runSpeed;
        // -1 sets every area bit, so the agent may path across all NavMesh areas, not just its
        // configured ones.
        agent.areaMask = -1;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.shockSound);
        // Starts now and repeats every second; because chase is now true, SetPoliceTarget steers
        // this civilian at the player too.
        InvokeRepeating("SetPoliceTarget", 0f, 1f);
        CancelInvoke("SetRandomTarget");
    }

    /// <summary>
    /// Start runs this every 0.1 seconds, but it retargets only when Hit reports arrival. It does
    /// nothing while the agent is disabled: before EnableAgent, for sitting or angry poses, or
    /// after Die.
    /// </summary>
    void SetRandomTarget()
    {
        if (agent.isActiveAndEnabled && Hit())
        {
            SetTarget(AIManager.Instance.GetRandomTarget().position);
        }
    }

    void SetRandomTarget2()
    {
        if (agent.isActiveAndEnabled && Hit())
        {
            SetTarget(AIManager.Instance.GetRandomTarget().position);
        }
    }

    void SetRandomWalkAnimation()
    {
        // A posed mode has already zeroed walkSpeed, so no walk style is set and the agent is left
        // standing.
        if (walkSpeed != 0f)
        {
            // Int Range excludes the max, so style is 1, 2 or 3; 2 and 3 also set the agent to 2.5,
            // and 2 starts the happy song.
            int style = UnityEngine.Random.Range(1, 4);
            animator.SetInteger("Walk", style);
            if (style == 2)
            {
                agent.speed = 2.5f;
                audioSource.clip = AudioManager.Instance.happySong;
                audioSource.Play();
            }
            else if (style == 3)
            {
                agent.speed = 2.5f;
            }
        }
    }

    /// <summary>
    /// Skipped while the agent is disabled, such as after Die or for poses that turn the agent off.
    /// </summary>
    public void SetTarget(Vector3 newPos)
    {
        if (agent.enabled)
        {
            agent.SetDestination(newPos);
        }
    }

    public void SetTarget2(Vector3 newPos)
    {
        if (agent.enabled)
        {
            agent.SetDestination(newPos);
        }
    }

    /// <summary>
    /// Integer Range(0,4) gives the player 0, 1, 2 or 3 damage; the muzzle flash shows for 0.1
    /// seconds until DeMuzzle hides it.
    /// </summary>
    void Shoot()
    {
        GameManager.Instance.player.TakeDamage(UnityEngine.Random.Range(0, 4));
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.shoot);
        muzzle.SetActive(true);
        Invoke("DeMuzzle", 0.1f);
    }

    void Shoot2()
    {
        GameManager.Instance.player.TakeDamage(UnityEngine.Random.Range(0, 4));
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.shoot);
        muzzle.SetActive(true);
        Invoke("DeMuzzle", 0.1f);
    }

    /// <summary>
    /// Speed 0 halts movement without setting isStopped. Because StartHitting only tumbles NPCs
    /// with speed above 0, a ducking NPC ignores contact.
    /// </summary>
    void Duck()
    {
        animator.SetTrigger("Duck");
        agent.speed = 0f;
    }

    void Duck2()
    {
        animator.SetTrigger("Duck");
        agent.speed = 0f;
    }

    public void StopHitting2()
    {
        if (chase)
        {
            StopAgent(stopAgent: false);
            animator.SetBool("HitPlayer", false);
            punching = false;
        }
    }

    /// <summary>
    /// Only a chaser resumes its agent, drops the HitPlayer animation and clears punching, so
    /// ApplyDamage stops hurting the player.
    /// </summary>
    public void StopHitting()
    {
        if (chase)
        {
            StopAgent(stopAgent: false);
            animator.SetBool("HitPlayer", false);
            punching = false;
        }
    }

    /// <summary>
    /// Runs every second for police and chasers. It retargets the player's position, then decides
    /// between aiming (agent stopped, pistol) and moving (agent running, bat for police) from
    /// distance and whether the player is driving.
    /// </summary>
    void SetPoliceTarget()
    {
        if (IsPolice || chase)
        {
            SetTarget(GameManager.Instance.player.transform.position);
            if (IsShooter)
            {
                if (punching)
                {
                    StopHitting();
                }
                // Shooters switch at 20 units. A police shooter 12 units away stops and aims. At
                // 25 units ShootingGun restarts it and swaps back to the bat. A non-police shooter
                // inside 20 units neither aims nor resumes.
                if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) < 20f)
                {
                    if (IsPolice)
                    {
                        AimGun();
                    }
                }
                else
                {
                    ShootingGun();
                }
            }
            else if (GameManager.Instance.InTheCar)
            {
                // With the player in a car, non-shooters stop punching and use a wider 30-unit
                // aiming distance, so police draw the pistol at the car from farther away.
                if (punching)
                {
                    StopHitting();
                }
                if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) < 30f)
                {
                    if (IsPolice)
                    {
                        AimGun();
                    }
                }
                else
                {
                    ShootingGun();
                }
            }
            else
            {
                // A player on foot makes a non-shooter keep moving toward them; punching then
                // depends on StartHitting and StopHitting.
                ShootingGun();
            }
        }
    }

    public void StartHitting2()
    {
        if (chase)
        {
            StopAgent(stopAgent: true);
            animator.SetBool("HitPlayer", true);
            punching = true;
        }
        else if (agent.speed > 0f && !chase)
        {
            Tumble();
        }
    }

    /// <summary>
    /// A chaser halts, starts the HitPlayer animation and sets punching. A civilian that is not
    /// chasing and is still moving (speed above 0) tumbles instead. A stopped or ducking one does
    /// nothing.
    /// </summary>
    public void StartHitting()
    {
        if (chase)
        {
            StopAgent(stopAgent: true);
            animator.SetBool("HitPlayer", true);
            punching = true;
        }
        else if (agent.speed > 0f && !chase)
        {
            Tumble();
        }
    }

    /// <summary>
    /// Removes this NPC from the AIManager list for its role. IsIdle is tested before IsShopkeeper,
    /// so an NPC with both flags leaves idlePeople only.
    /// </summary>
    void Deactivate()
    {
        if (IsIdle)
        {
            AIManager.Instance.idlePeople.Remove(transform);
        }
        else if (IsShopkeeper)
        {
            AIManager.Instance.shopPeople.Remove(transform);
        }
        else
        {
            AIManager.Instance.alivePeople.Remove(transform);
        }
    }

    /// <summary>
    /// While alive, the rig and, for non-police, the animator follow state. Once dead, only the rig
    /// follows, because Die has already switched the animator off and it must stay off for the
    /// ragdoll. A police animator is never toggled here.
    /// </summary>
    public void Optimize(bool state)
    {
        if (alive)
        {
            rig.SetActive(state);
            if (!IsPolice)
            {
                animator.enabled = state;
            }
        }
        else
        {
            rig.SetActive(state);
        }
    }

    public void Optimize2(bool state)
    {
        if (alive)
        {
            rig.SetActive(state);
            if (!IsPolice)
            {
                animator.enabled = state;
            }
        }
        else
        {
            rig.SetActive(state);
        }
    }

    /// <summary>
    /// Unity calls this after Awake, so the cached agent and animator exist. It runs on every
    /// enable, reapplying the pose and adding one to ActivePeopleCount, which OnDisable subtracts
    /// again. Police skip both.
    /// </summary>
    private void OnEnable()
    {
        if (!IsPolice)
        {
            // Taken before the branch. A posed mode then zeroes walkSpeed, and Start copies that 0
            // into agent.speed.
            agent.speed = walkSpeed;
            if (UseMobile)
            {
                animator.SetTrigger("UseMobile");
                walkSpeed = 0f;
            }
            else if (SitNAim)
            {
                animator.SetTrigger("SitNAim");
                walkSpeed = 0f;
                // Sitting and angry NPCs also turn the agent off so targeting calls skip them; a
                // phone user keeps its agent enabled and only has walkSpeed zeroed.
                agent.enabled = false;
            }
            else if (Angry)
            {
                animator.SetTrigger("Angry");
                walkSpeed = 0f;
                agent.enabled = false;
            }
            else if (danceId > 0)
            {
                if (danceId < 5)
                {
                    animator.SetInteger("Dance", danceId);
                }
                else
                {
                    // Integer Range(1,5) excludes 5, so danceId 7, for example, plays a random
                    // dance from 1 to 4.
                    animator.SetInteger("Dance", UnityEngine.Random.Range(1, 5));
                }
                walkSpeed = 0f;
            }
            else
            {
                SetRandomWalkAnimation();
            }
            // The count is only raised once an AIManager instance exists.
            if (AIManager.Instance != null)
            {
                AIManager.Instance.ActivePeopleCount++;
            }
        }
    }

    /// <summary>
    /// Greets only an NPC that is moving and has not been hurt; stopped or damaged NPCs stay
    /// silent.
    /// </summary>
    void CheckIfWantingToTalk()
    {
        if (!agent.isStopped && sighted)
        {
            animator.SetTrigger("Hi");
            audioSource.PlayOneShot(AudioManager.Instance.hiThere);
        }
    }

    void CheckIfWantingToTalk2()
    {
        if (!agent.isStopped && sighted)
        {
            animator.SetTrigger("Hi");
            audioSource.PlayOneShot(AudioManager.Instance.hiThere);
        }
    }

    /// <summary>
    /// Police skip the reaction and scream but still lose health. The force and rightFoot arguments
    /// only matter for a fatal hit, where Die uses them for the ragdoll impulse and the action
    /// message.
    /// </summary>
    public void TakeDamage(int damage, Vector3 force, bool rightFoot)
    {
        if (alive && UnityEngine.Random.Range(0, 100) < 30)
        {
            SetRandomTarget();
        }
        if (!IsPolice)
        {
            if (health == 100)
            {
                int roll = UnityEngine.Random.Range(0, 100);
                if (roll < 15)
                {
                    Duck();
                }
                else if (roll < 60)
                {
                    Run();
                }
                else
                {
                    Chase();
                }
            }
            PlayScream();
            if (agent.isStopped)
            {
                agent.isStopped = false;
            }
        }
        sighted = false;
        CancelInvoke("GetObjectInView");
        health -= damage;
        if (health < 1)
        {
            Die(force, true, rightFoot);
        }
    }

    /// <summary>
    /// Only plays the punch sound; the player's health loss comes from ApplyDamage.
    /// </summary>
    public void HitPlayer()
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.punch);
    }

    /// <summary>
    /// Activates one random item from each of the four arrays and never turns others off. Each
    /// array needs at least one entry, since Range(0,0) returns 0 and indexing an empty array
    /// throws.
    /// </summary>
    void Randomize()
    {
        Headwear[UnityEngine.Random.Range(0, Headwear.Length)].SetActive(true);
        Eyewear[UnityEngine.Random.Range(0, Eyewear.Length)].SetActive(true);
        Moustaches[UnityEngine.Random.Range(0, Moustaches.Length)].SetActive(true);
        Beards[UnityEngine.Random.Range(0, Beards.Length)].SetActive(true);
    }

    /// <summary>
    /// Puts the NPC into chase mode with the same steps as Chase: running speed, all NavMesh areas,
    /// hit trigger on, and one-second player targeting in place of wandering.
    /// </summary>
    void Fight()
    {
        chase = true;
        hitTrigger.SetActive(true);
        animator.SetTrigger("Fight");
        agent.speed = runSpeed;
        agent.areaMask = -1;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.shockSound);
        InvokeRepeating("SetPoliceTarget", 0f, 1f);
        CancelInvoke("SetRandomTarget");
    }

    private void Start2()
    {
        if (IsPolice)
        {
            chase = true;
            InvokeRepeating("SetPoliceTarget", 0f, 1f);
        }
        else
        {
            if (!IsShopkeeper)
            {
                InvokeRepeating("SetRandomTarget", 0f, 0.1f);
            }
            if (UseMobile)
            {
                animator.SetTrigger("UseMobile");
                walkSpeed = 0f;
            }
            else if (SitNAim)
            {
                animator.SetTrigger("SitNAim");
                walkSpeed = 0f;
            }
            else if (Angry)
            {
                animator.SetTrigger("Angry");
                walkSpeed = 0f;
            }
            else if (danceId > 0)
            {
                if (danceId < 5)
                {
                    animator.SetInteger("Dance", danceId);
                }
                else
                {
                    animator.SetInteger("Dance", UnityEngine.Random.Range(1, 5));
                }
                walkSpeed = 0f;
            }
            else
            {
                SetRandomWalkAnimation();
            }
        }
        agent.speed = walkSpeed;
        ToggleRigidbodies(state: false);
        if (Randomise)
        {
            Randomize();
        }
        if (IsIdle || IsShopkeeper || IsPolice)
        {
            // Idle, shop and police NPCs never begin the greeting scan.
            sighted = false;
        }
        if (sighted)
        {
            InvokeRepeating("GetObjectInView", 5f, 1f);
        }
        Invoke("EnableAgent", 0.2f);
    }

    /// <summary>
    /// Turns the NPC into a ragdoll and settles the death: it stops all scheduled behaviour,
    /// screams, updates police or wanted-level state, drops cash, shows the kill message and leaves
    /// the AIManager list.
    /// </summary>
    public void Die(Vector3 force, bool playerCaused, bool rightFoot)
    {
        // Repeated calls, such as a car trigger after fatal damage, return here without effect.
        if (!alive)
        {
            return;
        }
        alive = false;
        // Animator, agent and capsule go off so the ragdoll bodies alone move the corpse.
        animator.enabled = false;
        agent.enabled = false;
        capsule.enabled = false;
        if (hitTrigger != null)
        {
            hitTrigger.SetActive(false);
        }
        ToggleRigidbodies(state: true);
        // The rig is shown even if Optimize had hidden it, so the body stays visible.
        rig.SetActive(true);
        // The first found Rigidbody takes the whole impulse; car deaths pass Vector3.zero, so
        // those bodies get no push from here.
        bodies[0].AddForce(force, ForceMode.Impulse);
        // With no argument this cancels every pending Invoke on this component: wandering, police
        // targeting, the view scan and DeMuzzle. It must run before EnableDestroy is scheduled or
        // that call would be cancelled too.
        CancelInvoke();
        Invoke("EnableDestroy", 10f);
        PlayScream();
        if (IsPolice)
        {
            trigger.gameObject.SetActive(false);
            AIManager.Instance.SubtractPolice();
        }
        else
        {
            // Only a civilian killed by the player while not chasing raises the wanted level;
            // killing an attacker does not.
            if (playerCaused && !chase)
            {
                GameManager.Instance.WantedLevelUp();
            }
        }
        // Cash spawns one unit above the NPC on every death, whoever caused it.
        GameManager.Instance.SpawnCash(transform.position + Vector3.up);
        if (playerCaused)
        {
            UIManager.Instance.ShowActionMessage(rightFoot);
        }
        Deactivate();
    }

    /// <summary>
    /// Runs once after the first OnEnable. Police start chasing. Civilians start wandering and get
    /// their pose. Then the ragdoll is made kinematic, accessories are picked, the view scan is
    /// scheduled, and the agent is enabled after a short delay.
    /// </summary>
    private void Start()
    {
        if (IsPolice)
        {
            chase = true;
            InvokeRepeating("SetPoliceTarget", 0f, 1f);
        }
        else
        {
            if (!IsShopkeeper)
            {
                // Shopkeepers never wander; others check for arrival every 0.1 seconds.
                InvokeRepeating("SetRandomTarget", 0f, 0.1f);
            }
            if (UseMobile)
            {
                animator.SetTrigger("UseMobile");
                walkSpeed = 0f;
            }
            else if (SitNAim)
            {
                animator.SetTrigger("SitNAim");
                walkSpeed = 0f;
            }
            else if (Angry)
            {
                animator.SetTrigger("Angry");
                walkSpeed = 0f;
            }
            else if (danceId > 0)
            {
                if (danceId < 5)
                {
                    animator.SetInteger("Dance", danceId);
                }
                else
                {
                    animator.SetInteger("Dance", UnityEngine.Random.Range(1, 5));
                }
                walkSpeed = 0f;
            }
            else
            {
                SetRandomWalkAnimation();
            }
        }
        // Posed modes zeroed walkSpeed above, so their agent stands still.
        agent.speed = walkSpeed;
        ToggleRigidbodies(state: false);
        if (Randomise)
        {
            Randomize();
        }
        if (IsIdle || IsShopkeeper || IsPolice)
        {
            sighted = false;
        }
        // The scan first runs 5 seconds after Start, then every second.
        if (sighted)
        {
            InvokeRepeating("GetObjectInView", 5f, 1f);
        }
        // Until this fires 0.2 seconds later, SetTarget and SetRandomTarget skip the
        // still-disabled agent.
        Invoke("EnableAgent", 0.2f);
    }

    void VanishMuzzle()
    {
        muzzle.SetActive(false);
    }

    void Deactivated()
    {
        if (IsIdle)
        {
            AIManager.Instance.idlePeople.Remove(transform);
        }
        else if (IsShopkeeper)
        {
            AIManager.Instance.shopPeople.Remove(transform);
        }
        else
        {
            AIManager.Instance.alivePeople.Remove(transform);
        }
    }

    /// <summary>
    /// Under 1 unit of remaining path counts as arrived; SetRandomTarget only retargets then.
    /// </summary>
    bool Hit()
    {
        return agent.remainingDistance < 1f;
    }

    bool Hit2()
    {
        return agent.remainingDistance < 1f;
    }

    void DeMuzzle()
    {
        muzzle.SetActive(false);
    }

    /// <summary>
    /// Integer Range(1,3) gives 1 or 2, so the trigger is "Run1" or "Run2".
    /// </summary>
    void Run()
    {
        animator.SetTrigger("Run" + UnityEngine.Random.Range(1, 3));
        agent.speed = runSpeed;
    }

    /// <summary>
    /// Does not interrupt a clip already playing, such as the happy song or an earlier scream;
    /// otherwise it loads a random scream and plays it.
    /// </summary>
    void PlayScream()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.clip = AudioManager.Instance.GetRandomScream();
            audioSource.Play();
        }
    }

    /// <summary>
    /// A value of 1 halts the agent; any other value, including 0 or negative, resumes it. Each
    /// call logs its choice and value.
    /// </summary>
    public void StopAgentAnim(int anim)
    {
        if (anim == 1)
        {
            agent.isStopped = true;
            Debug.Log("stop");
        }
        else
        {
            agent.isStopped = false;
            Debug.Log("start");
        }
        Debug.Log(anim);
    }

    void Run2()
    {
        animator.SetTrigger("Run" + UnityEngine.Random.Range(1, 3));
        agent.speed = runSpeed;
    }

    /// <summary>
    /// Both branches assign the argument, so isStopped always ends equal to stopAgent.
    /// </summary>
    public void StopAgent(bool stopAgent)
    {
        if (stopAgent)
        {
            agent.isStopped = stopAgent;
        }
        else
        {
            agent.isStopped = stopAgent;
        }
    }

    /// <summary>
    /// Only an unhurt NPC reacts. It returns whether it was already at run speed before Run, then
    /// always runs and screams. For example, a walker at speed 2 returns false and switches to 7; a
    /// second call returns true. A hurt NPC returns false and does nothing.
    /// </summary>
    public bool GetScared()
    {
        bool result = false;
        if (health == 100)
        {
            result = (agent.speed == runSpeed);
            Run();
            PlayScream();
        }
        return result;
    }

    public bool GetScared2()
    {
        bool result = false;
        if (health == 100)
        {
            result = (agent.speed == runSpeed);
            Run();
            PlayScream();
        }
        return result;
    }

    /// <summary>
    /// The first call while moving stops the agent, stands it and swaps the bat for the pistol.
    /// Every call refreshes TargetRotation, which keeps only the yaw so the body turns without
    /// tilting.
    /// </summary>
    void AimGun()
    {
        if (!agent.isStopped)
        {
            StopAgent(stopAgent: true);
            animator.SetBool("Stand", true);
            bat.SetActive(false);
            pistol.SetActive(true);
        }
        TargetRotation = Quaternion.LookRotation(GameManager.Instance.player.transform.position - transform.position).eulerAngles;
        TargetRotation.x = 0f;
        TargetRotation.z = 0f;
    }

    void AimGun2()
    {
        if (!agent.isStopped)
        {
            StopAgent(stopAgent: true);
            animator.SetBool("Stand", true);
            bat.SetActive(false);
            pistol.SetActive(true);
        }
        TargetRotation = Quaternion.LookRotation(GameManager.Instance.player.transform.position - transform.position).eulerAngles;
        TargetRotation.x = 0f;
        TargetRotation.z = 0f;
    }

    void SetRandomWalkAnimation2()
    {
        if (walkSpeed != 0f)
        {
            int style = UnityEngine.Random.Range(1, 4);
            animator.SetInteger("Walk", style);
            if (style == 2)
            {
                agent.speed = 2.5f;
                audioSource.clip = AudioManager.Instance.happySong;
                audioSource.Play();
            }
            else if (style == 3)
            {
                agent.speed = 2.5f;
            }
        }
    }

    /// <summary>
    /// Undoes AimGun only if the agent is stopped: it resumes, clears Stand, and for police swaps
    /// the pistol back for the bat. Non-police keep their props.
    /// </summary>
    void ShootingGun()
    {
        if (agent.isStopped)
        {
            StopAgent(stopAgent: false);
            animator.SetBool("Stand", false);
            if (IsPolice)
            {
                bat.SetActive(true);
                pistol.SetActive(false);
            }
        }
    }

    void ShootingGun2()
    {
        if (agent.isStopped)
        {
            StopAgent(stopAgent: false);
            animator.SetBool("Stand", false);
            if (IsPolice)
            {
                bat.SetActive(true);
                pistol.SetActive(false);
            }
        }
    }

    void Update2()
    {
        Debug.Log(agent.isOnNavMesh + "�Ƕ��ڵ����ϣ�����������");
        if (IsPolice && agent.isActiveAndEnabled && agent.isStopped)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(TargetRotation), Time.deltaTime * 8f);
        }
    }

    /// <summary>
    /// A stopped police agent turns toward TargetRotation. The Lerp factor is deltaTime times 8, so
    /// at 60 frames per second about 0.13 of the remaining angle closes each frame.
    /// </summary>
    private void Update()
    {
        Debug.Log(agent.isOnNavMesh + "�Ƕ��ڵ����ϣ�����������");
        if (IsPolice && agent.isActiveAndEnabled && agent.isStopped)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(TargetRotation), Time.deltaTime * 8f);
        }
    }

    /// <summary>
    /// The trigger always fires; the fear sound plays only when the source is silent.
    /// </summary>
    public void Tumble()
    {
        animator.SetTrigger("Tumble");
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(AudioManager.Instance.GetRandomFromArray(AudioManager.Instance.fearSounds));
        }
    }

    public void Tumble2()
    {
        animator.SetTrigger("Tumble");
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(AudioManager.Instance.GetRandomFromArray(AudioManager.Instance.fearSounds));
        }
    }

    /// <summary>
    /// While punching, the player loses the inspector damage value (10 by default) and the slap
    /// sound plays.
    /// </summary>
    public void ApplyDamage()
    {
        if (punching)
        {
            GameManager.Instance.player.TakeDamage(damage);
            AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.slap);
        }
    }

    void SetPoliceTarget2()
    {
        if (IsPolice || chase)
        {
            SetTarget(GameManager.Instance.player.transform.position);
            if (IsShooter)
            {
                if (punching)
                {
                    StopHitting();
                }
                if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) < 20f)
                {
                    if (IsPolice)
                    {
                        AimGun();
                    }
                }
                else
                {
                    ShootingGun();
                }
            }
            else if (GameManager.Instance.InTheCar)
            {
                if (punching)
                {
                    StopHitting();
                }
                if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) < 30f)
                {
                    if (IsPolice)
                    {
                        AimGun();
                    }
                }
                else
                {
                    ShootingGun();
                }
            }
            else
            {
                ShootingGun();
            }
        }
    }

    void Randomize2()
    {
        Headwear[UnityEngine.Random.Range(0, Headwear.Length)].SetActive(true);
        Eyewear[UnityEngine.Random.Range(0, Eyewear.Length)].SetActive(true);
        Moustaches[UnityEngine.Random.Range(0, Moustaches.Length)].SetActive(true);
        Beards[UnityEngine.Random.Range(0, Beards.Length)].SetActive(true);
    }

    void EnableDestroy2()
    {
        DestroyItself = true;
        GetComponentInChildren<Culler>().InvokeRepeating("CheckNDestroy", 3f, 3f);
    }

    /// <summary>
    /// Within 15 units of the player, it casts a 15-unit ray forward from 1.5 units above the feet.
    /// The greeting check runs only when the first collider hit is tagged Player, so walls and
    /// other NPCs block it.
    /// </summary>
    public void GetObjectInView()
    {
        int range = 15;
        if (GameManager.Instance.DistanceFromPlayer(transform.position) < range)
        {
            Vector3 origin = transform.position + Vector3.up * 1.5f;
            RaycastHit hitInfo;
            if (Physics.Raycast(origin, transform.forward, out hitInfo, range) && hitInfo.collider.tag == "Player")
            {
                CheckIfWantingToTalk();
            }
        }
    }

    public void GetObjectInView2()
    {
        int range = 15;
        if (GameManager.Instance.DistanceFromPlayer(transform.position) < range)
        {
            Vector3 origin = transform.position + Vector3.up * 1.5f;
            RaycastHit hitInfo;
            if (Physics.Raycast(origin, transform.forward, out hitInfo, range) && hitInfo.collider.tag == "Player")
            {
                CheckIfWantingToTalk();
            }
        }
    }

    /// <summary>
    /// Runs before OnEnable and Start, which use these cached components. The PoliceTrigger is
    /// fetched only for police, and Die uses it only for police.
    /// </summary>
    void Awake()
    {
        agent           = GetComponent<NavMeshAgent>();
        animator        = GetComponent<Animator>();
        capsule         = GetComponent<CapsuleCollider>();
        bodies          = GetComponentsInChildren<Rigidbody>();
        audioSource     = GetComponent<AudioSource>();

        if (IsPolice)
        {
            trigger     = GetComponentInChildren<PoliceTrigger>();
        }
    }

    void EnableAgent()
    {
        agent.enabled = true;
    }

    /// <summary>
    /// Reapplies the OnEnable pose choice and, for non-police, adds one to ActivePeopleCount again.
    /// </summary>
    void RandomWalkAnim()
    {
        if (!IsPolice)
        {
            agent.speed = walkSpeed;
            if (UseMobile)
            {
                animator.SetTrigger("UseMobile");
                walkSpeed = 0f;
            }
            else if (SitNAim)
            {
                animator.SetTrigger("SitNAim");
                walkSpeed = 0f;
                agent.enabled = false;
            }
            else if (Angry)
            {
                animator.SetTrigger("Angry");
                walkSpeed = 0f;
                agent.enabled = false;
            }
            else if (danceId > 0)
            {
                if (danceId < 5)
                {
                    animator.SetInteger("Dance", danceId);
                }
                else
                {
                    animator.SetInteger("Dance", UnityEngine.Random.Range(1, 5));
                }
                walkSpeed = 0f;
            }
            else
            {
                SetRandomWalkAnimation();
            }
            if (AIManager.Instance != null)
            {
                AIManager.Instance.ActivePeopleCount++;
            }
        }
    }

    /// <summary>
    /// Pairs with the increment in OnEnable; unlike there, AIManager.Instance is used without a
    /// null check.
    /// </summary>
    private void OnDisable()
    {
        if (!IsPolice)
        {
            AIManager.Instance.ActivePeopleCount--;
        }
    }

    public void HitPlayer2()
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.punch);
    }

    void Awake2()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        capsule = GetComponent<CapsuleCollider>();
        bodies = GetComponentsInChildren<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
        if (IsPolice)
        {
            trigger = GetComponentInChildren<PoliceTrigger>();
        }
    }

    public void Die2(Vector3 force, bool playerCaused, bool rightFoot)
    {
        if (!alive)
        {
            return;
        }
        alive = false;
        animator.enabled = false;
        agent.enabled = false;
        capsule.enabled = false;
        if (hitTrigger != null)
        {
            hitTrigger.SetActive(false);
        }
        ToggleRigidbodies(state: true);
        rig.SetActive(true);
        bodies[0].AddForce(force, ForceMode.Impulse);
        CancelInvoke();
        Invoke("EnableDestroy", 10f);
        PlayScream();
        if (IsPolice)
        {
            trigger.gameObject.SetActive(false);
            AIManager.Instance.SubtractPolice();
        }
        else
        {
            if (playerCaused && !chase)
            {
                GameManager.Instance.WantedLevelUp();
            }
        }
        GameManager.Instance.SpawnCash(transform.position + Vector3.up);
        if (playerCaused)
        {
            UIManager.Instance.ShowActionMessage(rightFoot);
        }
        Deactivate();
    }

    /// <summary>
    /// A collider tagged Car kills the NPC. Its parent must exist and carry the car's Rigidbody and
    /// any FollowAI.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            // Police ignore cars moving under 2 units per second; civilians die at any speed.
            if (IsPolice)
            {
                Vector3 velocity = other.transform.parent.GetComponent<Rigidbody>().velocity;
                if (velocity.magnitude < 2f)
                {
                    return;
                }
            }
            // With a FollowAI, the death counts as player-caused when that FollowAI is disabled.
            // Without one, it counts only when the parent is GameManager.carToDrive.
            FollowAI followAI = null;
            if (other.transform.parent.GetComponent<FollowAI>() != null)
            {
                followAI = other.transform.parent.GetComponent<FollowAI>();
            }
            bool playerCaused = false;
            if (followAI == null)
            {
                if (GameManager.Instance.carToDrive != null && GameManager.Instance.carToDrive.gameObject == other.transform.parent.gameObject)
                {
                    playerCaused = true;
                }
            }
            else
            {
                playerCaused = !followAI.enabled;
            }
            Die(Vector3.zero, playerCaused, false);
            // The crash sound plays even when Die returned early for an already dead NPC.
            AudioManager.Instance.PlayRandomCarAHit();
        }
    }

    private void ToggleRigidbodies2(bool state)
    {
        foreach (var b in bodies)
        {
            b.isKinematic = !state;
            b.detectCollisions = state;
        }
    }

    void PlayScream2()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.clip = AudioManager.Instance.GetRandomScream();
            audioSource.Play();
        }
    }

    public void StopAgentAnim2(int anim)
    {
        if (anim == 1)
        {
            agent.isStopped = true;
            Debug.Log("stop");
        }
        else
        {
            agent.isStopped = false;
            Debug.Log("start");
        }
        Debug.Log(anim);
    }

    public void ApplyDamage2()
    {
        if (punching)
        {
            GameManager.Instance.player.TakeDamage(damage);
            AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.slap);
        }
    }

    void EnableAgent2()
    {
        agent.enabled = true;
    }

    /// <summary>
    /// Subtracts one from ActivePeopleCount for non-police, matching the OnEnable increment.
    /// </summary>
    void DeactivateBeforeDestroyed()
    {
        if (!IsPolice)
        {
            AIManager.Instance.ActivePeopleCount--;
        }
    }

    void OnTriggerEnter2(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            if (IsPolice)
            {
                Vector3 velocity = other.transform.parent.GetComponent<Rigidbody>().velocity;
                if (velocity.magnitude < 2f)
                {
                    return;
                }
            }
            FollowAI followAI = null;
            if (other.transform.parent.GetComponent<FollowAI>() != null)
            {
                followAI = other.transform.parent.GetComponent<FollowAI>();
            }
            bool playerCaused = false;
            if (followAI == null)
            {
                if (GameManager.Instance.carToDrive != null && GameManager.Instance.carToDrive.gameObject == other.transform.parent.gameObject)
                {
                    playerCaused = true;
                }
            }
            else
            {
                playerCaused = !followAI.enabled;
            }
            // The car path passes no impulse and false for rightFoot to Die.
            Die(Vector3.zero, playerCaused, false);
            AudioManager.Instance.PlayRandomCarAHit();
        }
    }

    public void StopAgent2(bool stopAgent)
    {
        if (stopAgent)
        {
            agent.isStopped = stopAgent;
        }
        else
        {
            agent.isStopped = stopAgent;
        }
    }
}
