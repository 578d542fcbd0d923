using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Xunit.Assert;

public class CityTests
{
    static AIManager A => AIManager.Instance;
    static GameManager G => GameManager.Instance;
    static ManAI M(int i) => A.alivePeople[i].GetComponent<ManAI>();
    static NavMeshAgent N(Component c) => c.GetComponent<NavMeshAgent>();
    static Animator An(Component c) => c.GetComponent<Animator>();
    static Vector3 V(float x, float z) => new Vector3(x, 0, z);
    static ManAI Cop() { var g = GameObject.Find("Police(Clone)"); g.name = "P"; return g.GetComponent<ManAI>(); }

    [Fact]
    public void PeopleSpawnAndWander()
    {
        Program.Boot();
        Host.Run(1.5f);
        Program.menu.Play();
        while (!(A && A.alivePeople.Count > 0)) Host.RunFrame(0.02f);
        var t = A.manTargets.Select(x => x.position).ToList();
        Equal(15, A.alivePeople.Count);
        All(A.alivePeople, p => { Contains(p.position, t); False(N(p).enabled); });
        Random.InitState(1);
        Transform m = A.alivePeople[0];
        string seen = "";
        for (int i = 0; i < 400; i++)
        {
            Host.RunFrame(0.1f);
            seen += string.Concat(t.Where(x => Vector3.Distance(m.position, x) < 1f).Select(x => t.IndexOf(x)));
        }
        True(seen.Distinct().Count() > 1);
        All(A.alivePeople, p => { True(N(p).enabled); InRange(An(p).GetInteger("Walk"), 1, 3); });
        A.man.GetComponent<ManAI>().danceId = 5;
        A.SpawnAIManRandomPos();
        Transform d = A.alivePeople[15];
        Vector3 at = d.position;
        Host.Run(1f);
        InRange(An(d).GetInteger("Dance"), 1, 4);
        Equal(at, d.position);
    }

    [Fact]
    public void PeopleAndCarsCullByDistance()
    {
        Program.EnterGame();
        Transform pl = G.player.transform, car = A.aiCars[0], idle = new GameObject("I").transform, shop = new GameObject("S").transform;
        idle.position = shop.position = V(45, 0);
        A.idlePeople.Add(idle);
        A.shopPeople.Add(shop);
        Host.Run(0.2f);
        True(idle.gameObject.activeSelf);
        False(shop.gameObject.activeSelf);
        pl.position = V(500, 0);
        Host.Run(0.5f);
        DoesNotContain(A.alivePeople.Concat(A.idlePeople).Append(car), p => p.gameObject.activeSelf);
        pl.position = V(10, 0);
        Host.Run(0.5f);
        All(A.alivePeople.Concat(A.shopPeople).Append(car), p => True(p.gameObject.activeSelf));
        // re-use in the 37.5..50 ring
        Transform far = A.alivePeople[14];
        pl.position = Vector3.zero;
        far.position = V(0, 300);
        Host.Run(0.2f);
        for (int i = 0; i < 150 && !far.gameObject.activeSelf; i++) Host.RunFrame(0.02f);
        Equal(A.manTargets[2].position, far.position);
        A.MinimizeDist();
        Equal((5, 10, 30), (A.aiCarDist, A.aiPeopleDist, A.drivablesDist));
        Null(A.GetClosestAiPointTarget());
        A.ResetDist();
        Equal((100, 150, 100), (A.aiCarDist, A.aiPeopleDist, A.drivablesDist));
        pl.position = V(0, 100);
        Equal(A.manTargets[0], A.GetClosestAiPointTarget());
    }

    [Fact]
    public void CheatsScalePeopleAndPitch()
    {
        Program.EnterGame();
        foreach (var (id, s, p) in new[] { (1, 0.5f, 1.5f), (0, 2f, 0.7f), (2, 1f, 1f) })
        {
            G.ActivateCheat(id);
            All(A.alivePeople, x => { Equal(Vector3.one * s, x.localScale); Equal(p, x.GetComponent<AudioSource>().pitch); });
            if (id == 1)
            {
                A.SpawnPoPos(1);
                A.SpawnAIManRandomPos();
                Equal(Vector3.one * s, Cop().transform.localScale);
                Equal(Vector3.one * s, A.alivePeople.Last().localScale);
            }
        }
    }

    [Fact]
    public void WantedLevelAndPolice()
    {
        Program.EnterGame();
        G.WantedLevelUp();
        Equal((1, 2), (G.wantedLevel, A.AlivePolice));
        ManAI a = Cop(), b = Cop();
        Host.Run(0.3f);
        False(a.IsShooter || b.IsShooter);
        G.wantedLevel = 3;
        G.WantedLevelUp();
        True(Cop().IsShooter && Cop().IsShooter);
        Equal((4, 4), (G.wantedLevel, A.AlivePolice));
        a.TakeDamage(100, default, true);
        Equal((4, 3), (G.wantedLevel, A.AlivePolice));
        b.TakeDamage(100, default, true);
        Equal((3, 2), (G.wantedLevel, A.AlivePolice));
        a.transform.position = V(0, -60);
        b.transform.position = V(0, -30);
        Host.Run(13.1f);
        True(a == null);
        False(b == null);
        Equal(15, A.alivePeople.Count);
    }

    [Fact]
    public void HitsDeathsAndBodies()
    {
        Random.InitState(3);
        Program.EnterGame();
        var ms = A.alivePeople.Select(t => t.GetComponent<ManAI>()).ToList();
        foreach (var m in ms) m.TakeDamage(10, default, false);
        string R(ManAI m)
        {
            Animator a = An(m);
            float s = N(m).speed;
            if (a.GetBool("Duck") && s == 0) return "d";
            if ((a.GetBool("Run1") || a.GetBool("Run2")) && s == 7 && !a.GetBool("Fight")) return "r";
            return a.GetBool("Fight") && m.hitTrigger.activeSelf && s == 7 ? "f" : "?";
        }
        var kinds = ms.Select(R).ToList();
        Equal("dfr", string.Concat(kinds.Distinct().OrderBy(k => k)));
        foreach (var m in ms) m.TakeDamage(10, default, false);
        Equal(kinds, ms.Select(R));
        ManAI d = ms[kinds.IndexOf("d")], f = ms[kinds.IndexOf("f")];
        d.TakeDamage(100, Vector3.up, true);
        False(An(d).enabled || N(d).enabled || d.GetComponent<CapsuleCollider>().enabled || d.bodies[0].isKinematic);
        Equal(Vector3.up, d.bodies[0].velocity);
        True(d.rig.activeSelf && UIManager.Instance.rightFootMessage.activeSelf);
        Equal(d.transform.position + Vector3.up, GameObject.Find("Cash(Clone)").transform.position);
        Equal((1, 2, 14), (G.wantedLevel, A.AlivePolice, A.alivePeople.Count));
        f.TakeDamage(100, default, false);
        Equal((1, 13), (G.wantedLevel, A.alivePeople.Count));
        DoesNotContain(d.transform, A.alivePeople);
        d.transform.position = V(0, -45);
        f.transform.position = V(0, -30);
        Host.Run(13.1f);
        True(d == null);
        False(f == null);
        Equal(14, A.alivePeople.Count);
    }

    [Fact]
    public void GreetsAndScares()
    {
        Program.EnterGame();
        ManAI p = M(0), q = M(1), r = M(2);
        r.TakeDamage(1, default, false);
        foreach (var m in new[] { p, q, r }) N(m).speed = 0;
        p.transform.position = V(0, -10);
        q.transform.position = V(0, 16);
        q.transform.eulerAngles = Vector3.up * 180;
        r.transform.position = V(10, 0);
        r.transform.eulerAngles = Vector3.up * 270;
        Host.Run(6f);
        True(An(p).GetBool("Hi"));
        Contains(AudioManager.Instance.hiThere, p.GetComponent<AudioSource>().oneShots);
        False(An(q).GetBool("Hi") || An(r).GetBool("Hi"));
        False(p.GetScared());
        Equal(7, N(p).speed);
        True(An(p).GetBool("Run1") || An(p).GetBool("Run2"));
        True(p.GetScared());
        False(r.GetScared());
        Equal(0, N(r).speed);
    }

    [Fact]
    public void CarKillsCountForDriver()
    {
        Program.EnterGame();
        GameObject ui = UIManager.Instance.leftFootMessage;
        void Hit(ManAI m, GameObject car) => m.gameObject.SendMessage("OnTriggerEnter", car.GetComponentInChildren<BoxCollider>());
        GameObject taxi = A.aiCars[0].gameObject, lambo = Object.Instantiate(G.lambo, V(0, 5), Quaternion.identity), kart = Object.Instantiate(G.kart, V(0, 9), Quaternion.identity);
        ManAI a = M(0), b = M(1), c = M(2), d = M(3);
        Hit(a, taxi);
        Equal(0, G.wantedLevel);
        False(ui.activeSelf);
        taxi.GetComponent<FollowAI>().enabled = false;
        Hit(b, taxi);
        Equal(1, G.wantedLevel);
        True(ui.activeSelf);
        G.carToDrive = lambo;
        Hit(c, lambo);
        Hit(d, kart);
        Equal((2, 11), (G.wantedLevel, A.alivePeople.Count));
        ManAI p = Cop();
        lambo.GetComponent<Rigidbody>().velocity = V(0, 1.9f);
        Hit(p, lambo);
        Equal(4, A.AlivePolice);
        lambo.GetComponent<Rigidbody>().velocity = V(0, 3);
        Hit(p, lambo);
        Equal(3, A.AlivePolice);
    }

    [Fact]
    public void PoliceChaseAndPunch()
    {
        Program.EnterGame();
        G.WantedLevelUp();
        ManAI p = Cop();
        Transform pl = G.player.transform;
        p.transform.position = V(0, -10);
        Host.Run(2.1f);
        InRange(Vector3.Distance(p.transform.position, pl.position), 7f, 9.5f);
        GameObject t = p.GetComponentInChildren<PoliceTrigger>().gameObject;
        void D() => p.gameObject.SendMessage("ApplyDamage");
        Collider me = pl.GetComponent<CapsuleCollider>();
        t.SendMessage("OnTriggerEnter", A.aiCars[0].GetComponentInChildren<BoxCollider>());
        D();
        Equal(100, G.player.health);
        t.SendMessage("OnTriggerEnter", me);
        True(N(p).isStopped && An(p).GetBool("HitPlayer"));
        D();
        Equal(90, G.player.health);
        t.SendMessage("OnTriggerExit", me);
        D();
        Equal(90, G.player.health);
        False(N(p).isStopped || An(p).GetBool("HitPlayer"));
    }

    [Fact]
    public void ShootersAimAndShoot()
    {
        Program.EnterGame();
        G.wantedLevel = 2;
        G.WantedLevelUp();
        ManAI s = Cop();
        Cop();
        s.transform.position = V(15, 0);
        Host.Run(1f);
        bool Aims(ManAI m) => N(m).isStopped && An(m).GetBool("Stand") && m.pistol.activeSelf && !m.bat.activeSelf;
        True(Aims(s));
        True(s.transform.forward.x < -0.9f);
        Random.InitState(1);
        for (int i = 0; i < 3; i++) s.gameObject.SendMessage("Shoot");
        InRange(G.player.health, 91, 99);
        True(s.muzzle.activeSelf);
        Host.Run(0.2f);
        False(s.muzzle.activeSelf);
        s.transform.position = V(0, -25);
        Host.Run(1f);
        False(N(s).isStopped || An(s).GetBool("Stand") || s.pistol.activeSelf);
        True(s.bat.activeSelf);
        G.wantedLevel = 0;
        A.SpawnPoPos(1);
        ManAI n = Cop();
        n.transform.position = V(0, -25);
        Host.Run(1.1f);
        False(Aims(n));
        G.InTheCar = true;
        Host.Run(1f);
        True(Aims(n));
    }

    [Fact]
    public void CullerSwitchesRigAndSuits()
    {
        Program.EnterGame();
        G.WantedLevelUp();
        ManAI c = Cop(), m = M(0);
        Host.Run(0.1f);
        GameObject Mesh(ManAI x) => x.GetComponentInChildren<Culler>().gameObject;
        Texture Suit(ManAI x) => Mesh(x).GetComponent<SkinnedMeshRenderer>().materials[1].GetTexture("_MainTex");
        Contains(Suit(m), FxManager.Instance.suits);
        Null(Suit(c));
        foreach (bool v in new[] { false, true })
        {
            foreach (var x in new[] { m, c }) Mesh(x).SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible");
            Equal((v, v, v, true), (m.rig.activeSelf, An(m).enabled, c.rig.activeSelf, An(c).enabled));
        }
        m.Die(default, false, false);
        Mesh(m).SendMessage("OnBecameInvisible");
        False(m.rig.activeSelf);
        Mesh(m).SendMessage("OnBecameVisible");
        True(m.rig.activeSelf);
        False(An(m).enabled);
    }

    [Fact]
    public void AiCarDrivesTargetsRound()
    {
        Program.EnterGame();
        FollowAI f = A.aiCars[0].GetComponent<FollowAI>();
        f.transform.position = A.carTargets[0].position;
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
