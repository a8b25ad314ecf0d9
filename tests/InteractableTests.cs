using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class InteractableTests : GameTest
{
    void Use()
    {
        Run(1, "VampOne");
        Run(1);
    }

    [Fact]
    public void RelaysRaiseTheirEventRunEveryTargetAndSetUsableOnAll()
    {
        Door door = null;
        IntractReciver a = null, b = null, relay = null;
        Scene(() =>
        {
            door = Level.EventDoor(new Vector3(8, 1, 8), "Unlock");
            a = Level.Switch("A", new Vector3(8, 0.5f, 0), "");
            b = Level.Switch("B", new Vector3(9, 0.5f, 0), "");
            a.usable = b.usable = false;
            Action enable = Level.Obj("Enable", Vector3.zero).AddComponent<EnableMutiple>().Set("setToo", true).Set("targetList", new Intractable[] { a, b });
            TriggerMutiple all = Level.Obj("All", Vector3.zero).AddComponent<TriggerMutiple>().Set("targetList", new Action[] { Level.Prompt("Hint", "Relayed"), enable });
            relay = Level.Switch("Relay", new Vector3(0, 0.5f, 1.2f), "Unlock").Set("targetObject", all).Set("Oneshot", true);
        });
        Use();
        Assert.False(Field<bool>(door, "doorLock"));
        Assert.Equal("Relayed", Shown);
        Assert.True(a.usable && b.usable);
        Assert.False(relay.CheckValid());
        Run(1);
        Assert.Null(Highlighted);
    }

    [Fact]
    public void TheLockedDoorUsesUpAHeldKeyAndOpens()
    {
        Pickupable key = null;
        BasicDoor door = null;
        Scene(() =>
        {
            key = Level.Key(new Vector3(0, 0.15f, 1));
            door = Level.LockedDoor(new Vector3(0, 1, 1.6f), Level.Prompt("Opened", "The door opens"));
        });
        Use();
        Run(1);
        Assert.Equal("Locked Door", Highlighted);
        Use();
        Assert.False(key.gameObject.activeSelf);
        Assert.Equal(-1, Player.GetComponent<Player_Inv>().findObjectID("Key"));
        Animator anim = Field<Animator>(door, "anim");
        Assert.True(anim.GetBool("Open"));
        Assert.Equal("Unlocked", Field<AudioSource>(door, "doorLock").clip.name);
        Assert.True(Field<AudioSource>(door, "doorAudio").isPlaying);
        Assert.Equal("The door opens", Shown);
        Collider col = door.GetComponent<Collider>();
        Assert.False(col.enabled);
        Run(10);
        Assert.True(col.enabled);

        Use();
        Assert.False(anim.GetBool("Open"));
    }

    [Fact]
    public void WithoutAKeyTheLockedDoorOnlyRattles()
    {
        BasicDoor door = null;
        Scene(() => door = Level.LockedDoor(new Vector3(0, 1, 1.3f), null));
        Use();
        AudioSource rattle = Field<AudioSource>(door, "doorLock");
        Assert.Equal("Locked", rattle.clip.name);
        Assert.True(rattle.isPlaying);
        Assert.False(Field<Animator>(door, "anim").GetBool("Open"));
        Assert.True(Field<bool>(door, "locked"));
    }

    [Fact]
    public void TheEventDoorIgnoresUseUntilItsEventThenSwings()
    {
        Door door = null;
        Scene(() => door = Level.EventDoor(new Vector3(0, 1, 1.3f), "Unlock"));
        Transform leaf = Field<Transform>(door, "doorObj");
        Use();
        Assert.True(Near(Vector3.forward, leaf.forward));
        EventManager.TriggerEvent("Unlock");
        Use();
        Assert.True(Near(Vector3.right, leaf.forward));
        Use();
        Assert.True(Near(Vector3.forward, leaf.forward));
    }

    [Fact]
    public void TheGrateOpensOnce()
    {
        Grate grate = null;
        Scene(() => grate = Level.Grate(new Vector3(0, 0.1f, 1.2f)));
        Run(1);
        Assert.Equal("Grate", Highlighted);
        Use();
        Assert.True(Field<AudioSource>(grate, "TriggerNoise").isPlaying);
        Assert.False(Field<GameObject>(grate, "GrateObject").activeSelf);
        Assert.True(Field<GameObject>(grate, "knockedDown").activeSelf);
        Assert.False(grate.CheckValid());
    }

    [Fact]
    public void HoldingPushMovesTheCrateWithTheWalkWhileThePlayerKeepsFacing()
    {
        Pushable crate = null;
        Scene(() => crate = Level.Crate(new Vector3(0, 0.6f, 1.2f)));
        Player_Drag drag = Player.GetComponent<Player_Drag>();
        Assert.Same(crate, Field<Pushable>(drag, "targetObject"));
        Run(2, "Push");
        Run(20, "Push", "Horizontal=1");
        Assert.True(crate.transform.position.x > 0.7f);
        Assert.True(Near(Vector3.forward, Player.transform.forward));
        AudioSource scrape = Player.GetComponent<AudioSource>();
        Assert.True(scrape.isPlaying);

        Run(1);
        Assert.False(scrape.isPlaying);
        float x = crate.transform.position.x;
        Run(10, "Horizontal=1");
        Assert.Equal(x, crate.transform.position.x);
    }

    [Fact]
    public void DraggingABodyEmptiesTheHandsAndPullsItWithTheMove()
    {
        Dragable body = null;
        Pickupable key = null;
        Scene(() =>
        {
            body = Level.Body(new Vector3(0, 0.2f, 1.3f));
            key = Level.Key(new Vector3(6, 0.15f, 6));
        });
        Player.GetComponent<Player_Inv>().StoreObject(key);
        Run(1, "VampOne");
        Assert.Null(key.transform.parent);
        Run(20, "VampOne", "Vertical=-1");
        Assert.True(body.transform.position.z < 1);
        AudioSource scrape = Field<AudioSource>(Player.GetComponent<DragObject>(), "audio");
        Assert.True(scrape.isPlaying);
        Assert.Equal(1f, scrape.volume, 3);
        Run(1);
        Assert.False(scrape.isPlaying);
    }

    [Fact]
    public void GrabLatchesTheBodyAheadAndPushesItWithTheMove()
    {
        Pushable crate = null;
        Scene(() => crate = Level.Crate(new Vector3(0, 0.6f, 1.3f)));
        SpringJoint joint = Player.GetComponent<SpringJoint>();
        Run(1, "Grab");
        Assert.Same(crate.GetComponent<Rigidbody>(), joint.connectedBody);
        Run(30, "Grab", "Vertical=1");
        Assert.True(crate.transform.position.z > 1.5f);
        Run(1);
        Assert.Null(joint.connectedBody);
    }

    [Fact]
    public void PowerRechargesBelowItsLimitDrainsChargesAndReportsRunningDry()
    {
        Func<int> drained = Count("PowerDrained");
        Scene();
        PowerManager power = Find<PowerManager>().Set("power", 10f);
        Run(25);
        Assert.Equal(12f, Power, 1);
        Assert.Equal(Power, Level.PowerSlider.value, 0);
        for (int i = 0; i < 10; i++)
        {
            power.DrainPower(-10);
            Run(1);
        }
        Assert.Equal(10f, Power, 1);
        power.ChargePower(50);
        Assert.Equal(11f, Power, 1);
        Assert.Equal(1, power.charging);

        power.DrainPowerOneShot(-30);
        Run(1);
        Assert.Equal(1, drained());
        Assert.True(Field<AudioSource>(power, "audio").isPlaying);
        Assert.Equal(-5f, Level.PowerSlider.value);
    }

    [Fact]
    public void TheChargeSpotChargesWhileHeldWithinRange()
    {
        ChargeSpot spot = null;
        Scene(() => spot = Level.ChargeSpot(new Vector3(0, 0.5f, 1.3f)));
        Find<PowerManager>().Set("power", 50f);
        Run(1, "VampOne");
        Run(10, "VampOne");
        Assert.True(Power > 52);
        Material mat = spot.GetComponent<MeshRenderer>().material;
        Assert.True(mat.GetColor("_EmissionColor").b < 1);
        Assert.True(Field<AudioSource>(spot, "audio").isPlaying);

        IntractReciver next = Level.QuickLight(new Vector3(0, 1, -4.8f), null).GetComponent<IntractReciver>().Set("Oneshot", true);
        Player.transform.position = new Vector3(0, 0, -6);
        Run(1, "VampOne");
        Assert.False(spot.IntractValid());
        Assert.False(Field<ParticleSystem>(spot, "eletricSparks").isPlaying);
        Assert.Equal(1f, mat.GetColor("_EmissionColor").b);
        // Still holding, the light now in reach was never started, so it is neither updated nor ended.
        float charged = Power;
        Run(5, "VampOne");
        Run(1);
        Assert.Equal(charged, Power);
        Assert.True(next.CheckValid());
    }

    [Fact]
    public void TheQuickLightDrainsPowerFlickersAndReemitsItsAction()
    {
        QuickP_Light light = null;
        Scene(() => light = Level.QuickLight(new Vector3(0, 1, 1.3f), Level.Prompt("Linked", "Flash!")));
        Material mat = light.GetComponent<MeshRenderer>().material;
        Find<PowerManager>().Set("power", 20f);
        Run(1, "VampOne");
        Assert.Equal(0f, mat.GetColor("_EmissionColor").g);
        Run(10, "VampOne");
        // 6 a second, with no passive recharge below its limit while the light drains.
        Assert.Equal(18.88f, Power, 2);
        Assert.True(Field<Light>(light, "lightAttached").intensity < 1);
        Assert.Equal("Flash!", Shown);
        Run(1);
        Assert.Equal(1f, mat.GetColor("_EmissionColor").g);
        Player.transform.position = new Vector3(0, 0, -6);
        Assert.False(light.IntractValid());
    }

    [Fact]
    public void TheLightSwitchDarkensTheRoomThenFlickersBack()
    {
        Func<int> away = Count("AwayAudio");
        LightSwitch light = null;
        GameObject lit = null;
        Scene(() =>
        {
            lit = Level.LitArea(new Vector3(0, 1, 8), new Vector3(4, 4, 4));
            light = Level.LightSwitch(new Vector3(0, 1, 1.3f), lit);
        });
        GameObject shadow = Field<GameObject>(light, "shadowProjector");
        Use();
        Assert.False(lit.activeSelf);
        Assert.True(shadow.activeSelf);
        Assert.Equal(1, away());
        Run(215);
        Assert.NotEqual(0f, shadow.transform.localPosition.z);
        Assert.True(shadow.activeSelf);
        Run(40);
        Assert.True(lit.activeSelf);
        Assert.False(shadow.activeSelf);
    }

    [Fact]
    public void TheJukeBoxDistortsForItsTimeAndPicksSnapshotsByMode()
    {
        QuickP_Light linked = null;
        JukeBox box = null;
        Scene(() =>
        {
            linked = Level.QuickLight(new Vector3(6, 1, 6), null);
            box = Level.JukeBox(new Vector3(0, 0.75f, 1.4f), linked);
        });
        Use();
        Run(5);
        Assert.Equal("Distort", AudioMixerSnapshot.current.name);
        Assert.True(Field<ParticleSystem>(box, "smoke").isPlaying);
        Assert.True(Power < 100);
        EventManager.TriggerEvent("Player_CutsceneMode");
        Assert.Equal("Cutscene", AudioMixerSnapshot.current.name);
        EventManager.TriggerEvent("Player_PlayMode");
        Assert.Equal("Distort", AudioMixerSnapshot.current.name);

        Run(250);
        Assert.Equal("Default", AudioMixerSnapshot.current.name);
        Assert.False(Field<ParticleSystem>(box, "smoke").isPlaying);
        Assert.Equal(Color.white.g, linked.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g);
        EventManager.TriggerEvent("AwayAudio");
        Assert.Equal("Cutscene", AudioMixerSnapshot.current.name);
        EventManager.TriggerEvent("Player_PlayMode");
        Assert.Equal("Default", AudioMixerSnapshot.current.name);
    }

    [Fact]
    public void TheWashingMachineRumblesForItsTime()
    {
        WashingMachine wash = null;
        Scene(() => wash = Level.WashingMachine(new Vector3(0, 0.5f, 1.5f), Level.Prompt("Linked", "Rumble")));
        Use();
        AudioSource audio = Field<AudioSource>(wash, "audio");
        Assert.True(Field<ParticleSystem>(wash, "smoke").isPlaying);
        Assert.True(audio.isPlaying && audio.loop);
        Assert.Equal("Rumble", Shown);
        Run(250);
        Assert.False(Field<ParticleSystem>(wash, "smoke").isPlaying);
        Assert.False(audio.loop);
    }

    [Fact]
    public void SpeakersBeatBounceablesAndPulseHarderInUse()
    {
        Speakers speakers = null;
        Bounceable can = null;
        Scene(() =>
        {
            speakers = Level.Speakers(new Vector3(0, 0.75f, 3));
            can = Level.Bounceable("Can", new Vector3(1.5f, 0.25f, 3));
            Level.Switch("Remote", new Vector3(0, 0.5f, 1.2f), "").Set("targetObject", speakers);
        });
        Assert.True(Field<AudioSource>(speakers, "passiveBeat").isPlaying);
        Assert.Equal(-0.8f, Field<Vector2>(speakers, "visualPoint").y, 3);
        Run(10);
        Assert.True(can.transform.position.x > 1.5f);
        Assert.True(Field<Vector2>(speakers, "visualPoint").y < -0.8f);
        Assert.Equal(Field<Vector2>(speakers, "visualPoint").y, Field<AnimateTexture>(speakers, "effectVisual").GetComponent<MeshRenderer>().material.mainTextureOffset.y);

        ChromaticAberration chrome = Field<PostProcessProfile>(speakers, "profile").GetSetting<ChromaticAberration>();
        Rigidbody body = can.GetComponent<Rigidbody>();
        Run(1, "VampOne");
        body.velocity = Vector3.zero;
        Run(25, "VampOne");
        Assert.True(body.velocity.x > 0);
        Assert.True(Field<AudioSource>(speakers, "activeBeat").isPlaying);
        Assert.InRange(chrome.intensity.value, 0.01f, 1f);
        Run(1);
        Assert.Equal(0f, chrome.intensity.value);
    }

    [Fact]
    public void APromptShowsForItsTimeThenRaisesItsFollowUp()
    {
        Func<int> after = Count("After");
        Scene();
        Find<PromptManager>().NewPrompt("Hello", 1, "After");
        Run(50);
        Assert.Equal("Hello", Shown);
        Run(11);
        Assert.Equal("", Shown);
        Assert.Equal(0, after());
        Run(10);
        Assert.Equal(1, after());
    }

    [Fact]
    public void ANewPromptReplacesTheRunningOne()
    {
        Func<int> after = Count("After");
        Scene();
        PromptManager prompts = Find<PromptManager>();
        prompts.NewPrompt("First", 1, "After");
        Run(25);
        prompts.NewPrompt("Second", 1);
        Run(50);
        Assert.Equal("Second", Shown);
        Run(20);
        Assert.Equal("", Shown);
        Assert.Equal(0, after());
    }

    [Fact] // a follow-up that starts the next prompt keeps that prompt's own follow-up
    public void AFollowUpCanStartTheNextPromptOfAChain()
    {
        Func<int> done = Count("Done");
        Scene(() => Level.Prompt("Second", "Part two", "Next", "Done", 0.2f));
        Find<PromptManager>().NewPrompt("Part one", 0.2f, "Next");
        Run(35);
        Assert.Equal("Part two", Shown);
        Run(35);
        Assert.Equal(1, done());
    }

    [Fact]
    public void AOneShotPromptShowsOnce()
    {
        Scene(() => Level.Switch("Sign", new Vector3(0, 0.5f, 1.2f), "").Set("targetObject", Level.Prompt("Sign Text", "Read me", time: 0.5f).Set("oneShot", true)));
        Use();
        Assert.Equal("Read me", Shown);
        Run(50);
        Assert.Equal("", Shown);
        Use();
        Run(15);
        Assert.Equal("", Shown);
    }

    [Fact]
    public void PromptsAlsoComeFromTriggersTimersAndEventOpenedTriggers()
    {
        Scene(() =>
        {
            Level.Prompt("Timer", "Time is up", time: 0.2f).Set("autoTrigger", 0.5f);
            Level.Zone("Near", "Entered", new Vector3(0, 1, 2), new Vector3(4, 2, 1));
            Level.Zone("Gate", "Gate opened", new Vector3(0, 1, -2), new Vector3(4, 2, 1), "OpenGate");
        });
        Run(30);
        Assert.Equal("Time is up", Shown);
        Run(20, "Vertical=1");
        Assert.Equal("Entered", Shown);
        Run(50, "Vertical=-1");
        Assert.Equal("Entered", Level.PromptText.text);
        EventManager.TriggerEvent("OpenGate");
        Run(20, "Vertical=1");
        Run(20, "Vertical=-1");
        Assert.Equal("Gate opened", Shown);
    }

    [Fact]
    public void TheWindowMovesThePlayerAndSnapsTheCamera()
    {
        Func<int> moved = Count("PlayerTeleportedArea");
        Scene(() => Level.Window(new Vector3(0, 1, 1.2f), new Vector3(10, 0, 20)));
        Run(1, "VampOne");
        Assert.Equal(new Vector3(10, 0, 20), Player.transform.position);
        Assert.Equal(1, moved());
        Assert.Equal(Player.transform.position, Find<NewCameraBird>().transform.position);
    }
}
