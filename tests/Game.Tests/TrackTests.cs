/*
 * Plays the track stage (build index 2) through typed input and checks its dialog and movement
 * aids, hazards, stage flow, townsfolk, traffic, helpers and sound. Track loads the scene directly
 * and clears the shop, and optionally the dialog, before handing back the current Player. Most
 * checks poll with Until, which runs one frame at a time up to a cap, so a test waits only as long
 * as an event takes. Several tests place the player by setting its transform and then give input
 * through axes. EngineLoop.frameTime is static, so a test that changes it restores it.
 */
using System.Linq;
using PathCreation;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The track stage (build index 2): its track, dialog, town and helpers, played with input.</summary>
public class TrackTests
{
    /// <summary>The track loaded from the menu; the summon shop closed with the bat (one step left), which begins the
    /// dialog; the dialog ended.</summary>
    static Player Track(bool skipDialog = true)
    {
        Play.Boot();
        // Loading build index 2 directly skips the menu and stage select.
        SceneManager.LoadScene(2);
        Play.Run("frames 1", "axis Horizontal -1", "frames 1", "axis Horizontal 0", "tap Interact");
        // Cancel ends the dialog that closing the shop began.
        if (skipDialog) Play.Run("tap Cancel", "frames 2");
        return Player.current;
    }

    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    static bool Played(string clip) { return AudioSource.log.Any(c => c.clip == clip); }

    /// <summary>
    /// Vectors count as equal within 0.05 units, and the failure message shows both.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual); }

    /// <summary>Runs frames until the condition holds, at most max; whether it held.</summary>
    static bool Until(System.Func<bool> done, int max)
    {
        // done is checked before each frame, so a condition that already holds costs no frames;
        // one more check gives the result.
        for (int i = 0; i < max && !done(); i++) Play.Run("frames 1");
        return done();
    }

    [Fact]
    public void DialogTypesItsSentencesWithVoiceAndGivesControlBack()
    {
        Player p = Track(false);
        DialogManager dm = Object.FindObjectOfType<DialogManager>();
        // 30 frames are enough for the first sentence to be typed in full, with voice clips logged
        // as it types.
        Play.Run("frames 30");
        Assert.Equal("Welcome to the track.", dm.dialogtext.text);
        Assert.Equal("Suki", dm.ActorName.text);
        Assert.True(GameObject.Find("Suki_Actor").activeSelf);
        Assert.False(p.playerMov.enabled);
        Assert.Contains(AudioSource.log, c => c.clip.StartsWith("vox_suki"));
        Play.Run("tap Interact", "frames 40");
        Assert.Equal("Grind the rail and hit the pads.", dm.dialogtext.text);
        // The Interact after the last sentence ends the dialog. The text is cleared, and the
        // interface and movement come back.
        Play.Run("tap Interact", "frames 50", "tap Interact", "frames 2");
        Assert.Equal("", dm.dialogtext.text);
        Assert.True(dm.gameInterface.activeSelf);
        Assert.True(p.playerMov.enabled);
    }

    [Fact]
    public void HoverboardTogglesOnAcceleratesAndDashesInTheAir()
    {
        Player p = Track();
        // The board takes over from walking movement, and 20 frames of forward input pass 5 along
        // z.
        Play.Run("tap \"Hoverboard Toggle\"", "hold Vertical", "frames 20");
        Assert.True(p.EnableHBoard);
        Assert.True(p.playerHov.enabled && !p.playerMov.enabled);
        Assert.True(p.playerRB.velocity.z > 5);
        Assert.True(Played("sfx_hovertoggle_on"));
        // Jump in the air dashes past 100 along z.
        Play.Run("tap Jump", "frames 2");
        Assert.True(Played("sfx_hover_jumpdash"));
        Assert.True(p.playerRB.velocity.z > 100);
    }

    [Fact]
    public void HeldDriftChargesABoostThatHurtsOnContactAndItsReleaseRamsAndBoosts()
    {
        Player p = Track();
        Target crate = Find<Target>("DriftCrate");
        // The copy 20 units ahead must keep its full 60 health, which shows the release ram
        // reaches only the first crate.
        Target second = Object.Instantiate(crate, crate.transform.position + Vector3.forward * 20, Quaternion.identity);
        // 150 frames let the board settle before the drift is held.
        Play.Run("tap \"Hoverboard Toggle\"", "frames 150", "hold Horizontal", "hold Jump");
        // Within 150 frames the charge must pass 28 with the board spinning. Within 30 more, the
        // spinning board must have hurt the crate.
        Assert.True(Until(() => p.playerHov.DriftBoost > 28 && p.isSpinning, 150));
        Assert.True(Until(() => crate.Health < 60, 30));
        Play.Run("release Jump", "frames 10");
        // Releasing Jump scores Ramburst for 5 and boosts past 100.
        Assert.Equal("Ramburst (+5)", ScoreManager.current.comboNameText.text);
        Assert.True(Played("sfx_speedboost") && p.playerRB.velocity.z > 100);
        Assert.Equal(60, second.Health);
    }

    [Fact]
    public void GrindRailCarriesTheBoardAlongItsPathAndLaunchesItAtTheEnd()
    {
        Player p = Track();
        PathCreator rail = GameObject.Find("grindRail").GetComponentInChildren<PathCreator>();
        Play.Run("tap \"Hoverboard Toggle\"", "frames 150", "hold Vertical");
        // Holding forward must bring the board onto the rail, with the follower set to this rail's
        // path.
        Assert.True(Until(() => p.OnRail && p.playerFol.SetPath == rail, 200));
        Assert.True(Until(() => Played("sfx_hovergrind_disconnect"), 200));
        Assert.True(Played("sfx_hovergrind_init"));
        // Clanks during a grind play at full volume.
        Assert.Contains(AudioSource.log, c => c.clip.StartsWith("rail_clank") && c.volume == 1);
        // Leaving the rail clears the path. Five frames later the board is flying past 100 forward
        // and upward.
        Assert.Null(p.playerFol.SetPath);
        Play.Run("frames 5");
        Assert.True(p.playerRB.velocity.z > 100 && p.playerRB.velocity.y > 100);
    }

    [Fact]
    public void NodeRailCarriesThePlayerThroughItsNodesThenBoosts()
    {
        Player p = Track();
        Mover mover = p.GetComponent<Mover>();
        Play.Run("axis Horizontal -1");
        Assert.True(Until(() => mover.rail, 120));
        Play.Run("axis Horizontal 0", "frames 10");
        // Once on the node rail, the player is held at x -25 while being carried forward.
        Assert.Equal(-25, p.transform.position.x, 1);
        Assert.True(p.transform.position.z > 0);
        Play.Run("frames 60");
        // 60 frames later the rail lets go and gives a speed boost.
        Assert.Null(mover.rail);
        Assert.True(Played("sfx_speedboost"));
    }

    [Fact]
    public void PadsBoostAndLaunchThePlayer()
    {
        Player p = Track();
        Play.Run("hold Vertical");
        // The boost pad comes first and lifts speed past 40; the jump pad follows and sends the
        // player up past 20.
        Assert.True(Until(() => Played("sfx_speedboost"), 120));
        Play.Run("frames 5");
        Assert.True(p.playerRB.velocity.z > 40);
        Assert.True(Until(() => Played("jumppad"), 60));
        Play.Run("frames 2");
        Assert.True(p.playerRB.velocity.y > 20);
    }

    [Fact]
    public void DamageFieldHurtsAndStops()
    {
        Player p = Track();
        Play.Run("axis Horizontal -1", "axis Vertical -1");
        Assert.True(Until(() => p.Health < 99, 90));
        // The field's hit stops the body completely as well as costing health.
        Assert.Equal(Vector3.zero, p.playerRB.velocity);
        Assert.True(Played("sfx_playerHurt"));
    }

    [Fact]
    public void KillTriggerRemovesTheCrateFallingIntoIt()
    {
        Track();
        // Tipping the crate onto its side sends it into the trigger, which removes it within 120
        // frames.
        GameObject.Find("DroppedCrate").transform.rotation = Quaternion.Euler(0, 0, 90);
        Assert.True(Until(() => !GameObject.Find("DroppedCrate"), 120));
    }

    [Fact]
    public void MovingPlatformCarriesThePlayerStandingOnIt()
    {
        Player p = Track();
        Transform platform = GameObject.Find("MovingPlatform").transform;
        // 1.2 units above the platform is close enough for the platform to take the player as its
        // child within three frames.
        p.transform.position = platform.position + new Vector3(0, 1.2f, 0);
        Play.Run("frames 3");
        Assert.Equal(platform, p.transform.parent);
        float z = p.transform.position.z;
        Play.Run("frames 30");
        Assert.True(p.transform.position.z > z + 3);
        Play.Run("axis Horizontal 1");
        // Walking off hands the player back to the ---Player parent.
        Assert.True(Until(() => p.transform.parent == GameObject.Find("---Player").transform, 60));
    }

    [Fact]
    public void SwitchIsPressedWhileThePlayerTouchesIt()
    {
        Track();
        Animator sw = Find<Animator>("Switch");
        Play.Run("axis Horizontal 1");
        Assert.True(Until(() => sw.GetBool("isPressed"), 60));
        Play.Run("axis Horizontal -1");
        Assert.True(Until(() => !sw.GetBool("isPressed"), 60));
    }

    [Fact]
    public void KarmaGoalRevealsTheWayGateWhereSukiOpensThePortalToTheResults()
    {
        Player p = Track();
        WayGateInit gate = StageManager.current.ObjectsToEnable[0].GetComponent<WayGateInit>();
        Play.Run("axis \"Mouse X\" 1", "frames 72", "axis \"Mouse X\" 0", "axis Vertical 1", "frames 20", "axis Vertical 0");
        Assert.False(gate.gameObject.activeSelf);
        // Fire is tapped at most eight times and stops as soon as karma reaches 50, which reveals
        // the gate.
        for (int i = 0; i < 8 && p.currentKarma < 50; i++) Play.Run("tap Fire1", "frames 30");
        Play.Run("frames 2");
        Assert.True(gate.gameObject.activeSelf);
        Play.Run("axis Vertical 1");
        Assert.True(Until(() => gate.sukiObj.activeSelf, 90));
        // Once the player stops, the portal stays closed for 120 frames; walking on again after 20
        // more opens it.
        Play.Run("axis Vertical 0", "frames 120");
        Assert.False(gate.portalObj.activeSelf);
        Play.Run("frames 20", "axis Vertical 1");
        Assert.True(gate.portalObj.activeSelf);
        // Entering the portal freezes time, and the results scene loads with time running again.
        Assert.True(Until(() => Time.timeScale == 0, 90));
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "Scene_ResultsScreen", 90));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheRideEndsAtTheFinishWhichStopsTheTimerAndResetsTheStageAsTheResetPortalDoes()
    {
        Player p = Track();
        GameObject win = GameObject.Find("Canvas_Win").transform.Find("WinGFX").gameObject;
        Play.Run("tap \"Hoverboard Toggle\"", "hold Vertical");
        // Riding forward on the board for up to 400 frames reaches the finish beyond z 195.
        Assert.True(Until(() => win.activeSelf, 400));
        Assert.True(p.transform.position.z > 195);
        float t = Timer.current.t;
        Play.Run("release Vertical", "frames 30");
        Assert.Equal(t, Timer.current.t);
        Assert.Equal(Color.red, Timer.current.timerText.color);
        // The stage reloads in place, which shows up as a new Player instance in the same scene.
        Assert.True(Until(() => Player.current != p, 200));
        Assert.Equal("Scene_Track", SceneManager.GetActiveScene().name);
        p = Player.current;
        GameObject box = GameObject.Find("DroppedCrate");
        // A crate inside the reset portal does not reset the stage; only the player does.
        box.transform.position = GameObject.Find("ResetPortal").transform.position;
        Play.Run("frames 10");
        Assert.Same(p, Player.current);
        Object.Destroy(box);
        // After the reload, Interact and Cancel close the shop and dialog again before the walk
        // into the portal.
        Play.Run("frames 2", "tap Interact", "tap Cancel", "axis Horizontal 1", "axis Vertical 1");
        Assert.True(Until(() => Player.current != p, 150));
        Assert.Equal("Scene_Track", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AFallOffTheTrackResetsTheStageAtTheTracksOwnDepth()
    {
        Player p = Track();
        // x -320 is off the track. The player drops below -20 before any reset, then the stage
        // resets within 60 more frames.
        p.transform.position = new Vector3(-320, 2, 0);
        Assert.True(Until(() => p.transform.position.y < -20, 120));
        Assert.Same(p, Player.current);
        Assert.True(Until(() => Player.current != p, 60));
    }

    [Fact]
    public void CitizenWalksItsWaypointsToTheLast()
    {
        Track();
        CitizenBehavior c = Find<CitizenBehavior>("Citizen");
        // Within 600 frames the citizen must reach its last waypoint index and stand within 0.01
        // of SetPoint.
        Assert.True(Until(() => c.CurrentWayPoint == c.WayPoints.Length - 1 && Vector3.Distance(c.transform.position, c.SetPoint.position) < 0.01f, 600));
    }

    [Fact]
    public void CitizenStopsToFaceAnArmedPlayer()
    {
        Player p = Track();
        CitizenBehavior c = Find<CitizenBehavior>("Citizen (1)");
        p.transform.position = c.transform.position + new Vector3(30, 0, 0);
        Play.Run("hold Fire1", "frames 40");
        Assert.True(c.GetComponent<NavMeshAgent>().isStopped);
        // A dot product above 0.99 means facing within about 8 degrees of +x, since cos 8.1° ≈
        // 0.99.
        Assert.True(Vector3.Dot(c.transform.forward, Vector3.right) > 0.99f);
        Play.Run("release Fire1", "frames 30");
        Assert.False(c.GetComponent<NavMeshAgent>().isStopped);
    }

    [Fact]
    public void HoverboardKnocksACitizenDownAndItGetsUpAgain()
    {
        Player p = Track();
        CitizenBehavior c = Find<CitizenBehavior>("Citizen");
        NavMeshAgent agent = c.GetComponent<NavMeshAgent>();
        Play.Run("tap \"Hoverboard Toggle\"", "frames 5");
        // Moving the boarding player onto the citizen disables its agent within five frames and
        // throws it above 10 units.
        p.transform.position = c.transform.position;
        Assert.True(Until(() => !agent.enabled, 5));
        Assert.True(Played("sfx_destructible_dmg"));
        Play.Run("frames 20");
        Assert.True(c.transform.position.y > 10);
        // Within 600 frames the citizen is grounded with its agent enabled again.
        Assert.True(Until(() => agent.enabled, 600));
        Assert.True(c.GetComponent<Target>().IsGrounded);
    }

    [Fact]
    public void TrafficFollowsTheRoadsAndStopsOrSpeedsForThePlayerInSight()
    {
        Player p = Track();
        CarSpawner spawner = Find<CarSpawner>("CarSpawner");
        Assert.True(Until(() => spawner.Cars.Count == 2, 300));
        PathFollower car = spawner.Cars[0].GetComponent<PathFollower>();
        CarBehavior behavior = car.GetComponent<CarBehavior>();
        Assert.Contains(car.pathCreator, spawner.paths);
        Play.Run("frames 10");
        Assert.True(car.speed > 0);
        // The first wheel turns at minus the car's speed.
        Assert.Equal(-car.speed, behavior.wheels[0].rotX);
        // 30 units along CarSight.right puts the player in the car's sight. The first car stops,
        // and the second is expected to speed up to 160.
        p.transform.position = car.transform.position + behavior.CarSight.right * 30;
        Play.Run("frames 2");
        Assert.Equal(0, car.speed);
        PathFollower fast = spawner.Cars[1].GetComponent<PathFollower>();
        p.transform.position = fast.transform.position + fast.GetComponent<CarBehavior>().CarSight.right * 30;
        Play.Run("frames 2");
        Assert.Equal(160, fast.speed);
        Play.Run("frames 300");
        // After 300 more frames the spawner still holds two cars.
        Assert.Equal(2, spawner.Cars.Count);
    }

    [Fact]
    public void ACarBelow300CatchesFireAndBurnsOut()
    {
        Track();
        CarSpawner spawner = Find<CarSpawner>("CarSpawner");
        Assert.True(Until(() => spawner.Cars.Count > 0, 300));
        Play.Run("frames 2");
        GameObject car = spawner.Cars[0];
        // 60 damage sets the car on fire. The flame follows the car, and both are gone within 400
        // frames.
        car.GetComponent<Target>().RecieveDamage(60, true);
        Play.Run("frames 2");
        PositionSet flame = GameObject.Find("particle_flame(Clone)").GetComponent<PositionSet>();
        Assert.Equal(car.transform, flame.target);
        Assert.True(Until(() => !car, 400));
        // Unity's boolean check is false for a destroyed object, so this asserts the flame went
        // with the car.
        Assert.False(flame);
    }

    [Fact]
    public void CopFortressSendsCopsOneAtATimeOnceNotorietyIsHighEnough()
    {
        Player p = Track();
        NpcSpawner spawner = Object.FindObjectOfType<NpcSpawner>();
        Play.Run("axis \"Mouse X\" 1", "frames 54", "axis \"Mouse X\" 0", "axis Vertical 1", "frames 110", "axis Vertical 0", "frames 30");
        // After the turn and walk, notoriety is still too low for any cop.
        Assert.Empty(spawner.spawnedNpcs);
        // Up to six shots are fired, stopping once notoriety reaches 4.
        for (int i = 0; i < 6 && p.Notoriety < 4; i++) Play.Run("tap Fire1", "frames 30");
        Play.Run("frames 2");
        Assert.Single(spawner.spawnedNpcs);
        Assert.True(Find<Animator>("CopFortress").GetBool("isEnabled"));
        // Cops come one at a time: a second within 130 frames, a third after 400 more.
        Play.Run("frames 130");
        Assert.Equal(2, spawner.spawnedNpcs.Count);
        Play.Run("frames 400");
        Assert.Equal(3, spawner.spawnedNpcs.Count);
    }

    [Fact]
    public void CritterStaysInItsBushUntilItWandersOff()
    {
        Track();
        Transform critter = GameObject.Find("Critter").transform;
        Near(new Vector3(27, 1, -27), critter.position);
        Play.Run("frames 400");
        Assert.True(Vector3.Distance(new Vector3(27, 1, -27), critter.position) > 1);
        Assert.Equal(1, critter.position.y, 1);
        Transform model = critter.GetComponent<Target>().TargetModel.transform;
        // A one-second frame step makes the heading change clearly between readings 20 frames
        // apart. The 1/60 step is restored before the assertion, so a failing check does not leave
        // later tests on the long step.
        EngineLoop.frameTime = 1;
        Play.Run("frames 30");
        Vector3 heading = model.forward;
        Play.Run("frames 20");
        EngineLoop.frameTime = 1f / 60;
        Assert.True(Vector3.Distance(heading, model.forward) > 0.05f);
    }

    [Fact]
    public void SceneHelpersClearEditorObjectsMeshesAndLeftoversOnDeath()
    {
        Player p = Track();
        Assert.Null(GameObject.Find("Editor_LevelNotes"));
        // The kill trigger's mesh is hidden at run time.
        Assert.False(Find<MeshRenderer>("KillTrigger").enabled);
        Assert.NotNull(GameObject.Find("TutorialSign"));
        p.Health = 10;
        Play.Run("axis Horizontal -1", "axis Vertical -1");
        // With 10 health the damage field kills the player, and two frames after death the
        // tutorial sign is gone.
        Assert.True(Until(() => p.isDead, 90));
        Play.Run("frames 2");
        Assert.Null(GameObject.Find("TutorialSign"));
    }

    [Fact]
    public void SpritesFaceTheCameraAndShowTheSideItSeesAndTheSkyTurns()
    {
        Track();
        SpriteAlignmentAnimator a = Find<SpriteAlignmentAnimator>("Citizen");
        string[] sides = { "away", "right", "towards", "left" };
        string side = null;
        foreach (float mouse in new[] { 0f, 1f })
        {
            Play.Run("axis \"Mouse X\" " + mouse, "frames 20", "axis \"Mouse X\" 0", "frames 2");
            Vector3 f = Camera.main.transform.forward;
            // The sign's yaw must match the camera's forward flattened onto the ground, to within
            // a degree.
            Assert.Equal(Quaternion.LookRotation(new Vector3(f.x, 0, f.z)).eulerAngles.y, GameObject.Find("TutorialSign").transform.eulerAngles.y, 1);
            // m_angle divided by 90, rounded and taken modulo 4 picks the side; 170 gives 1.89,
            // which rounds to 2, "towards". The fourth underscore part of the sprite name must
            // change between the two camera angles.
            Assert.Contains("_" + sides[Mathf.RoundToInt(a.m_angle / 90) % 4] + "_", a.target.sprite.name);
            Assert.NotEqual(side, a.target.sprite.name.Split('_')[3]);
            side = a.target.sprite.name.Split('_')[3];
        }
        // The skybox rotation is expected to equal 1.2 times the game time.
        Assert.Equal(Time.time * 1.2f, RenderSettings.skybox.GetFloat("_Rotation"), 3);
    }

    [Fact]
    public void CollisionSoundsPlayThroughThePoolAndRailClanksOnlyWhileGrinding()
    {
        Player p = Track();
        p.transform.position = new Vector3(40, 2, 4);
        Play.Run("hold Vertical");
        // The bin's hit sound plays on a pooled AudioPlayerObject, not on the bin.
        Assert.True(Until(() => AudioSource.log.Any(c => c.obj == "AudioPlayerObject(Clone)" && c.clip.StartsWith("bin_hit")), 60));
        p.transform.position = GameObject.Find("RailClank0").transform.position + new Vector3(0, -4, -6);
        Assert.True(Until(() => AudioSource.log.Any(c => c.obj == "RailClank0"), 60));
        // Off the rail, RailClank0 plays at volume 0.
        Assert.Equal(0, AudioSource.log.Last(c => c.obj == "RailClank0").volume);
    }

    [Fact]
    public void GrindRailPathStartsAndEndsOnItsWaypoints()
    {
        Track();
        BezierPathGenerator gen = Object.FindObjectOfType<BezierPathGenerator>();
        VertexPath path = gen.GetComponent<PathCreator>().path;
        Near(gen.waypoints[0].position, path.GetPointAtDistance(0));
        // Stop keeps a distance equal to the path length at the path's end instead of wrapping
        // back to the start.
        Near(gen.waypoints[3].position, path.GetPointAtDistance(path.length, EndOfPathInstruction.Stop));
    }

    [Fact]
    public void PathFollowerMovesItsObjectAlongItsPathAtItsSpeed()
    {
        Play.Boot();
        SceneManager.LoadScene(2);
        Play.Run("frames 62");
        PathFollower drone = Find<PathFollower>("Drone");
        // 62 frames after load the drone is expected 55 units along its path.
        Near(drone.pathCreator.path.GetPointAtDistance(55, EndOfPathInstruction.Stop), drone.transform.position);
    }

    [Fact]
    public void RailTakesOnlyTheBoardAndJumpLeavesIt()
    {
        Player p = Track();
        Vector3 start = GameObject.Find("grindRail").transform.position;
        p.transform.position = start;
        Play.Run("frames 5");
        // On foot, the player is not taken onto the rail.
        Assert.False(p.OnRail);
        Play.Run("tap \"Hoverboard Toggle\"", "frames 60");
        // With the board on, starting 12 back and 1 below the rail's start and riding forward
        // mounts the rail.
        p.transform.position = start - new Vector3(0, 1, 12);
        Play.Run("hold Vertical");
        Assert.True(Until(() => p.OnRail, 120));
        // One frame after Jump the player is off the rail, the path is cleared and the disconnect
        // sound has been logged.
        Play.Run("tap Jump", "frames 1");
        Assert.False(p.OnRail);
        Assert.Null(p.playerFol.SetPath);
        Assert.True(Played("sfx_hovergrind_disconnect"));
    }

    [Fact]
    public void ThreeInteractPressesShowTheWholeSentence()
    {
        Track(false);
        DialogManager dm = Object.FindObjectOfType<DialogManager>();
        // The press that closed the shop (and began the dialog) counts as the first.
        Play.Run("frames 3", "tap Interact", "tap Interact");
        // Two presses in a row are expected to show the whole first sentence without the 30-frame
        // wait the dialog test uses.
        Assert.Equal("Welcome to the track.", dm.dialogtext.text);
    }

    [Fact]
    public void CancelEndsTheDialogMidSentenceWithItsTextEmpty()
    {
        Track();
        Play.Run("frames 30");
        Assert.Equal("", Object.FindObjectOfType<DialogManager>().dialogtext.text);
        Play.Run("frames 1230");
        // After 1230 more frames the stage music is playing.
        Assert.True(MusicManager.current.aSrc.isPlaying);
    }
}
