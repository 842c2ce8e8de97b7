/*
 * Tests what placed effects do once running. They drive the player's tap, mouse, key, wait and
 * send commands, then read positions, animator states, clips and component flags. Each test places
 * an effect through the ARTest helpers and moves on with Next, which goes Back before placing the
 * next id, so one effect is cleared before the next is checked. Waits within a test add up, so
 * each time checked counts from the previous step, not from placement.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Placed effects at work: walkers, tap targets, tower defence, sounds.</summary>
public class EffectTests : ARTest
{
    /// <summary>
    /// Finds the first active component of type T on an object named NAME; First throws if there is
    /// none, which fails the test.
    /// </summary>
    static T Part<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);
    /// <summary>
    /// GameObject.Find sees only active objects, so a hidden or destroyed one reads as null.
    /// </summary>
    static GameObject Go(string name) => GameObject.Find(name);
    static Vector3 At(string name) => Go(name).transform.position;
    /// <summary>
    /// Passes when A and B are less than D apart, 0.1 by default; the failure message shows both
    /// points.
    /// </summary>
    static void Near(Vector3 a, Vector3 b, float d = 0.1f) => Assert.True(Vector3.Distance(a, b) < d, $"{a} {b}");
    /// <summary>
    /// Gives the name of the clip the object's AudioSource is playing, or an empty string while it
    /// is not playing.
    /// </summary>
    static string Playing(GameObject g) => g.GetComponent<AudioSource>() is var a && a.isPlaying ? a.clip.name : "";

    [Fact]
    public void WalkersFollowTheChainFromP01AndGoAtItsEndOrByTheirTimers()
    {
        Make(18);
        Run("tap 540 960\nwait 1");
        var din = Part<Din_Auto>("Din");
        // Din's current node is P_02 after 1 s, so it has already left P_01.
        Assert.Equal("P_02", din.m_currentNode.name);
        var fly = Go("Butterfly").transform;
        fly.position += new Vector3(10, 0, 0); // off the nodes' line, it turns back to them
        Run("wait 3");
        Assert.InRange(fly.position.x, 5, 9);
        Assert.Equal("Barking", din.V_Ani.state);
        // The dog stops while it barks, until it moves again.
        var dog = Go("Dog").transform;
        Run("send dinosaur(Clone)/Dog isBarking");
        // Both positions are taken before the wait; the tuple comparison checks that neither Din
        // nor the dog moved while it barked.
        var (at, dogAt) = (din.transform.position, dog.position);
        Run("wait 0.3");
        Assert.Equal((at, dogAt), (din.transform.position, dog.position));
        Run("send dinosaur(Clone)/Dog isMoving");
        Assert.NotEqual(dogAt, dog.position);
        // Waits add up: Gallimimus goes within 3 s, Din 1.5 s after that, and so on to Dog 26.5 s
        // after the loop starts; each must exist before its wait and be gone after.
        foreach (var (t, gone) in new[] { (3f, "Gallimimus"), (1.5f, "Din"), (5, "Elephant"), (3, "Butterfly"), (5, "Allosaurus"), (9, "Dog") })
        {
            Assert.NotNull(Go(gone));
            Run($"wait {t}");
            Assert.Null(Go(gone));
        }
    }

    [Fact]
    public void TigerWalksStopsStrikesAndRunsOnBoatSailsFor20s()
    {
        Make(21);
        Run("tap 540 960\nwait 2");
        var tiger = Placed("tiger")[0].transform;
        // Two seconds in, the tiger is striking and plays hit while holding its z; 3 s later it
        // has run over 1 unit toward -z with its run clip.
        Assert.Equal("hitting", tiger.GetComponent<Animator>().state);
        float z = tiger.position.z;
        Run("wait 0.5");
        Assert.True(z == tiger.position.z && Playing(tiger.gameObject) == "hit");
        Run("wait 3");
        Assert.True(tiger.position.z < z - 1 && Playing(tiger.gameObject) == "run");
        Next(34);
        var boat = Placed("drivingboat")[0].transform;
        z = boat.position.z;
        Run("wait 1");
        // Precision 0 rounds both values to whole units: the boat moves 5 along -z in its first
        // second.
        Assert.Equal(z - 5, boat.position.z, 0);
        // With 1 s already waited, 19.2 s more is past 20 s after placing, and by then the boat is
        // gone.
        Run("wait 19.2");
        Assert.Empty(Placed("drivingboat"));
    }

    [Fact]
    public void HorseGallopsWithItsSoundsToTheEndOfItsPath()
    {
        Make(23);
        Run("tap 540 960\nwait 4");
        var horse = Part<Animal_Auto_Horse>("Horse");
        // At 4 s the horse gallops at speed 10 with its second source playing; 2.5 s later it
        // slows to 5 with the first; 1.5 s after that it has reached its end and is gone.
        Assert.True(horse.speed == 10 && horse.m_AudioSource[1].isPlaying && !horse.m_AudioSource[0].isPlaying && horse.m_currentNode.name == "P_02");
        Run("wait 2.5");
        Assert.True(horse.speed == 5 && horse.m_AudioSource[0].isPlaying);
        Run("wait 1.5");
        Assert.Null(Go("Horse"));
    }

    [Fact]
    public void AnimCtrlLoopsItsPathStopsAtWaypointsAndReactsToTapsAnimManagerToKeys()
    {
        Make(18);
        Run("tap 540 960\nwait 3.5");
        var rex = Part<Anim_Ctrl>("Rex").transform;
        var anim = rex.GetComponent<Animator>();
        // At 3.5 s Rex stands at W1 sniffing; 12.6 s later it barks at W2.
        Assert.Equal("SmellT", anim.state);
        Near(At("W1"), rex.position);
        Run("wait 12.6");
        Assert.Equal("BarkT", anim.state);
        Near(At("W2"), rex.position);
        Run("wait 2");
        var at = rex.position;
        // A tap on Rex plays one of four reactions, and for 0.9 s it stays within 0.1 of where it
        // was tapped.
        Tap(at);
        Assert.Contains(anim.state, new[] { "JumpT", "AttackT", "JumpAttackT", "HitT" });
        Run("wait 0.9");
        Near(at, rex.position);
        Run("wait 16");
        // Sixteen seconds on it is back at W1, so its path loops.
        Near(At("W1"), rex.position);
        Run($"mouse {(int)Screen(rex.position).x} {(int)Screen(rex.position).y}"); // a mouse alone
        Assert.Contains(anim.state, new[] { "JumpT", "AttackT", "JumpAttackT", "HitT" });

        var raptor = Go("Raptor").transform;
        // The expected end point is 4.8 further along z from where the raptor stands before the
        // keys.
        var from = raptor.position + new Vector3(0, 0, 4.8f);
        Run("key Vertical 1 1\nkey Q 1.2\nkey R 0.1\nkey Horizontal 0.5");
        Near(from, raptor.position);
        // After the key script the raptor faces yaw 330 and barks; the key pairs after it switch
        // it to Eat, then Smell.
        Assert.Equal(330, raptor.eulerAngles.y, 0);
        Assert.Equal("Bark", raptor.GetComponent<Animator>().state);
        Run("key C+Fire1 0.5");
        Assert.Equal("Eat", raptor.GetComponent<Animator>().state);
        Run("key X+Jump 0.5");
        Assert.Equal("Smell", raptor.GetComponent<Animator>().state);
    }

    [Fact]
    public void UndertakerWalksToTheTappedGroundThenStrikes()
    {
        Make(9);
        Run("tap 540 960");
        var anim = Go("Undertaker").GetComponent<Animation>();
        // The tap hits the ground at (8, 0, -20); within 9 s the Undertaker walks there, ends
        // within 1.5 of it and plays its combo.
        Tap(new Vector3(8, 0, -20));
        Assert.Equal("walk", anim.clip.name);
        Run("wait 9");
        Assert.Equal("2HitCombo", anim.clip.name);
        Near(new Vector3(8, 0, -20), anim.transform.position, 1.5f);
    }

    [Fact]
    public void TappedTargetsReact()
    {
        Make(7);
        Run("tap 540 960");
        Assert.Null(Go("gift(Clone)/Aura1Effect"));
        // Tapping the gift disables its collider and adds the Aura1Effect child.
        Tap(At("gift(Clone)"));
        Assert.False(Go("gift(Clone)").GetComponent<BoxCollider>().enabled);
        Assert.NotNull(Go("gift(Clone)/Aura1Effect"));

        Next(6);
        var god = Placed("seagod")[0].GetComponent<Animation>();
        Tap(Vector3.zero);
        // The clip name need only contain skill_ or hit; 2 s later the sea god is idle again.
        Assert.Matches("skill_|hit", god.clip.name);
        Run("wait 2");
        Assert.Equal("idle", god.clip.name);

        Next(5);
        var earth = Part<EarthTouch>("Earth");
        // Four taps step SetState through 1, 2, 3, 0. EarthB2 shows in states 1 and 0 and the sun
        // only in 3. The earth's own renderer is hidden only in state 3.
        foreach (var (state, b2, sun) in new[] { (1, true, false), (2, false, false), (3, false, true), (0, true, false) })
        {
            Tap(earth.transform.position);
            Assert.Equal((state, b2, sun, state != 3), (earth.SetState, earth.EarthB2.activeSelf, earth.Sun.activeSelf, earth.GetComponent<Renderer>().enabled));
        }
        var a = Part<EarthTouchA>("EarthA");
        Tap(a.transform.position);
        // The second tap hides EarthFrame; the third hides EarthA itself and shows the solar
        // system.
        Tap(a.transform.position);
        Assert.False(a.EarthFrame.activeSelf);
        Tap(a.transform.position);
        Assert.True(!a.gameObject.activeSelf && a.SolarSystem.activeSelf);

        Next(26);
        var fish = Placed("lotoffish")[0].GetComponent<AudioPlay>().mAudioSource;
        Tap(fish[1].transform.position);
        Tap(fish[2].transform.position);
        // Only the fish tapped last plays its sound.
        Assert.True(fish[2].isPlaying && !fish[1].isPlaying);
        // Anything else tapped, untagged or tagged past the fish, changes nothing and throws nothing.
        var rock = new GameObject("Rock", typeof(BoxCollider)).transform;
        rock.position = fish[0].transform.position + Vector3.up * 10;
        // No line returned by Logged for the two taps may start with Exception.
        Assert.DoesNotContain(Logged(() => { Tap(rock.position); rock.gameObject.tag = "3"; Tap(rock.position); }), l => l.StartsWith("Exception"));
        Assert.True(fish[2].isPlaying);

        Next(25);
        Tap(At("Ball"));
        Run("wait 0.6");
        // The tapped ball rises above 1 within 0.6 s and plays hit 0.6 s later; 3 s after that
        // Ball and Pika are both gone.
        Assert.True(At("Ball").y > 1);
        Run("wait 0.6");
        Assert.Equal("hit", Playing(Go("Ball")));
        Run("wait 3");
        Assert.True(Go("Ball") == null && Go("Pika") == null);

        Next(3);
        // A further tap on effect 3 places a shot within 1 of a point 0.3 below the camera.
        Run("tap 540 960\nwait 1");
        Near(Camera.main.transform.position + new Vector3(0, -0.3f, 0), Placed("shot")[0].transform.position, 1);

        Next(30);
        var food = Placed("mcfood")[0].transform;
        // Exactly one child of the food is active. After 1 s the food has turned to yaw 61 and the
        // gear to yaw 8, both rounded to whole degrees.
        Assert.Single(food.Cast<Transform>(), t => t.gameObject.activeSelf);
        Run("wait 1");
        Assert.Equal(61, food.eulerAngles.y, 0);
        Next(31);
        Run("wait 1");
        Assert.Equal(8, Placed("gearrotating")[0].transform.eulerAngles.y, 0);
    }

    [Fact]
    public void TappedFightersHelicoptersAndDiscsFallOrShatter()
    {
        Make(22);
        Run("tap 540 960\nwait 4");
        var robot = Placed("attackrobot")[0];
        Assert.Equal("attack", Playing(robot));
        var figs = new[] { Go("Fighter0"), Go("Fighter1"), Go("Fighter2") };
        void Mouse(Vector3 w) => Run($"mouse {(int)Screen(w).x} {(int)Screen(w).y}");
        // Tap, mouse click, tap. The last two fighters are checked to fall under gravity, fighter
        // 2 with fall playing, and the robot falls silent.
        Tap(figs[0].transform.position);
        Mouse(figs[1].transform.position); // a desktop click, no touch
        Tap(figs[2].transform.position);
        Assert.True(figs[1].GetComponent<Rigidbody>().useGravity && figs[2].GetComponent<Rigidbody>().useGravity && Playing(figs[2]) == "fall" && Playing(robot) == "");
        Run("tap 100 100\nwait 7"); // a miss leaves the falling fighter to fall and go
        Assert.True(figs[0].transform.position.y < 0 && figs[2] == null);

        Random.InitState(7); // the first helicopter comes 1.6 beyond the tap, in view
        Next(27, 540, 100);
        Run("wait 2.5");
        // The nearest helicopter is the one with the lowest z; the other is whichever remains.
        var heli = Placed("helicopter").OrderBy(h => h.transform.position.z).First().transform;
        var other = Placed("helicopter").Single(h => h.transform != heli);
        // Only x and z are compared, since scaling by (1, 0, 1) drops each shot's height.
        foreach (var h in new[] { heli, other.transform }) // each fires its own shots from where it is
            Near(new Vector3(h.position.x, 0, h.position.z), Vector3.Scale(h.Find("Object001/shot(Clone)").position, new Vector3(1, 0, 1)));
        float y = heli.position.y;
        Tap(heli.position);
        // A miss while the hit helicopter turns must log no exception. After 0.9 s more it has
        // dropped over 0.5 and plays crashed, while the other is silent.
        Assert.DoesNotContain(Logged(() => Run("wait 0.3\ntap 100 1900\nwait 0.3")), l => l.StartsWith("Exception")); // a miss while it turns
        Run("wait 0.9");
        Assert.True(heli.position.y < y - 0.5f && heli.GetComponent<AudioSource>().clip.name == "crashed" && Playing(other) == "");

        Next(24);
        Run("wait 2");
        var disc = Placed("shotplate")[0].transform;
        Tap(disc.position);
        // Rotation is read right after the hit and is unchanged 0.5 s later, so the disc stopped
        // spinning; Piece1 has a Rigidbody and posui plays.
        var spin = disc.eulerAngles;
        Run("wait 0.5");
        Assert.True(spin == disc.eulerAngles && disc.Find("Piece1").GetComponent<Rigidbody>() != null && disc.GetComponent<AudioSource>().clip.name == "posui");
        var disc2 = Placed("shotplate")[1].transform;
        // The second disc shatters on a mouse click too.
        Mouse(disc2.position);
        Assert.NotNull(disc2.Find("Piece1").GetComponent<Rigidbody>());
    }

    [Fact]
    public void TowerDefenceSpawnsFightsEndsWithTheTowersFallAndStartsAgain()
    {
        Make(20);
        Run("tap 540 960\nwait 1");
        var enemy = Part<EnemyController>("enemy(Clone)");
        var tower = Part<TowerController>("tower(Clone)");
        // One second in, the first enemy stands 118 to 120 from the tower and attacks, and the
        // tower's bar is at 0.98.
        Assert.InRange(Vector3.Distance(enemy.transform.position, tower.transform.position), 118, 120);
        Assert.Equal("Attack", enemy.GetComponent<Animator>().state);
        Assert.Equal(0.98f, tower.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount, 2);
        var blood = enemy.GetComponentInChildren<UnityEngine.UI.Image>();
        // Two tap-and-wait rounds bring the enemy's bar to 0.75; six more destroy it.
        Run("tap 540 960\nwait 1\ntap 540 960\nwait 1");
        Assert.Equal(0.75f, blood.fillAmount, 2);
        Run(string.Concat(Enumerable.Repeat("tap 540 960\nwait 1\n", 6)));
        Assert.True(enemy == null);
        Run("send towerdefense(Clone)/enemy(Clone) Au_Kan");
        Assert.Equal("kan", Playing(Go("enemy(Clone)")));
        // After 150 s the tower has fallen and the static isDamage flag is set. For the next 5 s
        // no enemy is added, and every animator idles.
        Run("wait 150");
        Assert.True(tower == null && TowerController.isDamage);
        int count = Object.FindObjectsOfType<EnemyController>().Length;
        Run("wait 5");
        Assert.Equal(count, Object.FindObjectsOfType<EnemyController>().Length);
        Assert.All(Object.FindObjectsOfType<Animator>(), e => Assert.Equal("Idle", e.state));
        Next(20);
        // Placing the effect again restarts it: two enemies after 4 s, attacking.
        Run("wait 4");
        Assert.Equal(2, Object.FindObjectsOfType<EnemyController>().Length);
        Assert.Equal("Attack", Part<EnemyController>("enemy(Clone)").GetComponent<Animator>().state);
        // Placed elsewhere (as its AR target may put it), new enemies still face and reach its tower.
        Placed("towerdefense")[0].transform.position += new Vector3(200, 0, 0);
        Run("wait 3");
        var at = Part<TowerController>("tower(Clone)").transform.position;
        Assert.Equal(3, Object.FindObjectsOfType<EnemyController>().Length);
        // Each enemy must be 118 to 120 from the moved tower, with its forward within 0.02 of the
        // direction to it.
        Assert.All(Object.FindObjectsOfType<EnemyController>(), e => Assert.True(Vector3.Distance(e.transform.position, at) is >= 118 and <= 120
            && (e.transform.forward - (at - e.transform.position).normalized).magnitude < 0.02f));
        // Its bullets chase from that tower and turn it toward the nearest enemy, not the prefab.
        Run("tap 540 960\nwait 0.1");
        var placed = Part<TowerController>("tower(Clone)").transform;
        Assert.Contains(Object.FindObjectsOfType<EnemyController>(), e => (placed.forward - (e.transform.position - placed.position).normalized).magnitude < 0.02f);
    }

    [Fact]
    public void SoundsPlayTheirClipsAtTheirTimesAndAnimationEventsWhenSent()
    {
        Make(12);
        Run("tap 540 960\nwait 0.1");
        var missile = Placed("trackmissiles")[0];
        // The missile plays fei at once and baozha 2.6 s in.
        Assert.Equal("fei", Playing(missile));
        Run("wait 2.6");
        Assert.Equal("baozha", Playing(missile));
        Next(15);
        var bomb = Placed("bomb")[0];
        // Waits add up: the bomb is silent at 0.4 s, plays diaoluo at 0.6 s and dabaozha at 2.6 s.
        foreach (var (t, clip) in new[] { (0.4f, ""), (0.2f, "diaoluo"), (2, "dabaozha") })
        {
            Run($"wait {t}");
            Assert.Equal(clip, Playing(bomb));
        }
        // rmb plays without looping while firedragon and stormcoming loop; each has a clip playing
        // right after placing.
        foreach (var (id, name, loop) in new[] { (2, "rmb", false), (19, "firedragon", true), (36, "stormcoming", true) })
        {
            Next(id);
            var a = Placed(name)[0].GetComponent<AudioSource>();
            Assert.True(a.isPlaying && a.loop == loop && a.clip != null);
        }
        Next(35);
        Run("gui Explosion1");
        // After the gui command violentfire carries no AudioSource, and one Explosion1 root
        // exists.
        Assert.Empty(Placed("violentfire")[0].GetComponents<AudioSource>());
        Assert.Single(Placed("Explosion1"));
        Next(17, 540, 1700); // a fireball starting on the ground: it hits it at once
        Run("wait 0.1");
        Assert.Equal("coll", Playing(Placed("fireball")[0]));

        Next(18);
        Run("send dinosaur(Clone)/Raptor Au_Bark\nsend dinosaur(Clone)/Rex Au_Surprise\nsend dinosaur(Clone)/Dog isSmelling\nsend dinosaur(Clone)/Din isSmelling");
        // Each send names an animation event; this checks the clip each one started.
        foreach (var (name, clip) in new[] { ("Raptor", "bark"), ("Rex", "surprise"), ("Dog", "smell"), ("Din", "smell") })
            Assert.Equal(clip, Playing(Go(name)));
    }
}
