/*
 * Drives the human characters (bystanders, the guard, selection, teleport and disguise) and the
 * panic meter through scripted scenes, then checks the results by reading named private fields.
 * Each test builds its scene, advances frames with optional input names, and asserts on positions,
 * modes, prompt text and meter values. The helpers below share one convention: a human's state is
 * read as strings, so the `mode` enum and prompt `Text` are compared by their displayed values.
 * Several tests run a frame or two after moving the player, so that the selection has caught up
 * before a Teleport or Dopple press.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class PeopleTests : GameTest
{
    /// <summary>
    /// Builds a "Street" object 30 units behind the origin and passes it to each new human; the
    /// final-panic test expects fleeing humans to head for z = -30, this object's depth.
    /// </summary>
    static Transform Exit() => Level.Obj("Street", new Vector3(0, 0, -30)).transform;

    /// <summary>
    /// The guard keeps its speech in `promptText` and bystanders in `aiPrompt`, so the field name
    /// is chosen by the component's type.
    /// </summary>
    static string Says(Component human) => Field<Text>(human, human is PatrollerAI ? "promptText" : "aiPrompt").text;

    static string Mode(Component human) => Field<object>(human, "mode").ToString();

    static float Panic => Field<float>(Find<PanicMeter>(), "power");

    /// <summary>
    /// Repeats single runs with the given input until `done` holds or `most` runs have passed, then
    /// asserts `done`; a condition that is never met fails here rather than hanging. With the
    /// default 600, a condition first true after 37 runs stops the loop at 37.
    /// </summary>
    static void RunUntil(Func<bool> done, int most = 600, params string[] input)
    {
        for (int i = 0; i < most && !done(); i++) Run(1, input);
        Assert.True(done());
    }

    /// <summary>
    /// Noise at (0,0,8) with range 8: Near at (-3,0,10) is about 3.6 away and is drawn; Far at
    /// (20,0,20) is about 23.3 away and is not; Other Layer is in range but on layer 0, so layer
    /// filtering alone keeps it out.
    /// </summary>
    [Fact]
    public void ANoisePointDrawsHumansInRangeAndKeepsOnlyTheInterested()
    {
        Sentry_Agent near = null, far = null, deaf = null;
        AI_IntrestPoint noise = null, other = null;
        Scene(() =>
        {
            near = Level.Human("Near", new Vector3(-3, 0, 10), Exit());
            far = Level.Human("Far", new Vector3(20, 0, 20), Exit());
            deaf = Level.Human("Other Layer", new Vector3(3, 0, 10), Exit());
            deaf.gameObject.layer = 0;
            noise = Level.Noise("Noise", new Vector3(0, 0, 8), 8, true);
            other = Level.Noise("Other", new Vector3(-6, 0, 10), 8);
        });
        noise.IntractStart();
        Assert.Same(noise, Field<AI_IntrestPoint>(near, "CurrentPOI"));
        Assert.Null(Field<AI_IntrestPoint>(far, "CurrentPOI"));
        Assert.Null(Field<AI_IntrestPoint>(deaf, "CurrentPOI"));
        // After the first update only Near counts as in range; once the second noise claims Near,
        // the next update drops it, so the list keeps only humans whose current point is this
        // noise.
        noise.IntractUpdate();
        Assert.Single(Field<List<Sentry_Agent>>(noise, "AIInRange"));
        other.IntractStart();
        noise.IntractUpdate();
        Assert.Empty(Field<List<Sentry_Agent>>(noise, "AIInRange"));
    }

    [Fact]
    public void TeleportMovesOntoTheSelectedHumanWhoFaints()
    {
        Sentry_Agent alice = null;
        Scene(() => alice = Level.Human("Alice", new Vector3(0, 0, 3), Exit()));
        // Alice stands 3 units straight ahead, so she is the selected human when Teleport is
        // pressed.
        Run(1, "Teleport");
        Assert.Equal(alice.transform.position, Player.transform.position);
        // Teleporting costs power: the meter reads 55 afterward, and 40 is refused in the next
        // test.
        Assert.Equal(55f, Power, 1);
        Assert.True(alice.fainted);
        Assert.Equal("Faint", Mode(alice));
        Assert.False(Field<Sentry_DoppleRef>(alice, "dopRef").valid);
    }

    [Fact]
    public void TeleportRefusesWithoutPowerAValidHumanOrAnyone()
    {
        Sentry_Agent alice = null;
        Scene(() => alice = Level.Human("Alice", new Vector3(0, 0, 3), Exit()));
        Find<PowerManager>().Set("power", 40f);
        Run(1, "Teleport");
        Assert.Equal("Not Enough Power To Apprate", Shown);
        Assert.Equal(Vector3.zero, Player.transform.position);
        Find<PowerManager>().Set("power", 100f);
        // Marks Alice's form as unusable; a frame runs before the press so the changed reference
        // is seen.
        Field<Sentry_DoppleRef>(alice, "dopRef").valid = false;
        Run(1);
        Run(1, "Teleport");
        Assert.Equal("This Mortal is to fractured to Apprate", Shown);
        // About 10.4 units from Alice is beyond selection reach; two frames let the selection
        // clear before the press.
        Player.transform.position = new Vector3(-10, 0, 0);
        Run(2);
        Run(1, "Teleport");
        Assert.Equal("There is no Mortal to Apprate!", Shown);
        Assert.False(alice.fainted);
    }

    [Fact]
    public void DopplingWearsTheHumansSkinUntilPressedAgain()
    {
        Sentry_Agent alice = null;
        Scene(() => alice = Level.Human("Alice", new Vector3(0, 0, 3), Exit()));
        Dopple dopple = Player.GetComponent<Dopple>();
        Sentry_Sight sight = Field<Sentry_Sight>(alice, "sentrySences");
        Run(1, "Dopple");
        Assert.False(Field<GameObject>(dopple, "normalBody").activeSelf);
        Assert.True(Field<GameObject>(dopple, "doppleBody").activeSelf);
        Assert.Equal("Alice", Field<SkinnedMeshRenderer>(dopple, "doppleMesh").sharedMesh.name);
        Assert.True(sight.doppleWatch);
        Assert.True(Player.GetComponent<PlayerVisable>().doppled);
        // Fifty frames of wearing the disguise drain power to about 95.
        Run(50);
        Assert.Equal(95f, Power, 0);
        Run(1, "Dopple");
        Assert.True(Field<GameObject>(dopple, "normalBody").activeSelf);
        Assert.False(sight.doppleWatch);
        Assert.False(Player.GetComponent<PlayerVisable>().doppled);
    }

    [Fact]
    public void TheDisguiseEndsOnRunningDryChargingOrTeleportingAndNeedsSomeoneNear()
    {
        Scene(() => Level.Human("Alice", new Vector3(0, 0, 3), Exit()));
        PlayerVisable seen = Player.GetComponent<PlayerVisable>();
        Run(1, "Dopple");
        // Each of the three ways out is checked in turn: a PowerDrained event, a charge call, and
        // a teleport, the last after one frame for the new disguise to settle.
        EventManager.TriggerEvent("PowerDrained");
        Run(1);
        Assert.False(seen.doppled);
        Run(1, "Dopple");
        Assert.True(seen.doppled);
        Find<PowerManager>().ChargePower(1);
        Run(1);
        Assert.False(seen.doppled);
        Run(1, "Dopple");
        Run(1);
        Run(1, "Teleport");
        Assert.False(seen.doppled);
        // Moving away and running two frames empties the selection, so Dopple shows the refusal
        // and leaves the player undisguised.
        Player.transform.position = new Vector3(-10, 0, 0);
        Run(2);
        Run(1, "Dopple");
        Assert.Equal("No Mortal Near Enough To Dopple", Shown);
        Assert.False(seen.doppled);
    }

    [Fact]
    public void TheHumanMostInLineWithTheFacingIsSelected()
    {
        Sentry_Agent ahead = null, aside = null;
        Scene(() =>
        {
            // Ahead lies on the facing line at (0,0,3); Aside at (2.5,0,1) is about 68 degrees off
            // it, so Ahead wins despite Aside's being nearer.
            ahead = Level.Human("Ahead", new Vector3(0, 0, 3), Exit());
            aside = Level.Human("Aside", new Vector3(2.5f, 0, 1), Exit());
        });
        SelectHuman select = Find<SelectHuman>();
        ParticleSystem marker = Field<ParticleSystem>(select, "effectSelected");
        Run(1);
        Assert.Same(Field<Sentry_DoppleRef>(ahead, "dopRef"), select.GetCurrent());
        Assert.True(marker.isPlaying);
        // The selection marker sits one unit above the chosen human's position.
        Assert.True(Vector3.Distance(ahead.transform.position + Vector3.up, marker.transform.position) < 0.1f);
        // Disabling the chosen human makes the selection move to the next candidate within two
        // frames, and with nobody left it becomes null and the marker stops.
        ahead.gameObject.SetActive(false);
        Run(2);
        Assert.Same(Field<Sentry_DoppleRef>(aside, "dopRef"), select.GetCurrent());
        aside.gameObject.SetActive(false);
        Run(2);
        Assert.Null(select.GetCurrent());
        Assert.False(marker.isPlaying);
    }

    [Fact] // on raised ground, the selection's angle and the bystanders' turns stay flat
    public void OnRaisedGroundSelectionAndTurningIgnoreTheHeight()
    {
        Sentry_Agent near = null;
        Host.Load(() =>
        {
            // Player and humans stand at height 3 on a platform whose top is at 2.5 + 0.5 = 3.
            Player = Level.Core(new Vector3(0, 3, 0));
            Level.Block("Platform", new Vector3(0, 2.5f, 0), new Vector3(20, 1, 20));
            // Near at (0.5,3,1) is about 27 degrees off the facing and Wide at (2.4,3,3) about 39,
            // measured flat; Near must be chosen.
            near = Level.Human("Near", new Vector3(0.5f, 3, 1), Exit(), 0);
            Level.Human("Wide", new Vector3(2.4f, 3, 3), Exit(), 0);
        });
        Run(60);
        Assert.Same(Field<Sentry_DoppleRef>(near, "dopRef"), Find<SelectHuman>().GetCurrent());
        // A human turning toward something keeps its forward vector level, with no vertical part
        // to two places.
        Assert.Equal(0f, near.transform.forward.y, 2);
    }

    [Fact]
    public void ThePlayerIsLitInsideALightAreaAndShadedOutside()
    {
        // The lit box is centred at (0,1,6) with size 4, spanning z 4 to 8, so the player at the
        // origin starts outside it.
        Scene(() => Level.LitArea(new Vector3(0, 1, 6), new Vector3(4, 4, 4)));
        PlayerVisable vis = Player.GetComponent<PlayerVisable>();
        Material skin = Field<SkinnedMeshRenderer>(vis, "rend").material;
        Assert.False(vis.inLight);
        Assert.True(Field<ParticleSystem>(vis, "shadowVisual").isPlaying);
        // Outside light the skin colour's red channel is 0.5 and the shadow particles play; inside
        // it is 1 and the emission colour is raised too.
        Assert.Equal(0.5f, skin.GetColor("_Color").r);
        Player.transform.position = new Vector3(0, 0, 6);
        Run(1);
        Assert.True(vis.inLight);
        Assert.False(Field<ParticleSystem>(vis, "shadowVisual").isPlaying);
        Assert.Equal(1f, skin.GetColor("_Color").r);
        Assert.Equal(1f, skin.GetColor("_EmissionColor").r);
    }

    [Fact]
    public void ABystanderWalksToItsIdlePointWaitsAndMovesOn()
    {
        Sentry_Agent alice = null;
        Scene(() => alice = Level.Human("Alice", new Vector3(0, 0, 10), Exit()));
        Sentry_IdlePoint idle = Field<Sentry_IdlePoint>(alice, "idlePoint");
        // Within 60 frames Alice reaches (-1,0,10) and her animator is set to Idle; after another
        // 150 the idle point itself has moved to (1,0,10), and 110 frames later she stands there.
        Run(60);
        Assert.Equal(new Vector3(-1, 0, 10), alice.transform.position);
        Assert.True(Field<Animator>(alice, "anim").GetBool("Idle"));
        Run(150);
        Assert.Equal(new Vector3(1, 0, 10), idle.transform.position);
        Run(110);
        Assert.Equal(new Vector3(1, 0, 10), alice.transform.position);
    }

    [Fact]
    public void ALitPlayerInViewFrightensABystander()
    {
        Sentry_Agent alice = null;
        Scene(() =>
        {
            // The light spans z 2 to 8 and x -4 to 4, so the player at (0,0,4) is lit while Alice
            // at z = 8 looks on.
            Level.LitArea(new Vector3(0, 1, 5), new Vector3(8, 4, 6));
            alice = Level.Human("Alice", new Vector3(0, 0, 8), Exit(), 0);
        });
        Player.transform.position = new Vector3(0, 0, 4);
        // Detection is gradual: "?" after 10 frames, then "AHH!" after 60 more, when fright adds
        // 12 to the panic meter.
        Run(10);
        Assert.Equal("?", Says(alice));
        Run(60);
        Assert.Equal("AHH!", Says(alice));
        Assert.Equal(12f, Panic);
        Assert.True(Field<Animator>(alice, "anim").GetBool("Fright"));
        // Leaving to z = -8 takes the player out of the light and view; 150 frames later Alice's
        // prompt is empty and she is back to Idle.
        Player.transform.position = new Vector3(0, 0, -8);
        Run(150);
        Assert.Equal("", Says(alice));
        Assert.Equal("Idle", Mode(alice));
    }

    [Fact]
    public void SightNeedsLightAndLosingItCalmsTheBystander()
    {
        Sentry_Agent alice = null;
        GameObject lit = null;
        Scene(() =>
        {
            lit = Level.LitArea(new Vector3(0, 1, 5), new Vector3(8, 4, 6));
            alice = Level.Human("Alice", new Vector3(0, 0, 8), Exit(), 0);
        });
        Player.transform.position = new Vector3(0, 0, 4);
        Run(30);
        Assert.Equal("Detecting", Mode(alice));
        Player.transform.position = new Vector3(0, 0, -8);
        // Sight lost before fright completes leaves the panic meter at 0.
        Run(60);
        Assert.Equal("Idle", Mode(alice));
        Assert.Equal(0f, Panic);

        // With the light disabled the same spot no longer counts as seen, so Alice stays Idle.
        lit.SetActive(false);
        Player.transform.position = new Vector3(0, 0, 4);
        Run(30);
        Assert.Equal("Idle", Mode(alice));
        Assert.False(Field<Sentry_Sight>(alice, "sentrySences").playerInSight);
    }

    [Fact]
    public void SightNeedsTheViewConeAndAClearLine()
    {
        Sentry_Agent alice = null;
        Scene(() =>
        {
            Level.LitArea(new Vector3(0, 1, 8), new Vector3(16, 4, 16));
            alice = Level.Human("Alice", new Vector3(0, 0, 8), Exit(), 0);
            Level.Block("Wall", new Vector3(0, 1, 6), new Vector3(4, 2, 0.3f));
        });
        // At z = 11 the player is lit but behind Alice at z = 8, outside her view cone, so she
        // stays Idle.
        Player.transform.position = new Vector3(0, 0, 11);
        Run(30);
        Assert.True(Player.GetComponent<PlayerVisable>().inLight);
        Assert.Equal("Idle", Mode(alice));
        // At z = 4 the wall at z = 6 lies between them, blocking the line of sight.
        Player.transform.position = new Vector3(0, 0, 4);
        Run(30);
        Assert.Equal("Idle", Mode(alice));
        Assert.Equal("", Says(alice));
        // The wall staying in the sight sphere too leaves the player in the area.
        Assert.True(Field<Sentry_Sight>(alice, "sentrySences").playerInArea);
    }

    [Fact]
    public void OnlyTheHumanWhoseFormIsWornSeesTheDisguise()
    {
        Sentry_Agent alice = null, bob = null;
        Scene(() =>
        {
            Level.LitArea(new Vector3(0, 1, 5), new Vector3(12, 4, 6));
            // Alice at 3.5 ahead is selected in the first frame, so the disguise copies her; Bob,
            // five units to the side, sees a stranger's form he does not react to.
            alice = Level.Human("Alice", new Vector3(0, 0, 7.5f), Exit(), 0);
            bob = Level.Human("Bob", new Vector3(5, 0, 9), Exit(), 0);
        });
        Player.transform.position = new Vector3(0, 0, 4);
        Run(1);
        Run(1, "Dopple");
        Run(80);
        Assert.Equal("ME?!", Says(alice));
        // Recognising her own face adds 22 to the meter and shows "ME?!".
        Assert.Equal(22f, Panic);
        Assert.Equal("Idle", Mode(bob));
    }

    [Fact]
    public void ABystanderWalksToAPointOfInterestObservesThenGoesBack()
    {
        Sentry_Agent alice = null;
        AI_IntrestPoint noise = null;
        Scene(() =>
        {
            alice = Level.Human("Alice", new Vector3(0, 0, 10), Exit());
            // The noise is 6 units from Alice, inside its range of 8, so starting it sends her
            // over.
            noise = Level.Noise("Noise", new Vector3(6, 0, 10), 8);
        });
        noise.IntractStart();
        RunUntil(() => Says(alice) == "What?");
        // She has moved past x = 2 toward the noise by the time she says "What?"; 260 frames later
        // she has finished observing and is Idle again.
        Assert.True(alice.transform.position.x > 2);
        Assert.Equal("POIObserve", Mode(alice));
        Run(260);
        Assert.Equal("", Says(alice));
        Assert.Equal("Idle", Mode(alice));
    }

    [Fact]
    public void AFaintedHumanIsFoundReportedAndVanishes()
    {
        Sentry_Agent alice = null, bob = null;
        GameObject wall = null;
        Scene(() =>
        {
            alice = Level.Human("Alice", new Vector3(0, 0, 3), Exit());
            // Bob starts disabled so nobody can see the body until he is enabled behind the wall.
            bob = Level.Human("Bob", new Vector3(4, 0, 8), Exit(), 0);
            bob.gameObject.SetActive(false);
            // The wall spans x 0.5 to 3.5 at z = 5, crossing the line from Bob at (4,0,8) to Alice
            // at (0,0,3).
            wall = Level.Block("Wall", new Vector3(2, 1, 5), new Vector3(3, 2, 0.3f));
        });
        Run(1, "Teleport");
        Player.transform.position = new Vector3(-8, 0, 0);
        GameObject signal = Field<Faint_Signal>(alice, "faintSignal").gameObject;
        Assert.True(signal.activeSelf);
        // Fainting Alice raises panic to 32 and activates her faint signal.
        Assert.Equal(32f, Panic);
        Run(160);
        bob.gameObject.SetActive(true);
        Run(30);
        Assert.True(signal.activeSelf);
        wall.SetActive(false);
        // Once the wall is removed Bob reports with "999"; the report adds 55, taking the meter
        // from 32 to 87, and turns the signal off.
        RunUntil(() => Says(bob) == "999");
        Assert.Equal("A fainted body was found!!", Shown);
        Assert.False(signal.activeSelf);
        Assert.Equal(87f, Panic);
        // 210 frames after the report Alice's object is inactive and Bob is Idle.
        Run(210);
        Assert.False(alice.gameObject.activeSelf);
        Assert.Equal("Idle", Mode(bob));
    }

    [Fact] // a human who faints during the call stays down
    public void AHumanWhoFaintsDuringTheCallStaysDown()
    {
        Sentry_Agent bob = null;
        Scene(() =>
        {
            Level.Human("Alice", new Vector3(0, 0, 3), Exit());
            bob = Level.Human("Bob", new Vector3(4, 0, 8), Exit(), 0);
        });
        Run(1, "Teleport");
        RunUntil(() => Says(bob) == "999");
        // The player moves within two units of Bob while he is calling, and two frames let him
        // become the selection.
        Player.transform.position = new Vector3(4, 0, 6);
        Run(2);
        Run(1, "Teleport");
        Assert.True(bob.fainted);
        // Even after 250 frames the fainted caller stays in Faint with an empty prompt instead of
        // returning to the call.
        Run(250);
        Assert.Equal("Faint", Mode(bob));
        Assert.Equal("", Says(bob));
    }

    [Fact]
    public void FinalPanicSendsEveryoneFleeingAndEndsThePanicMeter()
    {
        // Counts GameFailed_End events raised from here on; the last assertion expects none.
        Func<int> failed = Count("GameFailed_End");
        Sentry_Agent alice = null;
        Scene(() => alice = Level.Human("Alice", new Vector3(0, 0, 10), Exit()));
        PanicMeter panic = Find<PanicMeter>();
        // The final panic resets the meter from 50 to 0.
        panic.AddPaincOneShot(50);
        EventManager.TriggerEvent("FinalPanic");
        Assert.Equal(0f, Panic);
        Vector3 goal = alice.GetComponent<NavMeshAgent>().destination;
        // The flight goal is on the street's depth, z = -30, with x limited to -32 to 31.
        Assert.Equal(-30f, goal.z, 3);
        Assert.InRange(goal.x, -32f, 31f);
        Assert.True(Field<Animator>(alice, "anim").GetBool("Panic"));
        Run(50);
        Assert.True(alice.transform.position.z < 9.5f);
        // A huge later addition raises no failure, so the meter no longer acts after the final
        // panic.
        panic.AddPainc(10000);
        Run(10);
        Assert.Equal(0, failed());
    }

    [Fact]
    public void TheGuardGoesToANoiseSearchesAndReturnsToItsPost()
    {
        PatrollerAI guard = null;
        AI_IntrestPoint noise = null;
        Scene(() =>
        {
            guard = Level.Guard(new Vector3(8, 0, 10), Player.transform);
            // The noise at (8,0,4) sends the guard to its position point at (6,0,4) instead of its
            // own spot.
            noise = Level.Noise("Noise", new Vector3(8, 0, 4), 8).Set("positionPoint", Level.Obj("Spot", new Vector3(6, 0, 4)).transform);
        });
        Run(10);
        // Ten frames without a noise leave the guard exactly at its post.
        Assert.Equal(new Vector3(8, 0, 10), guard.transform.position);
        noise.IntractStart();
        // Two frames after the noise starts the guard shows "!"; on arrival within one unit of the
        // spot it shows "?", then searches until Idle and returns to within 0.5 of its post after
        // 200 more frames.
        Run(2);
        Assert.Equal("!", Says(guard));
        RunUntil(() => Says(guard) == "?");
        Assert.True(Vector3.Distance(new Vector3(6, 0, 4), guard.transform.position) < 1);
        RunUntil(() => Mode(guard) == "Idle");
        Run(200);
        Assert.True(Vector3.Distance(new Vector3(8, 0, 10), guard.transform.position) <= 0.5f);

        // A noise within its stopping distance: it is there already, searches and goes back.
        Level.Noise("Creak", guard.transform.position + Vector3.right * 0.2f, 8).IntractStart();
        RunUntil(() => Says(guard) == "?");
        RunUntil(() => Mode(guard) == "Idle");
    }

    [Fact]
    public void TheGuardFacesAPlayerInViewThenSearchesTheLastSeenSpot()
    {
        PatrollerAI guard = null;
        Scene(() =>
        {
            guard = Level.Guard(new Vector3(0, 0, 5), Player.transform);
            // The player starts at z = 8, behind the guard at z = 5, and stays unseen for five
            // frames.
            Player.transform.position = new Vector3(0, 0, 8);
        });
        Run(5);
        Assert.Equal("Idle", Mode(guard));
        // Moving in front of the guard puts it into Attack within five frames, with AttackMode set
        // on its animator.
        Player.transform.position = Vector3.zero;
        Run(5);
        Assert.Equal("Attack", Mode(guard));
        Animator anim = Field<Animator>(guard, "anim");
        Assert.True(anim.GetBool("AttackMode"));
        // Walks left until the guard loses sight, keeping the last seen position.
        RunUntil(() => !Field<bool>(guard, "playerSighted"), 100, "Horizontal=-1");
        Vector3 lastSeen = Player.transform.position;
        // Losing sight does not end Attack at once: it still holds after 40 frames, then within 20
        // more the guard switches to Search and aims at the last seen spot.
        Run(40);
        Assert.Equal("Attack", Mode(guard));
        RunUntil(() => Mode(guard) == "Search", 20);
        Assert.False(anim.GetBool("AttackMode"));
        Assert.True(Vector3.Distance(lastSeen, guard.GetComponent<NavMeshAgent>().destination) < 0.2f);
    }

    [Fact]
    public void PanicAddsOneShotsWithALeewayPerSecondAmountsAndFailsOnce()
    {
        Func<int> failed = Count("GameFailed_End");
        Scene();
        PanicMeter panic = Find<PanicMeter>();
        // A second one-shot right after the first is ignored: two additions of 30 leave the meter
        // at 30.
        panic.AddPaincOneShot(30);
        panic.AddPaincOneShot(30);
        Assert.Equal(30f, Panic);
        Run(10);
        // The displayed slider lies between 10 and 29 after 10 frames, below the meter's 30.
        Assert.InRange(Level.PanicSlider.value, 10f, 29f);
        Run(150);
        // After 150 frames the leeway has passed, so a new one-shot adds its full 30, reaching 60.
        panic.AddPaincOneShot(30);
        Assert.Equal(60f, Panic);
        // A per-second amount of 50 raises the meter by about one in a single call, from 60 to 61.
        panic.AddPainc(50);
        Assert.Equal(61f, Panic, 3);
        Run(160);
        // A 45 one-shot takes the meter over its top: the game fails exactly once and the meter
        // reads 100.
        panic.AddPaincOneShot(45);
        Run(10);
        Assert.Equal(1, failed());
        Assert.Equal(100f, Panic);
    }
}
