/*
 * Checks camera rig, info circle, level menu, joystick compass, small visual behaviours and
 * animation sounds by running frames with named inputs and reading positions, private fields and
 * component state. Each test builds its own scene or object set, so these components are checked
 * alone and not through play.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests : GameTest
{
    [Fact]
    public void TheCameraFollowsTurnsPitchesAndZoomsWithinItsClamps()
    {
        Scene();
        NewCameraBird rig = Find<NewCameraBird>();
        Player.transform.position = new Vector3(4, 0, 4);
        // After 150 frames the rig has moved to within 0.3 of the player's new position.
        Run(150);
        Assert.True(Vector3.Distance(Player.transform.position, rig.transform.position) < 0.3f);
        Vector3 before = Camera.main.transform.position - rig.transform.position;
        Run(10, "CameraX=1");
        // Ten frames of full CameraX input add 10 × 12 × 120 × FrameTime degrees to a starting
        // angle of 180, and the camera's offset from the rig changes with it.
        Assert.Equal(180f + 10 * 12 * 120 * Host.FrameTime, Field<float>(rig, "forAngle"), 1);
        Assert.False(Near(before, Camera.main.transform.position - rig.transform.position));
        // Pitch stops at 12 going up and at 1 going down, and distance stops at 6 zooming in and
        // at 12 zooming out, where the camera ends exactly 12 units from the rig.
        Run(50, "CameraY=1");
        Assert.Equal(12f, Field<float>(rig, "currentAngle"));
        Run(50, "CameraY=-1");
        Assert.Equal(1f, Field<float>(rig, "currentAngle"));
        Run(50, "CameraZoom=1");
        Assert.Equal(6f, Field<float>(rig, "currentDis"));
        Run(50, "CameraZoom=-1");
        Assert.Equal(12f, Field<float>(rig, "currentDis"));
        Assert.Equal(12f, Vector3.Distance(Camera.main.transform.position, rig.transform.position), 3);
    }

    [Fact]
    public void TheCameraHidesInCutscenesReadsInvertAndSnaps()
    {
        Scene();
        NewCameraBird rig = Find<NewCameraBird>();
        GameObject cam = Camera.main.gameObject;
        EventManager.TriggerEvent("Player_CutsceneMode");
        Player.transform.position = new Vector3(4, 0, 4);
        // During a cutscene the camera object is inactive and the rig stays at the origin despite
        // the player moving.
        Run(20, "CameraX=1");
        Assert.False(cam.activeSelf);
        Assert.Equal(Vector3.zero, rig.transform.position);
        EventManager.TriggerEvent("Player_PlayMode");
        Assert.True(cam.activeSelf);

        // SnapCamera moves the rig straight onto the player without easing.
        EventManager.TriggerEvent("SnapCamera");
        Assert.Equal(Player.transform.position, rig.transform.position);
        // The InvertX preference is read on CameraSettingsUpdated, after which positive CameraX
        // turns the angle below 180.
        PlayerPrefs.SetInt("InvertX", 1);
        EventManager.TriggerEvent("CameraSettingsUpdated");
        Run(1, "CameraX=1");
        Assert.True(Field<float>(rig, "forAngle") < 180);
    }

    [Fact]
    public void TheInfoCircleShowsWhileShowInfoIsHeld()
    {
        Scene();
        SelectionCircle circle = Find<SelectionCircle>();
        Projector projector = circle.GetComponent<Projector>();
        GameObject reminder = Field<GameObject[]>(circle, "buttonReminders")[0];
        Player.transform.position = new Vector3(3, 0, 4);
        // The first held frame shows the projector three units above the player without reminders;
        // reminders show from the second held frame.
        Run(1, "ShowInfo");
        Assert.True(projector.enabled);
        Assert.Equal(new Vector3(3, 3, 4), circle.transform.position);
        Assert.False(reminder.activeSelf);
        Run(1, "ShowInfo");
        Assert.True(reminder.activeSelf);
        // Releasing turns off projector and reminders, and a cutscene turns the projector off even
        // while ShowInfo is held.
        Run(1);
        Assert.False(projector.enabled);
        Assert.False(reminder.activeSelf);
        Run(1, "ShowInfo");
        EventManager.TriggerEvent("Player_CutsceneMode");
        Assert.False(projector.enabled);
    }

    [Fact]
    public void TheMenuShowsTheSelectedLevelAndLoadsItOnSubmit()
    {
        Host.Scenes.Add(Level.Menu);
        Host.Scenes.Add(Level.House);
        Host.Load(Level.Menu);
        Run(1);
        Assert.Equal("The House: sneak past the neighbours", Level.PromptText.text);
        // Moving down selects the second entry; a frame with no input comes before the next press
        // so it registers again.
        Run(1, "Vertical=-1");
        Assert.Equal("Back to the title", Level.PromptText.text);
        Run(1);
        Run(1, "Vertical=1");
        Assert.Equal("The House: sneak past the neighbours", Level.PromptText.text);
        // Submit loads the selected level, index 1, which has a player and no level menu.
        Run(1, "Submit");
        Run(1);
        Assert.Equal(1, Level.Scene);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
        Assert.Null(Find<LevelSelectMenu>());
    }

    [Fact]
    public void TheCompassTurnsAlongTheStickAndStretches()
    {
        GameObject compass = null;
        Host.Load(() =>
        {
            compass = Level.Obj("Compass", Vector3.zero);
            compass.AddComponent<JoystickCompass>().Set("compass", compass.AddComponent<Image>());
        });
        // A full right stick points the compass right, coloured green, at full length; a tiny 0.02
        // push turns it white and shortens it to 0.51.
        Run(1, "Horizontal=1");
        Assert.True(Near(Vector3.right, compass.transform.forward));
        Assert.Equal(Color.green, compass.GetComponent<Image>().color);
        Assert.Equal(1f, compass.transform.localScale.z);
        Run(1, "Horizontal=0.02");
        Assert.Equal(Color.white, compass.GetComponent<Image>().color);
        Assert.Equal(0.51f, compass.transform.localScale.z, 3);
    }

    [Fact]
    public void SmallVisualsScrollHoverFaceAndFollow()
    {
        GameObject tex = null, hover = null, look = null, watcher = null, copy = null, target = null;
        LeftRightTest side = null;
        Host.Load(() =>
        {
            GameObject cam = Level.Obj("Camera", new Vector3(0, 5, -5));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            tex = Level.Obj("Texture", Vector3.zero);
            tex.AddComponent<MeshRenderer>();
            tex.AddComponent<AnimateTexture>().Set("animSpeed", new Vector2(0.5f, 0));
            hover = Level.Obj("Hover", new Vector3(0, 2, 0));
            // The hover curve reaches 0.5 at time 1, and the check expects 2 + 0.5 = 2.5 after 50
            // frames.
            hover.AddComponent<HoveringObject>().Set("hoverCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.5f), new Keyframe(2, 0)));
            look = Level.Obj("Look", new Vector3(0, 5, 5));
            look.AddComponent<LookAtCamera>();
            target = Level.Obj("Target", new Vector3(3, 0, 3));
            watcher = Level.Obj("Watcher", Vector3.zero);
            watcher.AddComponent<LookAtTarg>().Set("cameraRef", target.transform);
            copy = Level.Obj("Copy", Vector3.zero);
            copy.AddComponent<CopyPosOffset>().Set("target", target.transform);
            side = Level.Obj("Side", Vector3.zero).AddComponent<LeftRightTest>();
            side.target = target.transform;
        });
        Run(50);
        Assert.Equal(0.5f, tex.GetComponent<MeshRenderer>().material.mainTextureOffset.x, 3);
        Assert.Equal(2.5f, hover.transform.localPosition.y, 3);
        Assert.False(Near(Vector3.forward, hover.transform.forward));
        // The camera at (0,5,-5) lies straight back from Look at (0,5,5), so Look faces -z; the
        // watcher at the origin faces along (1,0,1) toward the target.
        Assert.True(Near(-Vector3.forward, look.transform.forward));
        Assert.True(Near(new Vector3(1, 0, 1).normalized, watcher.transform.forward));
        Assert.Equal(target.transform.position, copy.transform.position);
        // dirNum is 1 for a target on the right, -1 on the left and 0 straight ahead, and the copy
        // tracks the target each frame.
        Assert.Equal(1f, side.dirNum);
        target.transform.position = new Vector3(-3, 0, 3);
        Run(1);
        Assert.Equal(-1f, side.dirNum);
        Assert.Equal(target.transform.position, copy.transform.position);
        target.transform.position = new Vector3(0, 0, 3);
        Run(1);
        Assert.Equal(0f, side.dirNum);
    }

    [Fact]
    public void AnimationEventsPlayTheStepAndIndexedSounds()
    {
        Scene();
        AnimationSounds sounds = Find<AnimationSounds>();
        AudioSource audio = Field<AudioSource>(sounds, "audio");
        // Index 0 plays Hiss at volume 0.5 and pitch 1.2; Step plays at volume and pitch 1, so the
        // step sound does not inherit those settings.
        sounds.PlaySound(0);
        Assert.Equal("Hiss", audio.lastOneShot.name);
        Assert.Equal(0.5f, audio.volume);
        Assert.Equal(1.2f, audio.pitch);
        sounds.Step();
        Assert.Equal("Step", audio.lastOneShot.name);
        Assert.Equal(1f, audio.volume);
        Assert.Equal(1f, audio.pitch);
    }
}
