/*
 * Covers the player character: the named event bus, movement modes and jumping, cutscene pauses,
 * the hand's choice and use of interactables, carried items in both inventory components, and
 * prompts. Scenes are built with level helpers, frames are run with named input axes or buttons,
 * and private state is read by field name. Several tests press a button for one run and then run
 * one without it, because pick-ups, uses and releases are checked on the frame after the press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests : GameTest
{
    [Fact]
    public void NamedEventsReachTheirListenersUntilTheyStopListening()
    {
        Door door = null;
        // The door listens to the Unlock event; FinalPanic is raised in the same step to show that
        // unrelated listeners such as the panic meter also react, taking it from 40 to 0.
        Scene(() => door = Level.EventDoor(new Vector3(0, 1, 3), "Unlock"));
        Find<PanicMeter>().AddPaincOneShot(40);
        EventManager.TriggerEvent("Unlock");
        EventManager.TriggerEvent("FinalPanic");
        Assert.False(Field<bool>(door, "doorLock"));
        Assert.Equal(0, Field<float>(Find<PanicMeter>(), "power"));

        // Relocks the door and disables its component; the next Unlock must not reach it, so a
        // disabled listener no longer receives events.
        door.Set("doorLock", true).enabled = false;
        EventManager.TriggerEvent("Unlock");
        Assert.True(Field<bool>(door, "doorLock"));
    }

    [Fact] // PromptManager clears its follow-up, and an empty name must fire nothing
    public void AnEmptyEventNameFiresNothing()
    {
        Scene(() => Level.Prompt("Listens To Nothing", "never shown"));
        // The prompt's time of 0.1 runs out during 30 frames, yet its text stays "plain" since the
        // follow-up with the empty event name fires nothing.
        Find<PromptManager>().NewPrompt("plain", 0.1f);
        Run(30);
        Assert.Equal("plain", Level.PromptText.text);
    }

    [Fact]
    public void PlayerScriptsTickEachFrameExceptInCutscenes()
    {
        Scene();
        Run(10, "Vertical=1");
        float z = Player.transform.position.z;
        Assert.True(z > 0.5f);
        // While the cutscene event holds, forward input leaves the player's depth exactly
        // unchanged; after play mode it moves again by more than half a unit.
        EventManager.TriggerEvent("Player_CutsceneMode");
        Run(10, "Vertical=1");
        Assert.Equal(z, Player.transform.position.z);
        EventManager.TriggerEvent("Player_PlayMode");
        Run(10, "Vertical=1");
        Assert.True(Player.transform.position.z > z + 0.5f);
    }

    [Fact]
    public void WalkFollowsTheCameraTurnsToTheMoveAndJumpsFromTheGround()
    {
        Scene();
        // Twenty-five frames of full right input take the player to about x = 2 on the ground,
        // facing right, with the animator's Speed at 1.
        Run(25, "Horizontal=1");
        Assert.Equal(2f, Player.transform.position.x, 1);
        Assert.Equal(0f, Player.transform.position.y, 2);
        Assert.True(Vector3.Distance(Vector3.right, Player.transform.forward) < 0.01f);
        Assert.Equal(1f, Anim.GetFloat("Speed"), 2);

        // Holding Jump for six frames lifts the player above 0.5; fifty frames later it is back on
        // the ground at height 0.
        Run(1, "Jump");
        Run(5, "Jump");
        float top = Player.transform.position.y;
        Assert.True(top > 0.5f);
        Run(50);
        Assert.Equal(0f, Player.transform.position.y, 2);
        Assert.True(Player.GetComponent<CharacterController>().isGrounded);

        // After turning the camera, one forward frame moves the player within one degree of the
        // camera's flattened forward.
        Run(3, "CameraX=1");
        Vector3 facing = Camera.main.transform.forward, from = Player.transform.position;
        facing.y = 0;
        Run(1, "Vertical=1");
        Assert.True(Vector3.Angle(facing, Player.transform.position - from) < 1);
    }

    [Fact] // a jump pressed in the air does nothing
    public void JumpWorksOnlyWhenGrounded()
    {
        Scene();
        Run(1, "Jump");
        Run(10);
        float rising = Player.transform.position.y;
        // A Jump pressed while rising gives no new boost: one frame later the height gains less
        // than 0.3.
        Run(1, "Jump");
        Run(1);
        Assert.True(Player.transform.position.y < rising + 0.3f);
        Run(60);
        Assert.Equal(0f, Player.transform.position.y, 2);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EachMovementModeMovesAndJumpsTheBody(int mode)
    {
        GameObject body = null;
        Host.Load(() =>
        {
            Level.Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
            GameObject cam = Level.Obj("Camera", new Vector3(0, 3, -5));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            body = Level.Obj("Body", new Vector3(0, 1, 0));
            // Mode 2 needs a CharacterController and the other two a Rigidbody with a box
            // collider, matching what each move type drives.
            if (mode == 2) body.AddComponent<CharacterController>();
            else
            {
                body.AddComponent<BoxCollider>();
                body.AddComponent<Rigidbody>();
            }
            Player_MoveTypes move = body.AddComponent<Player_MoveTypes>().Set("moveSpeed", 10f);
            // The move type enum is taken as the first non-public nested type of Player_MoveTypes
            // and built from the theory's integer.
            move.Set("type", Enum.ToObject(typeof(Player_MoveTypes).GetNestedTypes(System.Reflection.BindingFlags.NonPublic)[0], mode));
        });
        Run(30);
        // Thirty frames let the body settle on the floor before its resting height becomes the
        // baseline for the jump check.
        float restY = body.transform.position.y;
        Run(50, "Vertical=1");
        Assert.True(body.transform.position.z > 1, $"moved to {body.transform.position}");
        Run(1, "Jump");
        Run(5);
        Assert.True(body.transform.position.y > restY + 0.2f, $"jumped to {body.transform.position}");
    }

    [Fact]
    public void TheHandUsesTheInteractableMostInLineWithTheFacing()
    {
        ChargeSpot spot = null;
        Scene(() =>
        {
            // The charge spot at (0.1,0.5,1.3) is nearly straight ahead; the switch at
            // (0.7,0.5,1.2) is about 30 degrees off and the crate is farther, so the spot is
            // highlighted.
            spot = Level.ChargeSpot(new Vector3(0.1f, 0.5f, 1.3f));
            Level.Switch("Other", new Vector3(0.7f, 0.5f, 1.2f), "");
            Level.Crate(new Vector3(0, 0.6f, 2.1f));
        });
        // Starting from 50 power, holding the button on the spot charges above 55 within 25
        // frames; no highlight shows while using.
        Find<PowerManager>().Set("power", 50f);
        Run(1);
        Assert.Equal("Charge Spot", Highlighted);
        Animator anim = Anim;

        Run(1, "VampOne");
        Assert.True(Field<ParticleSystem>(spot, "eletricSparks").isPlaying);
        Assert.Null(Highlighted);
        Run(25, "VampOne");
        Assert.True(Power > 55);
        Assert.True(anim.GetBool("Charging"));

        // Releasing the button stops the sparks and clears the Charging flag.
        Run(1);
        Assert.False(Field<ParticleSystem>(spot, "eletricSparks").isPlaying);
        Assert.False(anim.GetBool("Charging"));
    }

    [Fact] // a scene's candidate list without a target, and a visual without a mesh
    public void TheHandsRescanAListWithoutATargetAndHighlightAVisualWithoutAMesh()
    {
        Transform marker = null;
        Host.Load(() =>
        {
            Player = Level.Core(Vector3.zero);
            IntractReciver bell = Level.Switch("Bell", new Vector3(0, 0.5f, 1.2f), "");
            marker = Level.Obj("Marker", new Vector3(0, 2, 1.2f)).transform;
            bell.Set("SelectionVisual", marker);
            Player.GetComponent<PlayerHand>().Set("targetList", new List<Intractable> { bell });
            Player.GetComponent<Player_Drag>().Set("targetList", new List<Pushable> { Level.Crate(new Vector3(0, 0.6f, 2.1f)) });
        });
        Run(2);
        Assert.Null(Highlighted);
        // The highlight display moves to the receiver's selection visual rather than to the
        // receiver itself.
        Assert.Equal(marker.position, Find<SelectedObjedDisplay>().transform.position);
        Assert.Equal("Crate", Object.FindObjectsOfType<SelectedObjedDisplay>()[1].GetComponent<MeshFilter>().mesh?.name);
    }

    [Fact] // holding the button on an event-only receiver
    public void HoldingOnAReceiverWithoutTargetKeepsItValid()
    {
        Func<int> raised = Count("Ping");
        IntractReciver bell = null;
        Scene(() => bell = Level.Switch("Bell", new Vector3(0, 0.5f, 1.2f), "Ping").Set("Oneshot", true));
        // Held for 21 frames, the one-shot receiver stays valid; releasing fires Ping once and
        // only then makes it invalid.
        Run(1, "VampOne");
        Run(20, "VampOne");
        Assert.True(bell.CheckValid());
        Run(1);
        Assert.Equal(1, raised());
        Assert.False(bell.CheckValid());
    }

    [Fact] // a use that starts a cutscene ends when play resumes
    public void AUseThatStartsACutsceneEndsWhenPlayResumes()
    {
        Pickupable key = null;
        Scene(() =>
        {
            Level.Switch("TV", new Vector3(0, 0.5f, 1.2f), "Player_CutsceneMode");
            key = Level.Key(new Vector3(5, 0.15f, 1.2f));
        });
        // Using the TV starts a cutscene; after play mode resumes, the hand can use another
        // target, and the key goes to the left hand.
        Run(1, "VampOne");
        Run(1);
        EventManager.TriggerEvent("Player_PlayMode");
        Player.transform.position = new Vector3(5, 0, 0);
        Run(1);
        Run(1, "VampOne");
        Assert.Equal("Hand L", key.transform.parent?.name);
    }

    [Fact]
    public void PickedUpItemsGoToTheFirstFreeHandAndDropByAxis()
    {
        Pickupable a = null, b = null;
        // The key at 1.1 is nearer and goes into Hand L first, becoming kinematic with its
        // collider off; the key at 1.6 then goes into Hand R.
        Scene(() => { a = Level.Key(new Vector3(0, 0.15f, 1.1f)); b = Level.Key(new Vector3(0, 0.15f, 1.6f)); });
        Run(1, "VampOne");
        Run(1);
        Assert.Equal("Hand L", a.transform.parent.name);
        Assert.True(a.GetComponent<Rigidbody>().isKinematic);
        Assert.False(a.GetComponent<Collider>().enabled);
        Run(1, "VampOne");
        Run(1);
        Assert.Equal("Hand R", b.transform.parent.name);

        // A positive drop axis drops the right-hand item and a negative one the left, restoring
        // collider and physics.
        Run(1, "DropInv=1");
        Assert.Null(b.transform.parent);
        Assert.True(b.GetComponent<Collider>().enabled);
        Assert.NotNull(a.transform.parent);
        Run(1, "DropInv=-1");
        Assert.Null(a.transform.parent);
        Assert.False(a.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void FullHandsRefuseAnotherItem()
    {
        Pickupable third = null;
        Scene(() =>
        {
            Level.Key(new Vector3(5, 0.15f, 5));
            Level.Key(new Vector3(6, 0.15f, 5));
            third = Level.Key(new Vector3(0, 0.15f, 1.1f));
        });
        Player_Inv inv = Player.GetComponent<Player_Inv>();
        // Both hands are filled directly through StoreObject, which must report success each time;
        // the third key must then stay on the ground with its collider on.
        foreach (Pickupable p in Object.FindObjectsOfType<Pickupable>().Where(p => p != third)) Assert.True(inv.StoreObject(p));
        Run(1, "VampOne");
        Assert.Null(third.transform.parent);
        Assert.True(third.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void TheStandaloneInventoryStoresDropsFindsTakesAndDestroys()
    {
        Pickupable[] keys = new Pickupable[2];
        Scene(() => { keys[0] = Level.Key(new Vector3(5, 0.15f, 5)); keys[1] = Level.Key(new Vector3(6, 0.15f, 5)); });
        PlayerInv inv = Player.GetComponent<PlayerInv>();
        Assert.True(inv.StoreObject(keys[0]));
        // Storing the first item shows the drop hint.
        Assert.Equal("DropBoth drops what you carry", Shown);
        Assert.True(inv.StoreObject(keys[1]));
        // DropBoth at -1 releases the second slot's key and at 1 the first slot's.
        Run(1, "DropBoth=-1");
        Assert.Null(keys[1].transform.parent);
        Assert.NotNull(keys[0].transform.parent);
        Run(1, "DropBoth=1");
        Assert.Null(keys[0].transform.parent);

        inv.StoreObject(keys[0]);
        inv.StoreObject(keys[1]);
        // findObjectID gives 0 for the Key in the first slot and -1 for an absent name.
        Assert.Equal(0, inv.findObjectID("Key"));
        Assert.Equal(-1, inv.findObjectID("Coin"));
        // TakeObj returns the first slot's transform and DestroyObj deactivates the second key;
        // with both slots emptied, Key is no longer found and storing again succeeds before
        // DropAll empties the inventory.
        Assert.Same(keys[0].transform, inv.TakeObj(0));
        inv.DestroyObj(1);
        Assert.False(keys[1].gameObject.activeSelf);
        Assert.Equal(-1, inv.findObjectID("Key"));
        Assert.True(inv.StoreObject(keys[0]));
        inv.DropAll();
        Assert.Null(keys[0].transform.parent);
    }
}
