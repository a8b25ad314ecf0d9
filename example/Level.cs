/*
 * Builds the game's two scenes in code, a level menu and the house, by creating GameObjects and
 * wiring their components with chained Set calls. Small factory methods each make one kind of
 * thing, such as a block, a switch, a door, a noise point, a bystander or a guard. Each returns
 * the component that others need to hold, so a scene method can pass one factory's result straight
 * into the next. The static prompts manager, PromptText and the two sliders are shared state. Core
 * fills them and Prompt and Zone read prompts, so Core has to run before either, as House does on
 * its first line.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The engine's scenes for this game, built in code: what the editor would hold, wired through the
/// components' serialized fields. Art is blank (empty meshes, materials and clips).
/// </summary>
public static class Level
{
    // Layers, as the project's layer settings would name them.
    public const int IgnoreRaycast = 2, PlayerLayer = 8, LightLayer = 9, AILayer = 10;
    /// <summary>
    /// Layer 0 is the engine's default layer, and every Block stays on it because Obj never sets a
    /// layer. A sight ray on EyeMask is therefore stopped by walls and floor and also hits the
    /// player. As numbers, EyeMask is 1 + 256 = 257, LightMask is 512 and AIMask is 1024.
    /// </summary>
    public static readonly LayerMask EyeMask = 1 << 0 | 1 << PlayerLayer, LightMask = 1 << LightLayer, AIMask = 1 << AILayer;

    /// <summary>
    /// Set to the build index by Menu (0) and House (1) while that scene is built, and only read
    /// outside this class.
    /// </summary>
    public static int Scene;
    /// <summary>
    /// Menu points it at the level info box that both buttons write to, and Core points it at the
    /// text the prompt manager shows, so it refers to the current scene's one text.
    /// </summary>
    public static Text PromptText;
    /// <summary>
    /// Filled only by Core, so both stay null in the menu scene.
    /// </summary>
    public static Slider PowerSlider, PanicSlider;

    public static GameObject Obj(string name, Vector3 position, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        // The parent is set before the position, so the position given is in world space. The
        // local rotation is reset afterwards because reparenting keeps the new object's world
        // rotation, while a local identity makes it turn with its parent instead.
        o.transform.parent = parent;
        o.transform.position = position;
        o.transform.localRotation = Quaternion.identity;
        return o;
    }

    /// <summary>A solid box with a blank mesh named after it, so a highlight shows its name.</summary>
    public static GameObject Block(string name, Vector3 position, Vector3 size)
    {
        GameObject o = Obj(name, position);
        // The box is centred on the object and no Rigidbody is added, so a block stays put unless
        // its caller adds one, as Key, Crate, Body and Bounceable do.
        o.AddComponent<BoxCollider>().size = size;
        o.AddComponent<MeshFilter>().mesh = new Mesh { name = name };
        o.AddComponent<MeshRenderer>();
        return o;
    }

    public static Collider Trigger(GameObject o, float radius)
    {
        // Returned as the base Collider so it can go straight into a field of that type, as
        // Sentry_Sight's col does in Human.
        SphereCollider c = o.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = true;
        return c;
    }

    public static AudioSource Sound(GameObject o)
    {
        // Each call adds one more AudioSource. Objects given Sound twice, such as a locked door, a
        // light switch or the player's body, therefore hold separate sources, and a GetComponent
        // lookup returns only the first.
        AudioSource a = o.AddComponent<AudioSource>();
        a.clip = new AudioClip();
        return a;
    }

    /// <summary>
    /// Each effect gets its own object, a child when a parent is given and a root otherwise.
    /// Human's faint effect therefore moves with the human, while Dopple's effect stays where it
    /// was made.
    /// </summary>
    public static ParticleSystem Effect(string name, Vector3 position, Transform parent = null) =>
        Obj(name, position, parent).AddComponent<ParticleSystem>();

    /// <summary>An Action reached by the player's hand through an IntractReciver on the same object.</summary>
    public static T Relay<T>(GameObject o) where T : Action, new()
    {
        // The IntractReciver added next targets this action on the same object and highlights the
        // object's own transform.
        T action = o.AddComponent<T>();
        o.AddComponent<IntractReciver>().Set("targetObject", action).Set("SelectionVisual", o.transform);
        return action;
    }

    public static IntractReciver Switch(string name, Vector3 position, string eventKey)
    {
        // A half-unit cube that raises eventKey when used. With an empty key it raises nothing,
        // since EventManager fires nothing for an empty name, so Speaker Remote and Fuse Box set
        // targetObject to a relay action instead.
        GameObject o = Block(name, position, new Vector3(0.5f, 0.5f, 0.5f));
        return o.AddComponent<IntractReciver>().Set("EventKey", eventKey).Set("SelectionVisual", o.transform);
    }

    /// <summary>
    /// The prompt sits at the origin with no collider of its own and reads the static prompts
    /// manager, so it must be built after Core. Prompts hand on by event name: in House, News
    /// listens on the TV switch's Player_CutsceneMode, and its EventAfter, NewsWeather, is
    /// Weather's key.
    /// </summary>
    public static PromptTrigger Prompt(string name, string text, string eventKey = "", string eventAfter = "", float time = 2) =>
        Obj(name, Vector3.zero).AddComponent<PromptTrigger>().Set("promptManager", prompts)
            .Set("promptText", text).Set("promptTime", time).Set("EventKey", eventKey).Set("EventAfter", eventAfter);

    /// <summary>
    /// Null until Core assigns it, so a Prompt or Zone made before that would be wired to no
    /// manager.
    /// </summary>
    static PromptManager prompts;

    /// <summary>A one-shot prompt shown when the player walks in; with an event, only once that event opens it.</summary>
    public static PromptTrigger Zone(string name, string text, Vector3 at, Vector3 size, string enableEvent = "")
    {
        GameObject o = Obj(name, at);
        // The built-in Ignore Raycast layer keeps raycasts from hitting this large trigger box.
        o.layer = IgnoreRaycast;
        BoxCollider c = o.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = true;
        // With an enable event, the box starts off and is handed to the PromptTrigger as trigCol
        // together with the event name. Without one, it is on from the start and trigCol stays
        // null. In House, Doorway has no event, so c.enabled is true and trigCol is null. Hall
        // gives UnlockBackDoor, so its box starts off and is passed on.
        c.enabled = enableEvent == "";
        return o.AddComponent<PromptTrigger>().Set("promptManager", prompts).Set("promptText", text).Set("oneShot", true)
            .Set("trigColEvent", enableEvent).Set("trigCol", c.enabled ? null : c);
    }

    /// <summary>The floor, the prompt, power and panic UI, the player and the camera rig; returns the player.</summary>
    public static GameObject Core(Vector3 start)
    {
        // The floor is centred half a unit down and is one unit high, so its top is at y = 0. At
        // 80 by 80 it spans -40 to 40 on x and z, which covers the street at z = -30 and the echo
        // block at (-12, 1, -12).
        Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(80, 1, 80));
        // Placed 7 units above the start and tagged so that lookups of the main camera by tag find
        // it. The rig built below moves it.
        GameObject cam = Obj("Main Camera", start + Vector3.up * 7);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        PromptText = Obj("Prompt Text", Vector3.zero).AddComponent<Text>();
        // One Text serves as both visualsText and promptText of the manager and is kept in
        // PromptText for reading from outside.
        prompts = Obj("Prompt", Vector3.zero).AddComponent<PromptManager>()
            .Set("visuals", Obj("Prompt Panel", Vector3.zero).AddComponent<Image>()).Set("visualsText", PromptText).Set("promptText", PromptText);
        PowerSlider = Obj("Power Slider", Vector3.zero).AddComponent<Slider>();
        GameObject power = Obj("Power", Vector3.zero);
        // PowerManager gets its own AudioSource on the Power object and writes to PowerSlider.
        power.AddComponent<PowerManager>().Set("powerDisplay", PowerSlider).Set("audio", Sound(power));
        PanicSlider = Obj("Panic Slider", Vector3.zero).AddComponent<Slider>();
        // The panic meter takes its slider through a field named powerDisplay and starts at 0.
        Obj("Panic", Vector3.zero).AddComponent<PanicMeter>().Set("powerDisplay", PanicSlider).Set("power", 0f);

        // The player is built before the rig because the rig needs the player's transform as its
        // target.
        GameObject player = Player(start);
        Obj("Camera Rig", start).AddComponent<NewCameraBird>()
            .Set("target", player.transform).Set("cameraObj", cam.transform).Set("forAngle", 180f);
        return player;
    }

    public static GameObject Player(Vector3 at)
    {
        GameObject p = Obj("Player", at);
        // Tagged Player so tag lookups find it, and put on PlayerLayer, which is one of the two
        // layers in EyeMask.
        p.tag = "Player";
        p.layer = PlayerLayer;
        // With a CharacterController's default height of 2, a centre 1 unit up puts the bottom of
        // the capsule at the object's feet, on the floor at y = 0.
        p.AddComponent<CharacterController>().center = Vector3.up;
        GameObject body = Obj("Body", at, p.transform);
        Animator anim = body.AddComponent<Animator>();
        SkinnedMeshRenderer skin = body.AddComponent<SkinnedMeshRenderer>();
        GameObject doppleBody = Obj("Dopple Body", at, p.transform);
        Animator doppleAnim = doppleBody.AddComponent<Animator>();
        SkinnedMeshRenderer doppleSkin = doppleBody.AddComponent<SkinnedMeshRenderer>();
        // The double starts inactive. Dopple is the only script given the double's body and mesh,
        // alongside the normal body.
        doppleBody.SetActive(false);
        // The left and right hands sit 0.4 to either side, 1 up and 0.3 ahead of the start. This
        // one array goes to both Player_Inv and PlayerInv.
        Transform[] hands = { Obj("Hand L", at + new Vector3(-0.4f, 1, 0.3f), p.transform).transform, Obj("Hand R", at + new Vector3(0.4f, 1, 0.3f), p.transform).transform };
        // There are two separate highlights, one for PlayerHand's selection and one for
        // Player_Drag's target, so both can show at once.
        SelectedObjedDisplay objDisplay = Highlight("Highlight", at), pushDisplay = Highlight("Push Highlight", at);
        // PlayerHand and Player_Drag share reach and ahead, so both select from the same region in
        // front of the player.
        Vector3 reach = new Vector3(0.75f, 1, 0.75f), ahead = new Vector3(0, 1, 1);

        Sound(p);
        p.AddComponent<PlayerManager>();
        Player_Movement move = p.AddComponent<Player_Movement>().Set("anim", anim).Set("doppleAnim", doppleAnim);
        p.AddComponent<PlayerHand>().Set("selectRange", reach).Set("selectCenter", ahead).Set("objDisplay", objDisplay).Set("anim", anim);
        // Player_Inv gets its own two-slot array, apart from PlayerInv's below. DragObject is
        // wired to this one.
        Player_Inv inv = p.AddComponent<Player_Inv>().Set("inv", new Pickupable[2]).Set("hands", hands);
        p.AddComponent<Player_Drag>().Set("playerScript", move).Set("selectRange", reach).Set("selectCenter", ahead).Set("objDisplay", pushDisplay).Set("range", 2f);
        p.AddComponent<PlayerVisable>().Set("lightMask", LightMask).Set("shadowVisual", Effect("Shadow", at, p.transform)).Set("rend", skin);
        p.AddComponent<Dopple>().Set("powerDrain", -5f).Set("doppleBody", doppleBody).Set("doppleMesh", doppleSkin)
            .Set("normalBody", body).Set("effectCurrent", Effect("Dopple Effect", at));
        p.AddComponent<Teleport>().Set("playerAvatar", p.transform).Set("powerDrain", -45f);
        // The drop hint is a Prompt, so this line relies on Core having made the prompt manager
        // before calling Player.
        p.AddComponent<PlayerInv>().Set("hands", hands).Set("inputs", new[] { "DropBoth" }).Set("inv", new Pickupable[2])
            .Set("howToDrop", Prompt("Drop Hint", "DropBoth drops what you carry"));
        // This adds a second AudioSource on the body, separate from the one AnimationSounds gets
        // below.
        p.AddComponent<DragObject>().Set("playerInv", inv).Set("playerScript", move).Set("audio", Sound(body)).Set("moveMult", 2f);
        // The SpringJoint is added to the player object itself and handed to PlayerPush.
        p.AddComponent<PlayerPush>().Set("InputButton", "Grab").Set("pushForce", 12f).Set("joint", p.AddComponent<SpringJoint>());
        GameObject select = Obj("Select Human", at, p.transform);
        // The selection sphere is a child on the Ignore Raycast layer with a 4-unit trigger
        // radius.
        select.layer = IgnoreRaycast;
        Trigger(select, 4);
        select.AddComponent<SelectHuman>().Set("effectSelected", Effect("Selected Effect", at));
        // sounds, audioPitch and audioVol are parallel arrays, each with one entry for the single
        // clip.
        body.AddComponent<AnimationSounds>().Set("audio", Sound(body)).Set("footStep", new AudioClip { name = "Step" })
            .Set("sounds", new[] { new AudioClip { name = "Hiss" } }).Set("audioPitch", new[] { 1.2f }).Set("audioVol", new[] { 0.5f });
        GameObject circle = Obj("Info Circle", at + Vector3.up * 3);
        // The projector starts disabled, and the single button reminder below starts inactive.
        circle.AddComponent<Projector>().enabled = false;
        GameObject reminder = Obj("Button Reminder", at);
        reminder.SetActive(false);
        circle.AddComponent<SelectionCircle>().Set("target", p.transform).Set("buttonReminders", new[] { reminder });
        return p;
    }

    static SelectedObjedDisplay Highlight(string name, Vector3 at)
    {
        GameObject display = Obj(name, at);
        // The MeshFilter starts with no mesh.
        display.AddComponent<MeshFilter>();
        display.AddComponent<MeshRenderer>();
        return display.AddComponent<SelectedObjedDisplay>();
    }

    public static Pickupable Key(Vector3 at)
    {
        // A 0.3 cube with a Rigidbody and IDTag "Key". In House it is placed at y = 0.15, so its
        // half height rests it on the floor.
        GameObject key = Block("Key", at, new Vector3(0.3f, 0.3f, 0.3f));
        key.AddComponent<Rigidbody>();
        return key.AddComponent<Pickupable>().Set("IDTag", "Key").Set("TriggerNoise", Sound(key)).Set("SelectionVisual", key.transform);
    }

    public static BasicDoor LockedDoor(Vector3 at, Action chained)
    {
        GameObject door = Block("Locked Door", at, new Vector3(2, 2, 0.2f));
        // The door starts locked, and chained goes into ActionTriggerOpen (in House, the Door
        // Opened prompt). doorAudio and doorLock are two separate AudioSources on the door.
        return Relay<BasicDoor>(door).Set("anim", door.AddComponent<Animator>()).Set("locked", true)
            .Set("doorCol", door.GetComponent<Collider>()).Set("ActionTriggerOpen", chained).Set("doorAudio", Sound(door)).Set("doorLock", Sound(door))
            .Set("doorLocked", new AudioClip { name = "Locked" }).Set("doorUnlocked", new AudioClip { name = "Unlocked" });
    }

    public static Door EventDoor(Vector3 at, string unlockEvent)
    {
        GameObject frame = Block("Back Door", at, new Vector3(1.5f, 2, 0.3f));
        // The frame carries the collider and the IntractReciver. The leaf is a child at the same
        // point, given as doorObj, and the door starts with doorLock set and the event name in
        // doorLockEvent.
        GameObject leaf = Obj("Back Door Leaf", at, frame.transform);
        return Relay<Door>(frame).Set("doorObj", leaf.transform).Set("doorLock", true).Set("doorLockEvent", unlockEvent);
    }

    public static Grate Grate(Vector3 at)
    {
        GameObject o = Block("Grate", at, new Vector3(1, 0.2f, 1));
        // The knocked-down version is a separate root object that starts inactive, while the bars
        // are a child of the grate.
        GameObject down = Obj("Grate Knocked Down", at);
        down.SetActive(false);
        return o.AddComponent<Grate>().Set("GrateObject", Obj("Grate Bars", at, o.transform)).Set("knockedDown", down).Set("TriggerNoise", Sound(o))
            .Set("SelectionVisual", o.transform);
    }

    public static LightSwitch LightSwitch(Vector3 at, GameObject lightArea)
    {
        GameObject o = Block("Light Switch", at, new Vector3(0.5f, 0.5f, 0.5f));
        // The shadow projector is placed 3 above the lit area and under the area's parent, which
        // LitArea makes a Lamp object. It starts inactive.
        GameObject shadow = Obj("Shadow Projector", lightArea.transform.position + Vector3.up * 3, lightArea.transform.parent);
        shadow.AddComponent<Projector>();
        shadow.SetActive(false);
        return Relay<LightSwitch>(o).Set("audio", Sound(o)).Set("shadowProjector", shadow).Set("lightArea", lightArea)
            .Set("elesmoke", Effect("Switch Smoke", at)).Set("eleaudio", Sound(o)).Set("EventKey", "AwayAudio");
    }

    /// <summary>A lit room: a trigger on the light layer that PlayerVisable probes.</summary>
    public static GameObject LitArea(Vector3 at, Vector3 size)
    {
        // The area is made a child of a Lamp at the same point because LightSwitch puts its shadow
        // projector under the lit area's parent.
        GameObject o = Obj("Lit Area", at, Obj("Lamp", at).transform);
        o.layer = LightLayer;
        BoxCollider c = o.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = true;
        return o;
    }

    public static ChargeSpot ChargeSpot(Vector3 at)
    {
        GameObject o = Block("Charge Spot", at, new Vector3(0.6f, 1, 0.6f));
        // The emission colour is set on the renderer's material. The quick light does the same in
        // white.
        o.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.blue);
        return Relay<ChargeSpot>(o).Set("eletricSparks", Effect("Sparks", at)).Set("audio", Sound(o));
    }

    public static QuickP_Light QuickLight(Vector3 at, Action noise)
    {
        GameObject o = Block("Quick Light", at, new Vector3(0.4f, 0.4f, 0.4f));
        o.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.white);
        // The Light component is on a separate Bulb object at the same point, not on the block.
        return Relay<QuickP_Light>(o).Set("pointOfIntrest", noise).Set("lightAttached", Obj("Bulb", at).AddComponent<Light>());
    }

    /// <summary>A noise point: humans and guards within range on the AI layer come to look.</summary>
    public static AI_IntrestPoint Noise(string name, Vector3 at, float range, bool continuous = false) => Noise(Obj(name, at), range, continuous);

    /// <summary>
    /// The string overload makes a new object and comes here. The point watches and looks from its
    /// own transform, and AIMask limits it to the AI layer, where Human and Guard put themselves.
    /// stopDis is 3 for every noise point.
    /// </summary>
    public static AI_IntrestPoint Noise(GameObject o, float range, bool continuous = false) =>
        o.AddComponent<AI_IntrestPoint>().Set("positionPoint", o.transform).Set("lookPoint", o.transform)
            .Set("range", range).Set("AIMask", AIMask).Set("contuinouse", continuous).Set("stopDis", 3f);

    public static JukeBox JukeBox(Vector3 at, Action noise)
    {
        GameObject o = Block("Juke Box", at, new Vector3(1, 1.5f, 0.6f));
        MeshRenderer rend = o.GetComponent<MeshRenderer>();
        // Two blank materials are assigned, and only the second gets the emission colour.
        rend.materials = new[] { new Material(), new Material() };
        rend.materials[1].SetColor("_EmissionColor", Color.magenta);
        return Relay<JukeBox>(o).Set("pointOfIntrest", noise).Set("smoke", Effect("Juke Smoke", at)).Set("audio", Sound(o)).Set("rend", rend)
            .Set("audioDefualt", new AudioMixerSnapshot { name = "Default" }).Set("audioDistort", new AudioMixerSnapshot { name = "Distort" })
            .Set("audioCutscene", new AudioMixerSnapshot { name = "Cutscene" });
    }

    public static WashingMachine WashingMachine(Vector3 at, Action noise)
    {
        GameObject o = Block("Washing Machine", at, new Vector3(1, 1, 1));
        return Relay<WashingMachine>(o).Set("pointOfIntrest", noise).Set("smoke", Effect("Wash Smoke", at)).Set("audio", Sound(o));
    }

    public static Speakers Speakers(Vector3 at)
    {
        GameObject o = Block("Speakers", at, new Vector3(1, 1.5f, 0.6f));
        // The wave sits one unit above the speakers and has the renderer its AnimateTexture works
        // on.
        GameObject wave = Obj("Speaker Wave", at + Vector3.up);
        wave.AddComponent<MeshRenderer>();
        // Added before the Speakers so that its Update runs first and the pulse the Speakers set stays.
        AnimateTexture pulse = wave.AddComponent<AnimateTexture>();
        // The speakers start on, with separate AudioSources for the passive and active beats on
        // the same object.
        return o.AddComponent<Speakers>().Set("on", true).Set("passiveBeat", Sound(o)).Set("activeBeat", Sound(o))
            .Set("effectVisual", pulse).Set("profile", new PostProcessProfile());
    }

    public static Bounceable Bounceable(string name, Vector3 at)
    {
        GameObject o = Block(name, at, new Vector3(0.5f, 0.5f, 0.5f));
        o.AddComponent<Rigidbody>();
        return o.AddComponent<Bounceable>();
    }

    public static Pushable Crate(Vector3 at)
    {
        GameObject o = Block("Crate", at, new Vector3(1, 1.2f, 1));
        o.AddComponent<Rigidbody>();
        return o.AddComponent<Pushable>().Set("dragSpeed", 2f).Set("dragRange", 2f).Set("SelectionVisual", o.transform);
    }

    public static Dragable Body(Vector3 at)
    {
        GameObject o = Block("Sleeping Body", at, new Vector3(0.6f, 0.4f, 1.6f));
        o.AddComponent<Rigidbody>();
        return o.AddComponent<Dragable>().Set("SelectionVisual", o.transform);
    }

    public static AreaTeleport Window(Vector3 at, Vector3 target)
    {
        GameObject o = Block("Window", at, new Vector3(1, 1, 0.2f));
        // The teleport target is a new Rooftop object at target. In House that is (0, 0, 24), past
        // the far end of the lit area at z = 16.
        return Relay<AreaTeleport>(o).Set("teleportTarget", Obj("Rooftop", target).transform);
    }

    /// <summary>A bystander facing -Z, walking between idle spots a step either side of its start (none: it stands).</summary>
    public static Sentry_Agent Human(string name, Vector3 at, Transform panicTarget, float step = 1)
    {
        GameObject h = Obj(name, at);
        h.layer = AILayer;
        // 180 degrees about y turns the human to face -Z, and the idle spots below copy this
        // rotation.
        h.transform.rotation = Quaternion.Euler(0, 180, 0);
        // A 2-unit-high box raised by 1 spans y 0 to 2, standing on the floor.
        h.AddComponent<BoxCollider>().Set("size", new Vector3(0.6f, 2, 0.6f)).Set("center", Vector3.up);
        NavMeshAgent nav = h.AddComponent<NavMeshAgent>();
        nav.speed = 1;
        Animator anim = h.AddComponent<Animator>();
        Sound(h);
        h.AddComponent<Sentry_Animations>().Set("anim", anim).Set("idleState", "Idle");
        // The spots lie step units to either side on x. Alice at (-2, 0, 13) with step 1 gets (-3,
        // 0, 13) and (-1, 0, 13). With step 0 both spots are the start, so the human stands still.
        Transform[] spots = { Obj(name + " Spot A", at - Vector3.right * step).transform, Obj(name + " Spot B", at + Vector3.right * step).transform };
        foreach (Transform s in spots) s.rotation = h.transform.rotation;
        // idleWait has one entry per spot, 3 for each.
        Sentry_IdlePoint idle = Obj(name + " Idle Point", at).AddComponent<Sentry_IdlePoint>().Set("idleTargets", spots).Set("idleWait", new[] { 3f, 3f });
        // The speech text floats 2.5 above as a child, so it follows the human, and it turns
        // toward the camera.
        Text prompt = Obj(name + " Prompt", at + Vector3.up * 2.5f, h.transform).AddComponent<Text>();
        prompt.gameObject.AddComponent<LookAtCamera>();
        GameObject eyes = Obj(name + " Sight", at, h.transform);
        eyes.layer = AILayer;
        // The sight child is also on the AI layer, senses through an 8-unit trigger and uses
        // EyeMask for its rays.
        Sentry_Sight sight = eyes.AddComponent<Sentry_Sight>().Set("nav", nav).Set("col", Trigger(eyes, 8)).Set("aiPrompt", prompt).Set("eyeMask", EyeMask);
        SkinnedMeshRenderer skin = h.AddComponent<SkinnedMeshRenderer>();
        skin.sharedMesh = new Mesh { name = name };
        Sentry_DoppleRef dopRef = h.AddComponent<Sentry_DoppleRef>().Set("sight", sight).Set("rend", skin);
        GameObject signal = Obj(name + " Faint Signal", at + Vector3.forward, h.transform);
        signal.tag = "FaintSignal";
        // The chain ends on the same BoxCollider, so this makes a 1 by 2 by 1 trigger one unit
        // toward +Z of the start.
        signal.AddComponent<BoxCollider>().Set("size", new Vector3(1, 2, 1)).Set("center", Vector3.up).isTrigger = true;
        // The faint signal is itself a noise point of range 12, tagged FaintSignal, and the whole
        // object starts inactive.
        Faint_Signal faint = signal.AddComponent<Faint_Signal>().Set("poi", Noise(signal, 12));
        signal.SetActive(false);
        Sentry_Agent agent = h.AddComponent<Sentry_Agent>().Set("idlePoint", idle).Set("anim", anim).Set("aiPrompt", prompt).Set("sentrySences", sight)
            .Set("faintParticles", Effect(name + " Faint Effect", at, h.transform)).Set("faintSignal", faint).Set("dopRef", dopRef).Set("panicTarget", panicTarget);
        // These back-references close cycles. The agent is made last, so sight, dopRef and the
        // faint signal can point at it only after it exists.
        sight.Set("thisAgent", agent);
        dopRef.connectAgent = agent;
        faint.Set("self", agent);
        return agent;
    }

    public static PatrollerAI Guard(Vector3 at, Transform player)
    {
        GameObject g = Obj("Guard", at);
        g.layer = AILayer;
        g.AddComponent<BoxCollider>().Set("size", new Vector3(0.6f, 2, 0.6f)).Set("center", Vector3.up);
        // The agent stops half a unit short of its destination.
        g.AddComponent<NavMeshAgent>().stoppingDistance = 0.5f;
        Sound(g);
        Transform post = Obj("Guard Post", at).transform;
        post.rotation = Quaternion.Euler(0, 180, 0);
        // The post faces -Z, and the guard starts turned the same way.
        g.transform.rotation = post.rotation;
        Text prompt = Obj("Guard Prompt", at + Vector3.up * 2.5f, g.transform).AddComponent<Text>();
        g.AddComponent<LeftRightTest>().target = player;
        // The three clips line up with the three pitch and volume entries. Unlike a human's, the
        // guard's prompt text has no LookAtCamera.
        return g.AddComponent<PatrollerAI>().Set("targetPoint", post).Set("eyeMask", EyeMask).Set("playerPos", player).Set("anim", g.AddComponent<Animator>())
            .Set("promptText", prompt).Set("viewRange", 6f).Set("moveSpeed", 2f)
            .Set("sounds", new[] { new AudioClip(), new AudioClip(), new AudioClip() }).Set("audioPitch", new[] { 1f, 1f, 1f }).Set("audioVol", new[] { 1f, 1f, 1f });
    }

    /// <summary>Build index 0: two level buttons sharing a text box; Vertical moves, Submit clicks.</summary>
    public static void Menu()
    {
        Scene = 0;
        EventSystem events = Obj("EventSystem", Vector3.zero).AddComponent<EventSystem>();
        LevelSelectMenu menu = Obj("Level Select", Vector3.zero).AddComponent<LevelSelectMenu>();
        PromptText = Obj("Level Info", Vector3.zero).AddComponent<Text>();
        // The House button loads build index 1. The Title button below reloads index 0, this menu.
        // Both write their text into the shared PromptText.
        Button play = Obj("The House", Vector3.up).AddComponent<Button>();
        play.gameObject.AddComponent<ButtonSelectedText>().Set("sceneText", "The House: sneak past the neighbours").Set("textBox", PromptText);
        play.onClick.AddListener(() => menu.LoadLevel(1));
        Button back = Obj("Title", Vector3.zero).AddComponent<Button>();
        back.gameObject.AddComponent<ButtonSelectedText>().Set("sceneText", "Back to the title").Set("textBox", PromptText);
        back.onClick.AddListener(() => menu.LoadLevel(0));
        // The play button is selected first, so Vertical and Submit start from it.
        events.firstSelectedGameObject = play.gameObject;
    }

    /// <summary>Build index 1: the house. The player starts at the origin facing +Z (the README maps it).</summary>
    public static void House()
    {
        Scene = 1;
        // Core runs first because every Prompt and Zone below reads the prompt manager it makes.
        GameObject player = Core(Vector3.zero);

        // Story and mode events, raised only through prompts' follow-ups and switches.
        Prompt("Intro", "Night falls. Find the key to the front door.", "", "CameraSettingsUpdated", 1).Set("autoTrigger", 0.1f);
        // The TV raises Player_CutsceneMode, the key News listens on. News then raises
        // NewsWeather, Weather's key, and Weather ends with Player_PlayMode. The TV's texture
        // scrolls at 0.5 on x.
        Switch("TV", new Vector3(4, 0.5f, 0), "Player_CutsceneMode").gameObject.AddComponent<AnimateTexture>().Set("animSpeed", new Vector2(0.5f, 0));
        Prompt("News", "The news: neighbours report strange shadows.", "Player_CutsceneMode", "NewsWeather", 0.5f);
        Prompt("Weather", "And the weather: a moonless night.", "NewsWeather", "Player_PlayMode", 0.5f);
        Prompt("Game Over", "Too much panic: the house wakes up. Game over.", "GameFailed_End");
        // Door Opened has an empty key, so no event starts it. It is handed to the locked door
        // below as its chained action.
        PromptTrigger doorOpened = Prompt("Door Opened", "The front door creaks open.", "", "FreeCamera").Set("oneShot", true);
        // The lit area spans z 8 to 16 and x -6 to 6, so Doorway's box at z = 8 sits on its near
        // edge, 4 units past the front door at z = 4.
        Zone("Doorway", "It is bright ahead: stay in the shadows.", new Vector3(0, 1, 8), new Vector3(4, 2, 1));
        // Hall stays off until UnlockBackDoor, the event the Lever raises and the back door names.
        Zone("Hall", "The back hall is open now.", new Vector3(0, 1, -6), new Vector3(4, 2, 1), "UnlockBackDoor");

        // Ahead: the key, the locked front door, the lit room with the neighbours, the guard.
        Key(new Vector3(0, 0.15f, 1.2f));
        LockedDoor(new Vector3(0, 1, 4), doorOpened);
        GameObject lit = LitArea(new Vector3(0, 1, 12), new Vector3(12, 4, 8));
        // Street, 30 units behind the start, is the panic target shared by both humans.
        Transform exit = Obj("Street", new Vector3(0, 0, -30)).transform;
        Human("Alice", new Vector3(-2, 0, 13), exit);
        // Alice and Bob stand inside the lit area at z 13 and 14. The guard's x of 9 is outside
        // the area's -6 to 6.
        Human("Bob", new Vector3(2, 0, 14), exit);
        Guard(new Vector3(9, 0, 16), player.transform);

        // Left wall (x = -4): lever, back door, light switch, charge spot, quick light.
        Switch("Lever", new Vector3(-4, 0.5f, 0), "UnlockBackDoor");
        EventDoor(new Vector3(-4, 1, 3), "UnlockBackDoor");
        LightSwitch(new Vector3(-4, 1, 6), lit);
        ChargeSpot charge = ChargeSpot(new Vector3(-4, 0.5f, 9));
        // The charge spot starts unusable. The Fuse Box's EnableMutiple, with setToo true, lists
        // its IntractReciver.
        charge.GetComponent<IntractReciver>().usable = false;
        // The quick light's noise point is continuous, with range 8, at the floor below it.
        QuickLight(new Vector3(-4, 1, 12), Noise("Light Noise", new Vector3(-4, 0, 12), 8, true));

        // Right wall (x = 4): TV (above), juke box, washing machine, speakers, fire alarm.
        JukeBox(new Vector3(4, 0.75f, 3), Noise("Juke Noise", new Vector3(3, 0, 4), 14, true));
        // The juke box and washer noise points sit one unit in from the right wall at x = 3, with
        // ranges 14 and 10.
        WashingMachine(new Vector3(4, 0.5f, 6), Noise("Wash Noise", new Vector3(3, 0, 6), 10, true));
        Speakers speakers = Speakers(new Vector3(6, 0.75f, 9));
        // The remote has an empty key, so it acts only through its relay, which lists the speakers
        // and the Loud prompt.
        Switch("Speaker Remote", new Vector3(4, 0.5f, 9), "").Set("targetObject",
            Obj("Speaker Relay", Vector3.zero).AddComponent<TriggerMutiple>().Set("targetList", new Action[] { speakers, Prompt("Loud", "The bass shakes the room.") }));
        // The bottle and can sit beside the speakers at x = 7.
        Bounceable("Bottle", new Vector3(7, 0.25f, 9));
        Bounceable("Can", new Vector3(7, 0.25f, 10));
        Switch("Fire Alarm", new Vector3(4, 1, 12), "FinalPanic");

        // Behind and beside the start: fuse box, grate, crate, sleeping body, window, hover charm.
        Switch("Fuse Box", new Vector3(2, 1, -4.5f), "").Set("targetObject",
            Obj("Fuses", Vector3.zero).AddComponent<EnableMutiple>().Set("setToo", true).Set("targetList", new Intractable[] { charge.GetComponent<IntractReciver>() }));
        Grate(new Vector3(-2, 0.1f, 2));
        Crate(new Vector3(2.5f, 0.6f, -2));
        Body(new Vector3(-2.5f, 0.2f, -2));
        Window(new Vector3(0, 1, -4), new Vector3(0, 0, 24));
        GameObject charm = Obj("Charm", new Vector3(0, 2, 20));
        // The hover curve rises from 0 to 0.5 at time 1 and falls back to 0 at time 2.
        charm.AddComponent<HoveringObject>().Set("hoverCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.5f), new Keyframe(2, 0)));
        // The marker keeps 2 units above the player.
        Obj("Player Marker", Vector3.zero).AddComponent<CopyPosOffset>().Set("target", player.transform).Set("offset", Vector3.up * 2);
        Obj("Guard Watcher", new Vector3(0, 3, 16)).AddComponent<LookAtTarg>().Set("cameraRef", player.transform);
        GameObject compass = Obj("Stick Compass", Vector3.zero);
        // The compass Image is on the same object as JoystickCompass.
        compass.AddComponent<JoystickCompass>().Set("compass", compass.AddComponent<Image>());

        // A practice double in the corner that moves with the same input through Player_MoveTypes.
        GameObject echo = Block("Echo", new Vector3(-12, 1, -12), new Vector3(0.6f, 2, 0.6f));
        echo.AddComponent<Rigidbody>();
        // The echo gets only a Rigidbody and Player_MoveTypes, none of the player's other scripts.
        echo.AddComponent<Player_MoveTypes>();
    }
}
