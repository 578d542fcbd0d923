/*
 * Exercises the city simulation end to end. Each test starts the game through Program, advances
 * simulated time with Host.Run or Host.RunFrame, moves transforms or sends Unity messages by name,
 * and then asserts on the AI manager's lists and counters, animator parameters and NavMeshAgent
 * state. The static accessors read the AIManager and GameManager singletons on each use, so they
 * follow whatever instances the current boot created. Random.InitState calls pin the random draws
 * behind wandering, hit reactions and shot damage, so expected values depend on the calls that
 * follow each seed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Xunit.Assert;

public class CityTests
{
    static AIManager Ai => AIManager.Instance;
    static GameManager Game => GameManager.Instance;
    static ManAI Person(int i) => Ai.alivePeople[i].GetComponent<ManAI>();
    static NavMeshAgent Agent(Component c) => c.GetComponent<NavMeshAgent>();
    static Animator Anim(Component c) => c.GetComponent<Animator>();
    static Vector3 At(float x, float z) => new Vector3(x, 0, z);
    /// <summary>
    /// Renames the found officer to P so the next lookup of Police(Clone) returns a different
    /// officer; two calls in a row give two distinct police.
    /// </summary>
    static ManAI Cop() { var g = GameObject.Find("Police(Clone)"); g.name = "P"; return g.GetComponent<ManAI>(); }

    [Fact]
    public void PeopleSpawnAndWander()
    {
        Program.Boot();
        Host.Run(1.5f);
        Program.menu.Play();
        while (!(Ai && Ai.alivePeople.Count > 0)) Host.RunFrame(0.02f);
        var t = Ai.manTargets.Select(x => x.position).ToList();
        // Fifteen people spawn, each exactly on one of the man targets and with its agent still
        // off.
        Equal(15, Ai.alivePeople.Count);
        All(Ai.alivePeople, p => { Contains(p.position, t); False(Agent(p).enabled); });
        // Seeds the wandering so the 400 frames below, 40 simulated seconds, play out the same way
        // each run.
        Random.InitState(1);
        Transform m = Ai.alivePeople[0];
        string seen = "";
        for (int i = 0; i < 400; i++)
        {
            Host.RunFrame(0.1f);
            // Each frame appends the digits of every target index within 1 unit of m, so the
            // string records which targets m has passed; the assertion below needs at least two
            // distinct digits in it.
            seen += string.Concat(t.Where(x => Vector3.Distance(m.position, x) < 1f).Select(x => t.IndexOf(x)));
        }
        True(seen.Distinct().Count() > 1);
        // By now every agent has been switched on, and every Walk parameter lies between 1 and 3.
        All(Ai.alivePeople, p => { True(Agent(p).enabled); InRange(Anim(p).GetInteger("Walk"), 1, 3); });
        // A target 10 units toward negative z; after a single 0.1 s frame, m must already face
        // almost straight down that axis (forward.z below -0.99).
        m.GetComponent<ManAI>().SetTarget(m.position + At(0, -10));
        Host.RunFrame(0.1f);
        True(m.forward.z < -0.99f);
        // danceId is set on Ai.man, not on a spawned person, and the next spawn (index 15, after
        // the first fifteen) is expected to dance in place: a Dance value from 1 to 4 and no
        // movement over one second.
        Ai.man.GetComponent<ManAI>().danceId = 5;
        Ai.SpawnAIManRandomPos();
        Transform d = Ai.alivePeople[15];
        Vector3 at = d.position;
        Host.Run(1f);
        InRange(Anim(d).GetInteger("Dance"), 1, 4);
        Equal(at, d.position);
    }

    [Fact]
    public void PeopleAndCarsCullByDistance()
    {
        Program.EnterGame();
        // Two bare objects stand in for an idle person and a shop person, both 45 units along x.
        Transform pl = Game.player.transform, car = Ai.aiCars[0], idle = new GameObject("I").transform, shop = new GameObject("S").transform;
        idle.position = shop.position = At(45, 0);
        Ai.idlePeople.Add(idle);
        Ai.shopPeople.Add(shop);
        Host.Run(0.2f);
        True(idle.gameObject.activeSelf);
        False(shop.gameObject.activeSelf);
        // At 500 units away everything culls: all people, the idle list and the first AI car end
        // up inactive.
        pl.position = At(500, 0);
        Host.Run(0.5f);
        DoesNotContain(Ai.alivePeople.Concat(Ai.idlePeople).Append(car), p => p.gameObject.activeSelf);
        pl.position = At(10, 0);
        Host.Run(0.5f);
        All(Ai.alivePeople.Concat(Ai.shopPeople).Append(car), p => True(p.gameObject.activeSelf));
        // re-use in the 37.5..50 ring
        Transform far = Ai.alivePeople[14];
        pl.position = Vector3.zero;
        // At 300 units out the person is expected to be moved rather than left; the loop allows up
        // to 150 frames of 0.02 s for it to come back active, and it must reappear exactly on man
        // target 2.
        far.position = At(0, 300);
        Host.Run(0.2f);
        for (int i = 0; i < 150 && !far.gameObject.activeSelf; i++) Host.RunFrame(0.02f);
        Equal(Ai.manTargets[2].position, far.position);
        // MinimizeDist shrinks the car, people and drivables ranges to 5, 10 and 30, and with
        // these ranges no AI point target is found for a player at the origin. ResetDist restores
        // 100, 150 and 100, and from (0, 0, 100) the closest target is man target 0.
        Ai.MinimizeDist();
        Equal((5, 10, 30), (Ai.aiCarDist, Ai.aiPeopleDist, Ai.drivablesDist));
        Null(Ai.GetClosestAiPointTarget());
        Ai.ResetDist();
        Equal((100, 150, 100), (Ai.aiCarDist, Ai.aiPeopleDist, Ai.drivablesDist));
        pl.position = At(0, 100);
        Equal(Ai.manTargets[0], Ai.GetClosestAiPointTarget());
    }

    [Fact]
    public void CheatsScalePeopleAndPitch()
    {
        Program.EnterGame();
        // Each tuple holds the cheat id, the expected scale and the expected voice pitch. Cheat 1
        // gives 0.5 and 1.5, cheat 0 gives 2 and 0.7, and cheat 2 returns both to 1, so the order
        // matters.
        foreach (var (id, s, p) in new[] { (1, 0.5f, 1.5f), (0, 2f, 0.7f), (2, 1f, 1f) })
        {
            Game.ActivateCheat(id);
            All(Ai.alivePeople, x => { Equal(Vector3.one * s, x.localScale); Equal(p, x.GetComponent<AudioSource>().pitch); });
            // While the small cheat is on, a newly spawned officer and a newly spawned person must
            // also take the 0.5 scale.
            if (id == 1)
            {
                Ai.SpawnPolice(1);
                Ai.SpawnAIManRandomPos();
                Equal(Vector3.one * s, Cop().transform.localScale);
                Equal(Vector3.one * s, Ai.alivePeople.Last().localScale);
            }
        }
    }

    [Fact]
    public void WantedLevelAndPolice()
    {
        Program.EnterGame();
        Game.WantedLevelUp();
        // From level 0, one raise gives level 1 and two police, neither of them a shooter.
        Equal((1, 2), (Game.wantedLevel, Ai.AlivePolice));
        ManAI a = Cop(), b = Cop();
        Host.Run(0.3f);
        False(a.IsShooter || b.IsShooter);
        // Forcing level 3 and raising again gives level 4 and four police; because a and b were
        // renamed, Cop finds the two new officers, and both are shooters.
        Game.wantedLevel = 3;
        Game.WantedLevelUp();
        True(Cop().IsShooter && Cop().IsShooter);
        Equal((4, 4), (Game.wantedLevel, Ai.AlivePolice));
        // Both kills pass true as the third argument: the first, at level 4, lowers only the
        // police count to 3, and the second also lowers the level to 3.
        a.TakeDamage(100, default, true);
        Equal((4, 3), (Game.wantedLevel, Ai.AlivePolice));
        b.TakeDamage(100, default, true);
        Equal((3, 2), (Game.wantedLevel, Ai.AlivePolice));
        // Bodies lie 60 and 30 units away; after 13.1 s only the farther one is destroyed (checked
        // with Unity's null test) and the civilian count is still 15.
        a.transform.position = At(0, -60);
        b.transform.position = At(0, -30);
        Host.Run(13.1f);
        True(a == null);
        False(b == null);
        Equal(15, Ai.alivePeople.Count);
    }

    [Fact]
    public void HitsDeathsAndBodies()
    {
        // Seed 3 fixes which reaction each person picks when hit.
        Random.InitState(3);
        Program.EnterGame();
        var ms = Ai.alivePeople.Select(t => t.GetComponent<ManAI>()).ToList();
        foreach (var m in ms) m.TakeDamage(10, default, false);
        // Classifies a reaction: d is ducking at speed 0, r is running at speed 7 without
        // fighting, f is fighting at speed 7 with the hit trigger on, and ? is anything else.
        string R(ManAI m)
        {
            Animator a = Anim(m);
            float s = Agent(m).speed;
            if (a.GetBool("Duck") && s == 0) return "d";
            if ((a.GetBool("Run1") || a.GetBool("Run2")) && s == 7 && !a.GetBool("Fight")) return "r";
            return a.GetBool("Fight") && m.hitTrigger.activeSelf && s == 7 ? "f" : "?";
        }
        var kinds = ms.Select(R).ToList();
        // The sorted distinct kinds must read exactly dfr, so all three reactions occur and no one
        // is unclassified, since ? would sort first; a second hit must leave every reaction
        // unchanged.
        Equal("dfr", string.Concat(kinds.Distinct().OrderBy(k => k)));
        foreach (var m in ms) m.TakeDamage(10, default, false);
        Equal(kinds, ms.Select(R));
        ManAI d = ms[kinds.IndexOf("d")], f = ms[kinds.IndexOf("f")];
        // The ducker dies with force Vector3.up and true as the third argument. It becomes a
        // ragdoll (animator, agent and capsule off, first body non-kinematic with that velocity),
        // cash drops one unit above it, and the state is wanted level 1, two police and 14 people.
        d.TakeDamage(100, Vector3.up, true);
        False(Anim(d).enabled || Agent(d).enabled || d.GetComponent<CapsuleCollider>().enabled || d.bodies[0].isKinematic);
        Equal(Vector3.up, d.bodies[0].velocity);
        True(d.rig.activeSelf && UIManager.Instance.rightFootMessage.activeSelf);
        Equal(d.transform.position + Vector3.up, GameObject.Find("Cash(Clone)").transform.position);
        Equal((1, 2, 14), (Game.wantedLevel, Ai.AlivePolice, Ai.alivePeople.Count));
        // With false as the third argument, the fighter's death leaves the level at 1 and only
        // lowers the count to 13.
        f.TakeDamage(100, default, false);
        Equal((1, 13), (Game.wantedLevel, Ai.alivePeople.Count));
        DoesNotContain(d.transform, Ai.alivePeople);
        // After 13.1 s only the body 45 units away is destroyed, and the people count is back at
        // 14.
        d.transform.position = At(0, -45);
        f.transform.position = At(0, -30);
        Host.Run(13.1f);
        True(d == null);
        False(f == null);
        Equal(14, Ai.alivePeople.Count);
    }

    [Fact]
    public void GreetsAndScares()
    {
        Program.EnterGame();
        ManAI p = Person(0), q = Person(1), r = Person(2);
        r.TakeDamage(1, default, false);
        // Zero speed keeps all three where they are placed; r has already taken a 1-point hit.
        foreach (var m in new[] { p, q, r }) Agent(m).speed = 0;
        // p stands 10 units from the origin facing it, q stands 16 units away facing it, and the
        // hurt r stands 10 units away facing it; only p is expected to greet and play hiThere.
        p.transform.position = At(0, -10);
        p.transform.eulerAngles = Vector3.zero;
        q.transform.position = At(0, 16);
        q.transform.eulerAngles = Vector3.up * 180;
        r.transform.position = At(10, 0);
        r.transform.eulerAngles = Vector3.up * 270;
        Host.Run(6f);
        True(Anim(p).GetBool("Hi"));
        Contains(AudioManager.Instance.hiThere, p.GetComponent<AudioSource>().oneShots);
        False(Anim(q).GetBool("Hi") || Anim(r).GetBool("Hi"));
        AudioSource s = p.GetComponent<AudioSource>();
        // The first GetScared call returns false, but sets p running at speed 7 and screaming one
        // of manScream.
        False(p.GetScared());
        Equal(7, Agent(p).speed);
        True(Anim(p).GetBool("Run1") || Anim(p).GetBool("Run2"));
        True(s.isPlaying);
        Contains(s.clip, AudioManager.Instance.manScream);
        // Two seconds later the scream has ended; the next call returns true and plays a sound
        // again, while r refuses and keeps speed 0.
        Host.Run(2f);
        False(s.isPlaying);
        True(p.GetScared());
        True(s.isPlaying);
        False(r.GetScared());
        Equal(0, Agent(r).speed);
    }

    [Fact]
    public void CarKillsCountForDriver()
    {
        Program.EnterGame();
        GameObject ui = UIManager.Instance.leftFootMessage;
        // Fakes a car hit by sending OnTriggerEnter with the car's child BoxCollider.
        void Hit(ManAI m, GameObject car) => m.gameObject.SendMessage("OnTriggerEnter", car.GetComponentInChildren<BoxCollider>());
        GameObject taxi = Ai.aiCars[0].gameObject, lambo = Object.Instantiate(Game.lambo, At(0, 5), Quaternion.identity), kart = Object.Instantiate(Game.kart, At(0, 9), Quaternion.identity);
        ManAI a = Person(0), b = Person(1), c = Person(2), d = Person(3);
        // While its FollowAI drives it, the taxi kills without raising the wanted level or showing
        // the left foot message; with FollowAI off, the same hit counts against the player.
        Hit(a, taxi);
        Equal(0, Game.wantedLevel);
        False(ui.activeSelf);
        taxi.GetComponent<FollowAI>().enabled = false;
        Hit(b, taxi);
        Equal(1, Game.wantedLevel);
        True(ui.activeSelf);
        // With the lambo as carToDrive, hits by both the lambo and the kart count: level 2, with
        // 11 of the 15 people left.
        Game.carToDrive = lambo;
        Hit(c, lambo);
        Hit(d, kart);
        Equal((2, 11), (Game.wantedLevel, Ai.alivePeople.Count));
        ManAI p = Cop();
        // The officer survives the lambo at speed 1.9 (four police remain) but dies at speed 3.
        lambo.GetComponent<Rigidbody>().velocity = At(0, 1.9f);
        Hit(p, lambo);
        Equal(4, Ai.AlivePolice);
        lambo.GetComponent<Rigidbody>().velocity = At(0, 3);
        Hit(p, lambo);
        Equal(3, Ai.AlivePolice);
        // An AI-driven taxi kills the officer only once its FollowAI speed is nonzero; each change
        // gets one 0.02 s frame before the hit.
        ManAI q = Cop();
        FollowAI f = taxi.GetComponent<FollowAI>();
        f.enabled = true;
        f.speed = 0;
        Host.RunFrame(0.02f);
        Hit(q, taxi);
        Equal(3, Ai.AlivePolice);
        f.speed = 10;
        Host.RunFrame(0.02f);
        Hit(q, taxi);
        Equal(2, Ai.AlivePolice);
    }

    [Fact]
    public void PoliceChaseAndPunch()
    {
        Program.EnterGame();
        Game.WantedLevelUp();
        ManAI p = Cop();
        Transform pl = Game.player.transform;
        p.transform.position = At(0, -10);
        // After 2.1 s, the officer that started 10 units behind is between 7 and 9.5 units from
        // the player.
        Host.Run(2.1f);
        InRange(Vector3.Distance(p.transform.position, pl.position), 7f, 9.5f);
        GameObject t = p.GetComponentInChildren<PoliceTrigger>().gameObject;
        void D() => p.gameObject.SendMessage("ApplyDamage");
        Collider me = pl.GetComponent<CapsuleCollider>();
        // A car entering the punch trigger does not arm it, so ApplyDamage leaves health at 100.
        t.SendMessage("OnTriggerEnter", Ai.aiCars[0].GetComponentInChildren<BoxCollider>());
        D();
        Equal(100, Game.player.health);
        // The player's capsule stops the officer and sets HitPlayer; each ApplyDamage then costs
        // 10 health until OnTriggerExit disarms it and the chase resumes.
        t.SendMessage("OnTriggerEnter", me);
        True(Agent(p).isStopped && Anim(p).GetBool("HitPlayer"));
        D();
        Equal(90, Game.player.health);
        t.SendMessage("OnTriggerExit", me);
        D();
        Equal(90, Game.player.health);
        False(Agent(p).isStopped || Anim(p).GetBool("HitPlayer"));
        ManAI f = Person(0), w = Person(1);
        // A civilian sent Chase closes within a second and punches for another 10, while a
        // civilian that is not chasing only tumbles on contact.
        f.gameObject.SendMessage("Chase");
        f.transform.position = At(0, -5);
        Host.Run(1f);
        True(Vector3.Distance(f.transform.position, pl.position) < 1f);
        f.GetComponentInChildren<PoliceTrigger>().gameObject.SendMessage("OnTriggerEnter", me);
        f.gameObject.SendMessage("ApplyDamage");
        Equal(80, Game.player.health);
        w.GetComponentInChildren<PoliceTrigger>().gameObject.SendMessage("OnTriggerEnter", me);
        True(Anim(w).GetBool("Tumble"));
    }

    [Fact]
    public void ShootersAimAndShoot()
    {
        Program.EnterGame();
        // Raising from level 2 gives level 3, where new officers use pistols.
        Game.wantedLevel = 2;
        Game.WantedLevelUp();
        ManAI s = Cop();
        Cop();
        s.transform.position = At(15, 0);
        Host.Run(1f);
        bool Aims(ManAI m) => Agent(m).isStopped && Anim(m).GetBool("Stand") && m.pistol.activeSelf && !m.bat.activeSelf;
        // At 15 units along x, the shooter stops, stands, swaps the bat for the pistol and turns
        // toward negative x.
        True(Aims(s));
        True(s.transform.forward.x < -0.9f);
        // Seed 1 makes the three shots cost between 1 and 9 health in total, and the muzzle flash
        // is gone within 0.2 s.
        Random.InitState(1);
        for (int i = 0; i < 3; i++) s.gameObject.SendMessage("Shoot");
        InRange(Game.player.health, 91, 99);
        True(s.muzzle.activeSelf);
        Host.Run(0.2f);
        False(s.muzzle.activeSelf);
        // At 25 units the officer stops aiming and takes the bat again.
        s.transform.position = At(0, -25);
        Host.Run(1f);
        False(Agent(s).isStopped || Anim(s).GetBool("Stand") || s.pistol.activeSelf);
        True(s.bat.activeSelf);
        // At wanted level 0, a new officer 25 units away does not aim, but starts aiming once
        // InTheCar is set.
        Game.wantedLevel = 0;
        Ai.SpawnPolice(1);
        ManAI n = Cop();
        n.transform.position = At(0, -25);
        Host.Run(1.1f);
        False(Aims(n));
        Game.InTheCar = true;
        Host.Run(1f);
        True(Aims(n));
    }

    [Fact]
    public void CullerSwitchesRigAndSuits()
    {
        Program.EnterGame();
        Game.WantedLevelUp();
        ManAI c = Cop(), m = Person(0);
        Host.Run(0.1f);
        GameObject Mesh(ManAI x) => x.GetComponentInChildren<Culler>().gameObject;
        // Reads the main texture of the second material on the mesh that carries the Culler.
        Texture Suit(ManAI x) => Mesh(x).GetComponent<SkinnedMeshRenderer>().materials[1].GetTexture("_MainTex");
        Contains(Suit(m), FxManager.Instance.suits);
        Null(Suit(c));
        foreach (bool v in new[] { false, true })
        {
            // Invisible, then visible: the civilian's rig and animator follow visibility, while
            // for the officer only the rig does and its animator stays on.
            foreach (var x in new[] { m, c }) Mesh(x).SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible");
            Equal((v, v, v, true), (m.rig.activeSelf, Anim(m).enabled, c.rig.activeSelf, Anim(c).enabled));
        }
        // After death, visibility still switches the rig, but the animator stays off.
        m.Die(default, false, false);
        Mesh(m).SendMessage("OnBecameInvisible");
        False(m.rig.activeSelf);
        Mesh(m).SendMessage("OnBecameVisible");
        True(m.rig.activeSelf);
        False(Anim(m).enabled);
    }

    [Fact]
    public void AiCarDrivesTargetsRound()
    {
        Program.EnterGame();
        FollowAI f = Ai.aiCars[0].GetComponent<FollowAI>();
        // Starting on car target 0: after 3 s the index is 1, x is within 2 of 0 and the car faces
        // +x; 3.3 s later the index is back at 0 and x is between 25 and 29.5.
        f.transform.position = Ai.carTargets[0].position;
        f.index = 0;
        Host.Run(3f);
        Equal(1, f.index);
        InRange(f.transform.position.x, -2f, 2f);
        True(f.transform.forward.x > 0.99f);
        Host.Run(3.3f);
        Equal(0, f.index);
        InRange(f.transform.position.x, 25f, 29.5f);
    }
}
