/*
 * Checks the player controls on the full level scene. The constructor builds the scene with
 * Level.Build, runs one Engine.Step so the start code runs, and takes the PlayerRotation on
 * PlayerCamera and its PlayerProperties. Tests call button handlers directly and click screen
 * points with Engine.Click. They read results from component state, from static Global and
 * PlayerRotation fields, from PlayerPrefs, and from the text lines Engine.Log collects (draw,
 * sound, LoadLevel, print). Engine.Reset followed by Level.Build and one step acts as a fresh
 * start, after which the tests expect PlayerPrefs to persist and health to be set back.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 4 and 6 to 14: the player on the level scene that the start builds.</summary>
public class PlayerTests : Scene
{
    readonly PlayerRotation player;
    readonly PlayerProperties guns;

    public PlayerTests()
    {
        Level.Build();
        Engine.Step();
        player = GameObject.Find("PlayerCamera").GetComponent<PlayerRotation>();
        guns = player.SPlayerProperties;
    }

    /// <summary>
    /// Only log lines from index from onward are searched, so a test can record Engine.Log.Count
    /// before a step and ask whether that step drew something.
    /// </summary>
    static bool Logged(string prefix, int from = 0) => Engine.Log.Skip(from).Any(l => l.StartsWith(prefix));

    string[] Shown => ShownOf(guns);

    /// <summary>
    /// Lists the names of the active gun objects in a fixed order, so Assert.Equal can compare
    /// exactly which guns are shown; an empty array means every gun is hidden.
    /// </summary>
    static string[] ShownOf(PlayerProperties p) =>
        new[] { p.GunTT, p.GunMachine, p.RL, p.rocketGun, p.bazokaGun }.Where(g => g.activeSelf).Select(g => g.name).ToArray();

    [Fact]
    public void HudShowsHealthAndTurnsTheCrosshairRedOnAnEnemyOrACheckpointContainer()
    {
        // The start sets health to 500, which the HUD is expected to show as 100% in green.
        Assert.Equal("Health:100%", player.healthText.text);
        Assert.Equal(Color.green, player.healthText.color);
        Assert.True(Logged("draw cursor"));

        // Aiming at (0, 1.5, −15) with the last-hit and head-shot flags set is expected to draw
        // the red cursor and set ForceShoot to 60; aiming at the sky later gives 500.
        player.transform.LookAt(V(0, 1.5f, -15));
        Global.isLastHit = Global.isHeadShoot = true;
        int from = Engine.Log.Count;
        Engine.Step();
        Assert.True(Logged("draw red_cursor", from));
        Assert.True(Global.isPointed);
        Assert.Equal(60, Global.ForceShoot);

        player.transform.LookAt(V(8, 1.5f, 8));
        // With checkpoint 1, aiming at (8, 1.5, 8) shows animator1, and turning back to (0, 1.5,
        // −15) hides it again.
        Global.checkPoint = 1;
        Engine.Step();
        Assert.True(player.animator1.activeSelf && player.animator.enabled);
        player.transform.LookAt(V(0, 1.5f, -15));
        Engine.Step();
        Assert.False(player.animator1.activeSelf);
        player.transform.LookAt(V(0, 20, 1));
        Engine.Step();
        Assert.Equal(500, Global.ForceShoot);
    }

    [Fact]
    public void HealthColourBands()
    {
        // The colour bands are above 300 green, 151 to 300 yellow, and 150 and below red; 301/300
        // and 151/150 are the edge pairs.
        player.setHealthColor(301);
        Assert.Equal(Color.green, player.healthText.color);
        player.setHealthColor(300);
        Assert.Equal(Color.yellow, player.healthText.color);
        player.setHealthColor(151);
        Assert.Equal(Color.yellow, player.healthText.color);
        player.setHealthColor(150);
        Assert.Equal(Color.red, player.healthText.color);
    }

    [Fact]
    public void NoHealthLeftHidesTheGunsAndShowsGameOverWhoseRestartStartsAgainAtFullHealth()
    {
        Global.currentHealth = 0;
        Engine.Step();
        Assert.Empty(Shown);
        Assert.True(PlayerRotation.isPause);
        Assert.True(Logged("draw game-over-bg"));
        Assert.False(Logged("draw game-paused-bg"));

        // On the game-over screen, (800, 400) loads level 0 and (400, 400) loads level 1.
        Engine.Click(800, 400);
        Engine.Step();
        Assert.Contains("LoadLevel 0", Engine.Log);
        Engine.Click(400, 400);
        Engine.Step();
        Assert.Contains("LoadLevel 1", Engine.Log);

        // After a rebuild, the start must restore health to 500 and clear the static pause flag
        // left by game over.
        Engine.Reset();
        Level.Build();
        Engine.Step();
        Assert.Equal(500, Global.currentHealth);
        Assert.False(PlayerRotation.isPause);
    }

    [Fact]
    public void PauseButtonOpensThePauseMenuAndResumeClosesIt()
    {
        player.pauseBtnScript();
        Engine.Step();
        Assert.True(Logged("draw game-paused-bg"));
        // (600, 320) is the resume button of the pause menu; only log lines after from are
        // checked, to show that a later frame no longer draws the menu.
        Engine.Click(600, 320);
        Engine.Step();
        Assert.False(PlayerRotation.isPause);
        int from = Engine.Log.Count;
        Engine.Step();
        Assert.False(Logged("draw game-paused-bg", from));

        player.pauseBtnScript();
        Engine.Click(400, 450);
        Engine.Step();
        Assert.Contains("LoadLevel 1", Engine.Log);
    }

    [Fact]
    public void RocketFliesAlongTheAimAndBlowsUpTheGateItWasAimedAt()
    {
        PlayerPrefs.SetString("Sound", "True");
        player.weapon3Script();
        player.transform.LookAt(V(-20, 1.5f, 20));
        player.fireDown();
        Assert.True(Global.isFire && Global.isShoot);
        var rocket = GameObject.Find("Rocket(Clone)");
        Near(player.transform.forward * 30, rocket.GetComponent<Rigidbody>().velocity);
        Assert.Equal(1, player.counterRL);
        Assert.Contains("sound rocket", Engine.Log);

        Engine.Step(40);
        Assert.NotNull(GameObject.Find("Military_gate1"));
        // Turning away after 40 frames must not steer the rocket: it keeps its launch velocity and
        // still reaches the gate within 35 more frames.
        player.transform.LookAt(V(0, 20, 1));
        Engine.Step(35);
        Assert.Null(GameObject.Find("Military_gate1"));
        Assert.Contains("sound blast", Engine.Log);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        player.fireUp();
        Assert.False(Global.isFire);
    }

    [Fact]
    public void EmptyLauncherPlaysTheEmptySoundAndFiresNothing()
    {
        PlayerPrefs.SetString("Sound", "True");
        player.weapon3Script();
        player.counterRL = 0;
        player.fireDown();
        Assert.Contains("sound empty", Engine.Log);
        Assert.Null(GameObject.Find("Rocket(Clone)"));
    }

    [Fact]
    public void ReloadRefillsEachGun()
    {
        // Each gun refills to its own amount: GunMachine gets countReload 60 and burst 30, GunTT
        // gets 8 and the launcher 1, each playing its own reload animation.
        player.weapon2Script();
        player.ReloadWeapon();
        Assert.Equal((60, 30), (player.countReload, player.playerGunBurst));
        Assert.True(guns.GunMachine.GetComponent<Animation>().IsPlaying("Reload"));
        player.weapon1Script();
        player.DplayerGunBurst = 0;
        player.ReloadWeapon();
        Assert.Equal(8, player.DplayerGunBurst);
        Assert.True(guns.GunTT.GetComponent<Animation>().IsPlaying("TTReload"));
        player.weapon3Script();
        player.rlGunBurst = 0;
        player.ReloadWeapon();
        Assert.Equal(1, player.rlGunBurst);
        Assert.False(player.prefebRLPartical.activeSelf);
    }

    [Fact]
    public void AimZoomsToTheSliderAndTheSliderSetsTheFieldOfView()
    {
        player.aimBtnScript();
        Assert.True(PlayerRotation.isSnipper);
        // Aiming opens the zoom at slider value 25; the slider value is expected to become the
        // camera's field of view unchanged, so 12 gives 12.
        Assert.Equal(25, player.zoomSlider.value);
        Engine.Step();
        Assert.True(player.zoomSlider.gameObject.activeSelf);
        player.zoomSlider.value = 12;
        player.sliderValueChange();
        Assert.Equal(12, player.GetComponent<Camera>().fieldOfView);
        // Leaving the slider turns isMove off and isTouch on, and entering it does the opposite.
        player.onPointerEixtInSlider();
        Assert.True(!Global.isMove && Global.isTouch);
        player.onPointerEnterInSlider();
        Assert.True(Global.isMove && !Global.isTouch);
        player.aimBtnScript();
        Engine.Step();
        Assert.False(player.zoomSlider.gameObject.activeSelf);
    }

    [Fact]
    public void NoAimingWhileReloading()
    {
        player.weapon2Script();
        player.ReloadWeapon();
        player.aimBtnScript();
        Assert.False(PlayerRotation.isSnipper);
    }

    [Fact]
    public void WeaponListOpensAndIsSwitchedOffAfterClosing()
    {
        player.weaponBtnScript();
        Assert.Equal("weapon_dialog_in", player.weaponAnimator.state);
        player.weaponBtnScript();
        Assert.Equal("weapon_dialog_out", player.weaponAnimator.state);
        // After closing, the dialog object stays active through 35 frames and is switched off,
        // together with its animator, by frame 37.
        Engine.Step(35);
        Assert.True(player.weaponAnimator.gameObject.activeSelf);
        Engine.Step(2);
        Assert.False(player.weaponAnimator.gameObject.activeSelf || player.weaponAnimator.enabled);
    }

    [Fact]
    public void ChosenGunIsTheOnlyOneShownAndIsShownOnTheNextStart()
    {
        player.weapon2Script();
        Assert.Equal(new[] { "GunMachine" }, Shown);
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("SelectedGun"), Global.selGun));
        Assert.Same(guns.GunMachine, Global.gunHitPoint);
        Assert.True(player.currentWeaponImage[1].gameObject.activeSelf);

        // The rebuilt scene is expected to show GunMachine again, read back from the SelectedGun
        // preference.
        Engine.Reset();
        Level.Build();
        Engine.Step();
        Assert.Equal(new[] { "GunMachine" }, ShownOf(GameObject.Find("PlayerProperties").GetComponent<PlayerProperties>()));
    }

    [Fact]
    public void LockedGunOpensTheBuyDialogAndStaysLockedUntilTheStoreAnswersPaid()
    {
        // A locked gun opens the buy dialog and sets timeScale to 0 while it is open; noBtn closes
        // it and sets timeScale back to 1.
        player.weapon4Script();
        Assert.True(player.buyDialog.activeSelf);
        Assert.Equal(("mp5k", player.gunSprite[0], 0f), (player.gunName.text, player.gunImage.sprite, Time.timeScale));
        player.noBtn();
        Assert.False(player.buyDialog.activeSelf);
        Assert.Equal(1, Time.timeScale);

        player.weapon5Script();
        Assert.Equal("UMP", player.gunName.text);
        // Yes without a paid answer from the store leaves weapon 5 locked; after
        // AnswerPaidInTest(true), yes stores "yes" under Gun2 and weapon 5 then shows bazokaGun.
        player.yesBtn();
        player.weapon5Script();
        Assert.True(player.buyDialog.activeSelf);
        Assert.DoesNotContain("bazokaGun", Shown);

        AppStore.AnswerPaidInTest(true);
        player.yesBtn();
        Assert.Equal("yes", PlayerPrefs.GetString("Gun2"));
        player.weapon5Script();
        Assert.Equal(new[] { "bazokaGun" }, Shown);
    }

    [Fact]
    public void ReplayResetsGlobalsAndLoadsTheMenu()
    {
        Time.timeScale = 0;
        Global.currentHealth = 10;
        Global.isFailed = true;
        player.replayBtnScirpt();
        Assert.Equal((1f, 500f, false), (Time.timeScale, Global.currentHealth, Global.isFailed));
        Assert.Contains("LoadLevel 0", Engine.Log);
    }

    [Fact]
    public void SoundSettingSwitchesTheHelicoptersAudio()
    {
        var audio = GameObject.Find("Apache(Clone)").GetComponent<AudioSource>();
        // The Sound preference holds the string "True" or "False", and one frame is enough for the
        // helicopter clone's AudioSource to follow it.
        PlayerPrefs.SetString("Sound", "False");
        Engine.Step();
        Assert.False(audio.enabled);
        PlayerPrefs.SetString("Sound", "True");
        Engine.Step();
        Assert.True(audio.enabled);
    }

    [Fact]
    public void PlayerPropertiesStartResetAndSave()
    {
        Assert.Equal((30, 0, 0, 3000f), (guns.playerAmmos, guns.playerArmorPower, guns.playerGernadesHave, guns.playerHealth));
        guns.playerAmmos = 3;
        guns.playerHealth = 1;
        guns.resetPlayerProperties();
        Assert.Equal((30, 3000f), (guns.playerAmmos, guns.playerHealth));
        guns.savePlayerProperties();
        Assert.Contains("print savePlayerProperties", Engine.Log);
    }

    [Fact]
    public void LanguageIsChineseOnlyOnAChineseSystem()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            // A new Global object is added and stepped once per culture, so its start code reads
            // the current UI culture each time.
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Level.Put("Global").AddComponent<Global>();
            Engine.Step();
            Assert.Equal("C", Global.language);
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Level.Put("Global").AddComponent<Global>();
            Engine.Step();
            Assert.Equal("E", Global.language);
        }
        finally
        {
            // CurrentUICulture belongs to the running thread, so it is put back even when an
            // assertion throws, leaving later tests on this thread unaffected.
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
