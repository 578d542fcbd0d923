/*
 * Tests smaller parts, mostly on their own: interactables, the audio manager, billboards, the
 * ferris wheel, the F helpers, drive force and wheel groups, and debug components that write to
 * standard error. Tests that need the world call Program.EnterGame, and the rest call Host.Reset
 * and build their own objects. Shots lists the clips played as one-shots on the AudioManager's own
 * source, so a test checks its last entry or its length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PartsTests
{
    static List<AudioClip> Shots => AudioManager.Instance.GetComponent<AudioSource>().oneShots;
    static AudioClip Clip(string n) => new AudioClip { name = n };

    [Fact]
    public void InteractableMusicAndSwitch()
    {
        Program.EnterGame();
        var v = new[] { Clip("a"), Clip("b") };
        var m = new GameObject("Radio").AddComponent<Interactable>();
        m.voices = v;
        m.switchLight = true;
        var p = new Vector3(1, 2, 3);
        // InteractAt plays one of the voices, then moves the music particle system to the point
        // and plays it.
        m.InteractAt(p);
        Assert.Contains(Shots[^1], v);
        var ps = FxManager.Instance.musicPs;
        Assert.True(ps.isPlaying);
        Assert.Equal(p, ps.transform.position);

        var lamp = new GameObject("Lamp");
        var s = new GameObject("Switch").AddComponent<Interactable>();
        s.Music = false;
        s.switchLight = true;
        s.thingToSwitch = lamp;
        m.thingToSwitch = lamp;
        m.Interact(p);
        Assert.True(lamp.activeSelf); // music first
        int n = Shots.Count;
        // A switch with no voices toggles the lamp silently; once it has voices, it toggles and
        // plays the first one.
        s.Interact(p);
        Assert.False(lamp.activeSelf);
        Assert.Equal(n, Shots.Count); // no voices, no sound
        s.voices = v;
        s.Interact(p);
        Assert.True(lamp.activeSelf);
        Assert.Same(v[0], Shots[^1]);
        // With switchLight off, the lamp stays as it is, but one sound still plays.
        s.switchLight = false;
        s.Interact(p);
        Assert.True(lamp.activeSelf);
        Assert.Equal(n + 1, Shots.Count);
    }

    [Fact]
    public void AudioPlaysThroughItsSource()
    {
        Program.EnterGame();
        var a = AudioManager.Instance;
        var c = Clip("x");
        a.PlayGlobalAudio(c);
        Assert.Same(c, Shots[^1]);
        a.PlayGrenadeSound();
        Assert.Same(a.grenadeSound, Shots[^1]);
        a.PlayRandomCarAHit();
        Assert.Contains(Shots[^1], a.carManHits);
        Assert.Contains(a.GetRandomScream(), a.manScream);
        Assert.Contains(a.GetRandomFromArray(a.fearSounds), a.fearSounds);
        // An empty array makes GetRandomFromArray throw rather than return null.
        Assert.Throws<IndexOutOfRangeException>(() => a.GetRandomFromArray(new AudioClip[0]));
    }

    [Fact]
    public void BillboardsInRangeFacePlayerUpright()
    {
        Program.EnterGame();
        var near = new GameObject("B1");
        // A yaw of 225 is the heading from (10, 10) toward the origin; the height of 5 still
        // leaves pitch and roll at 0.
        near.transform.position = new Vector3(10, 5, 10);
        var far = new GameObject("B2");
        far.transform.position = new Vector3(50, 0, 0); // == range: strict
        new GameObject("Boards").AddComponent<BillboardManager>().billboards = new[] { near, far };
        Host.RunFrame(0.02f);
        Assert.Equal(new Vector3(0, 225, 0), near.transform.eulerAngles);
        Assert.Equal(Vector3.zero, far.transform.eulerAngles);
        // Moved to 40, the board turns within 0.6 s to 270, the heading from (40, 0) toward the
        // origin.
        far.transform.position = new Vector3(40, 0, 0);
        Host.Run(0.6f);
        Assert.Equal(new Vector3(0, 270, 0), far.transform.eulerAngles);
    }

    [Fact]
    public void FerrisSeatsStayUpright()
    {
        Host.Reset();
        var w = new GameObject("Wheel").AddComponent<FerrisWheel>();
        var s = new GameObject("Seat").transform;
        // The seat sits 5 units above the wheel's centre; each step turns the wheel 30 degrees
        // about z, yet the seat's up and forward must stay world up and forward.
        s.SetParent(w.transform, false);
        s.localPosition = new Vector3(0, 5, 0);
        w.seats = new[] { s };
        for (int i = 0; i < 5; i++)
        {
            w.transform.Rotate(new Vector3(0, 0, 30));
            Host.RunFrame(0.02f);
            Assert.Equal(Vector3.up, s.rotation * Vector3.up);
            Assert.Equal(Vector3.forward, s.forward);
        }
    }

    [Fact]
    public void MaxAbsAndTopmostParent()
    {
        // MaxAbs returns the signed argument of largest magnitude, the first one on a tie (-5
        // before 5), and 0 when given no arguments.
        Assert.Equal(-5f, F.MaxAbs(3, -5, 5));
        Assert.Equal(0f, F.MaxAbs());
        Assert.Equal(-2f, F.MaxAbs(0, -2, 1));
        Host.Reset();
        var a = new GameObject("A", typeof(Rigidbody));
        var b = new GameObject("B", typeof(Rigidbody));
        var c = new GameObject("C", typeof(Rigidbody));
        b.transform.SetParent(a.transform, false);
        c.transform.SetParent(b.transform, false);
        // From C the search climbs to A's Rigidbody; from A itself, or for a type none of them
        // has, the result is null.
        Assert.Same(a.GetComponent<Rigidbody>(), F.GetTopmostParentComponent<Rigidbody>(c.transform));
        Assert.Null(F.GetTopmostParentComponent<Rigidbody>(a.transform));
        Assert.Null(F.GetTopmostParentComponent<Animator>(c.transform));
    }

    [Fact]
    public void SetDriveAndWheelGroup()
    {
        Host.Reset();
        var o = new GameObject("D");
        var src = o.AddComponent<DriveForce>();
        var d = o.AddComponent<DriveForce>();
        src.rpm = 100;
        src.torque = 20;
        src.curve = new AnimationCurve();
        d.feedbackRPM = 7;
        d.active = false;
        // SetDrive copies rpm and curve, scales torque by the factor (20 × 0.5 = 10), leaves
        // feedbackRPM and active alone, and uses a factor of 1 by default.
        d.SetDrive(src, 0.5f);
        Assert.Equal(100f, d.rpm);
        Assert.Equal(10f, d.torque);
        Assert.Same(src.curve, d.curve);
        Assert.Equal(7f, d.feedbackRPM);
        Assert.False(d.active);
        d.SetDrive(src);
        Assert.Equal(20f, d.torque);

        var g = new WheelCheckGroup { wheels = new[] { o.AddComponent<Wheel>(), o.AddComponent<Wheel>() }, hoverWheels = new[] { o.AddComponent<HoverWheel>() } };
        // getContact on every wheel must equal f: Setup and Activate set it, while Deactivate and
        // Reset clear it.
        void All(bool f) { Assert.All(g.wheels, x => Assert.Equal(f, x.getContact)); Assert.Equal(f, g.hoverWheels[0].getContact); }
        g.Setup(); All(true);
        g.Deactivate(); All(false);
        g.Activate(); All(true);
        g.Reset(); All(false);
    }

    [Fact]
    public void DebugPartsLog()
    {
        Host.Reset();
        var w = new StringWriter();
        var e = Console.Error;
        Console.SetError(w);
        var o = new GameObject("Dude", typeof(NavMeshAgent), typeof(IKHandler), typeof(test), typeof(EditorDebug));
        Host.RunFrame(0.02f);
        o.SendMessage("OnAnimatorIK", null);
        o.GetComponent<NavMeshAgent>().enabled = false;
        Host.RunFrame(0.02f);
        typeof(EditorDebug).GetMethod("CollisionIgnoreFunction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o.GetComponent<EditorDebug>(), null);
        Console.SetError(e);
        // The output must be exactly True, ik and False, each on its own line, with carriage
        // returns removed; the private CollisionIgnoreFunction adds nothing.
        Assert.Equal("True\nik\nFalse\n", w.ToString().Replace("\r", ""));
    }
}
