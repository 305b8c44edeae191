/*
 * Checks each behaviour of the menu and level scripts by loading the example's scenes on the host
 * and advancing frames of 1/30 s. The constructor re-registers the scenes and resets the saved
 * values, screen size and campaign. Parallel runs are turned off because the host, Time,
 * PlayerPrefs and the scripts' static fields are shared by the whole process. Level sets the
 * campaign and level before the frame that builds the scene, Output captures console text such as
 * the ad service's log line, and the assertions read scene objects through the find helpers.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job the scripts do, through the example's scenes on the Unity stand-in.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Screen.width = 1024;
        Screen.height = 728;
        MenuController1.campaignNum = 1;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(1f / 30);
        }
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame is enough, because Host.Frame first carries out the pending load and then
        // sends Start and Update.
        Run(1);
    }

    static GameController Level(int campaign, int level)
    {
        MenuController1.campaignNum = campaign;
        PlayerPrefs.SetInt("currentLevel", level);
        Load("GamePlay" + campaign);
        return Find<GameController>();
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        // Indexing throws if no active object has the component, so a test fails here if its scene
        // lacks that component.
        return GameObject.FindObjectsOfType<T>()[0];
    }

    static int Count(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Length;
    }

    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // The finally block restores the console even when the action throws, so later tests
            // still write to the real output.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static CampaignManager Campaign(int number)
    {
        return GameObject.FindObjectsOfType<CampaignManager>().Single(c => c.campaignNum == number);
    }

    static void AssertLocked(CampaignManager campaign, bool locked)
    {
        // The locked state is expected as the tinted colour, the padlock shown and the button not
        // interactable; the unlocked state is white, with the padlock hidden and the button
        // interactable.
        Assert.Equal(locked ? new Color(0.78f, 0.78f, 0.78f, 0.78f) : new Color(1, 1, 1, 1), campaign.GetComponent<Image>().color);
        Assert.Equal(locked, campaign.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(!locked, campaign.GetComponent<Button>().interactable);
    }

    [Fact]
    public void CampaignLockFollowsCompletionsAndUnlockAllFlag()
    {
        // A completion count of 20 is expected to unlock campaign 2, while 19 leaves campaign 3
        // locked.
        PlayerPrefs.SetInt("campaign2Completed", 20);
        PlayerPrefs.SetInt("campaign3Completed", 19);
        Load("Menu");
        AssertLocked(Campaign(1), true);
        AssertLocked(Campaign(2), false);
        AssertLocked(Campaign(3), true);

        PlayerPrefs.SetInt("AllCampaignsUnlocked", 1);
        Load("Menu");
        AssertLocked(Campaign(3), false);
    }

    [Fact]
    public void UnlockAllCampaignsReachesActiveButtonsAndInactiveOnesOnEnable()
    {
        Load("Menu");
        CampaignManager hidden = Campaign(4);
        // Campaign 4 is inactive while the unlock runs, so it is expected to stay locked until
        // reactivating it sends OnEnable through Host.Refresh.
        hidden.gameObject.SetActive(false);
        Campaign(1).UnlockAllCampaigns();
        Assert.Equal(1, PlayerPrefs.GetInt("AllCampaignsUnlocked"));
        AssertLocked(Campaign(8), false);
        AssertLocked(hidden, true);
        hidden.gameObject.SetActive(true);
        AssertLocked(hidden, false);
    }

    [Fact]
    public void LevelSettingsFollowSavedValues()
    {
        PlayerPrefs.SetInt("soundfx", 1);
        PlayerPrefs.SetInt("minimap", 2);
        PlayerPrefs.SetInt("Quality", 1);
        PlayerPrefs.SetInt("gun5Unlock", 1);
        GameController game = null;
        Assert.DoesNotContain("actieve", Output(() => game = Level(1, 1)));
        Assert.True(game.bgmusic.activeSelf && game.bgmusic2.activeSelf);
        Assert.False(game.minimap.activeSelf);
        Assert.Equal(0.6f, game.mainlight.intensity);
        Assert.Equal(LightShadows.Soft, game.mainlight.shadows);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 19).Where(i => game.gunsShop[i].activeSelf));

        // Counting from the load frame, the upper player must still be hidden after 25 more frames
        // but shown after 35.
        Run(25);
        Assert.False(game.playerupper.activeSelf);
        Run(10);
        Assert.True(game.playerupper.activeSelf);
        Assert.Equal(game.player1.transform.position, game.playerupper.transform.position);
        Assert.Same(game.playerupper.transform, game.cam11.transform.parent);
        Assert.Same(game.playerupper.transform, game.weapon1.transform.parent);

        // With nothing saved, the level must fall back to the minimap shown, the music off, a dim
        // light without shadows and no shop guns.
        PlayerPrefs.DeleteAll();
        Assert.DoesNotContain("actieve", Output(() => game = Level(1, 1)));
        Assert.True(game.minimap.activeSelf);
        Assert.False(game.bgmusic.activeSelf || game.bgmusic2.activeSelf);
        Assert.Equal(0.1f, game.mainlight.intensity);
        Assert.Equal(LightShadows.None, game.mainlight.shadows);
        Assert.DoesNotContain(game.gunsShop, g => g.activeSelf);
    }

    [Fact]
    public void LevelStartSetsQuotaPackAndPlayerPosition()
    {
        // Campaign 2, level 3 is expected to have a kill quota of 10 and a 4-enemy pack, and to
        // place the player on marker index 2, which is (30, 0, 5).
        GameController game = Level(2, 3);
        Assert.Equal(10, GameController.enemiesShouldDie);
        Assert.Equal(4, Count("Enemy"));
        Assert.Equal(game.playerPosition[2].transform.position, game.player.transform.position);

        game = Level(1, 1);
        Assert.Equal(6, GameController.enemiesShouldDie);
        Assert.Equal(4, Count("Enemy"));

        game = Level(1, 12);
        Assert.Equal(19, GameController.enemiesShouldDie);
        Assert.Equal(5, Count("Enemy"));
        Assert.Equal(game.playerPosition[1].transform.position, game.player.transform.position);
        // The markers must still be active 140 frames after the load frame and gone from the
        // Respawn count 20 frames later.
        Run(140);
        Assert.Equal(11, Count("Respawn"));
        Run(20);
        Assert.Equal(0, Count("Respawn"));

        game = Level(1, 22);
        Assert.Equal(game.playerPosition[0].transform.position, game.player.transform.position);
    }

    [Fact]
    public void EnemyWavesSpawnUpToTheQuotaAndRefreshTheRadar()
    {
        Level(1, 2);
        Assert.Equal(5, Count("Enemy"));
        for (int wave = 0; wave < 2; wave++)
        {
            // Forcing the counter to 13 makes the next frame spawn a wave. A second pass must
            // still leave exactly 9 enemies and 9 blips, each blip parented to an enemy.
            GameController.waveIndexCounter = 13;
            Run(1);
            Assert.Equal(0, GameController.waveIndexCounter);
            Assert.Equal(9, Count("Enemy"));
            Assert.Equal(9, Count("RadarBlip"));
            Assert.All(GameObject.FindGameObjectsWithTag("RadarBlip"), b => Assert.Equal("Enemy", b.transform.parent.gameObject.tag));
        }
    }

    [Fact]
    public void MoreGamesAsksTheService()
    {
        GameController game = Level(1, 1);
        Assert.Contains("more games", Output(game.MoreGames));
    }

    [Fact]
    public void HudShowsTotalsKillsAmmoAndHealth()
    {
        PlayerPrefs.SetInt("TotalCash", 120);
        PlayerPrefs.SetInt("TotalCoins", 45);
        Level(1, 1);
        GUI_Controller gui = Find<GUI_Controller>();
        // The expected kill text "3 / 6" pairs these kills with the quota of 6 that campaign 1,
        // level 1 has in LevelStartSetsQuotaPackAndPlayerPosition.
        GUI_Controller.KilledAnimals = 3;
        GUI_Controller.magzenebullets = 12;
        GUI_Controller.totalbullets = 90;
        GUI_Controller.health = 75;
        Run(1);
        Assert.Equal("120", gui.totalCash.text);
        Assert.Equal("45", gui.totalCoins.text);
        Assert.Equal("3 / 6", gui.enemiesCount.text);
        Assert.Equal("12 / 90", gui.ammoCount.text);
        Assert.Equal(0.75f, gui.healthBarFill.fillAmount);

        PlayerPrefs.SetInt("TotalCash", 500);
        PlayerPrefs.SetInt("TotalCoins", 50);
        // Health of 0.5 must survive one frame and be 0 after 60 more frames.
        GUI_Controller.health = 0.5f;
        Run(1);
        Assert.Equal("500", gui.totalCash.text);
        Assert.Equal("50", gui.totalCoins.text);
        Assert.Equal(0.5f, GUI_Controller.health);
        Run(60);
        Assert.Equal(0f, GUI_Controller.health);
    }

    [Fact]
    public void PauseButtonScalesWithTheScreenAndResumeRestores()
    {
        // The screen is double the default 1024 × 728. A click at the default spot (940, 75) must
        // not pause, while the doubled spot (1880, 150) must, so the pause button is expected to
        // scale with the screen.
        Screen.width = 2048;
        Screen.height = 1456;
        Level(1, 1);
        GUI_Controller gui = Find<GUI_Controller>();
        Host.Click(940, 75);
        Run(1);
        Assert.Equal(1f, Time.timeScale);

        Host.Click(1880, 150);
        Run(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(gui.joystick.activeSelf);
        Assert.True(gui.pausePanel.activeSelf);
        // Reflection reads the hint field numbered by hintno, such as hint2 when hintno is 2, and
        // the pause panel must show that text.
        Assert.Equal(typeof(GUI_Controller).GetField("hint" + gui.hintno).GetValue(gui), gui.PausePanelhint.text);

        gui.Resume();
        Run(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gui.pausePanel.activeSelf);
        Assert.True(gui.joystick.activeSelf);
    }

    [Fact]
    public void MissionSuccessPaysOnceAndAdvancesOnlyTheNextLevel()
    {
        PlayerPrefs.SetInt("TotalCash", 1000);
        PlayerPrefs.SetInt("campaign2Completed", 2);
        Level(2, 3);
        GUI_Controller gui = Find<GUI_Controller>();
        // Ten kills meet the quota of 10 for campaign 2, level 3. The game-over panel must not
        // appear in the first 21 frames after the load but must appear within the next 40.
        GUI_Controller.KilledAnimals = 10;
        Run(20);
        Assert.False(gui.gameOverPanel.activeSelf);
        string output = Output(() => Run(40));
        Assert.Contains("rewarded video", output);
        Assert.True(gui.gameOverPanel.activeSelf && gui.successBtns.activeSelf);
        Assert.Same(gui.success, gui.missionStatus.sprite);
        // The completion count moves from 2 to 3 only because level 3 is the next level. The
        // reward is 600 cash and 300 coins.
        Assert.Equal(3, PlayerPrefs.GetInt("campaign2Completed"));
        Assert.Equal(1600, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(300, PlayerPrefs.GetInt("TotalCoins"));

        // Replaying level 3 with 5 completions must pay another 600 (1600 + 600 = 2200) but leave
        // the count at 5.
        PlayerPrefs.SetInt("campaign2Completed", 5);
        Level(2, 3);
        GUI_Controller.KilledAnimals = 10;
        Run(40);
        Assert.Equal(5, PlayerPrefs.GetInt("campaign2Completed"));
        Assert.Equal(2200, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void MissionFailureShowsStoredTotalsWithoutRewardOrPauseButton()
    {
        PlayerPrefs.SetInt("TotalCash", 700);
        PlayerPrefs.SetInt("TotalCoins", 70);
        Level(1, 1);
        GUI_Controller gui = Find<GUI_Controller>();
        GUI_Controller.missionfailed = true;
        // At the default screen size this click lands on the pause button, and the time scale must
        // stay 1 once the mission has failed.
        Host.Click(940, 75);
        Run(1);
        Assert.Equal(1f, Time.timeScale);

        GUI_Controller.resume = false;
        // Exactly one rewarded-video log line is expected over these two frames, and the stored
        // cash must not grow.
        Assert.Single(Output(() => Run(2)).Split('\n'), line => line.Contains("rewarded video"));
        Assert.True(gui.gameOverPanel.activeSelf && gui.failureBtns.activeSelf);
        Assert.False(gui.successBtns.activeSelf || gui.pausePanel.activeSelf);
        Assert.Same(gui.failure, gui.missionStatus.sprite);
        Assert.Equal("700", gui.totalCash.text);
        Assert.Equal("70", gui.totalCoins.text);
        Assert.Equal(700, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void RetryReloadsTheSceneByBuildIndex()
    {
        Level(3, 1);
        GUI_Controller gui = Find<GUI_Controller>();
        Host.Click(940, 75);
        Run(1);
        GUI_Controller.KilledAnimals = 2;
        // The earlier click paused the game, so Retry must reset the time scale to 1 at once; the
        // reload then happens on the next frame.
        gui.Retry();
        Assert.Equal(1f, Time.timeScale);
        Run(1);
        Assert.Equal("GamePlay3", SceneManager.GetActiveScene().name);
        // GamePlay3 has build index 3, because Register puts the menu at index 0 and GamePlay1 to
        // GamePlay8 at indices 1 to 8.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(gui, Find<GUI_Controller>());
        Assert.True(GUI_Controller.resume);
        Assert.Equal(0, GUI_Controller.KilledAnimals);
        Assert.False(Find<GUI_Controller>().pausePanel.activeSelf);
    }

    [Fact]
    public void MenuAndNextLevelClearTheRadarAndLoadTheMenu()
    {
        Level(1, 1);
        GameController.waveIndexCounter = 13;
        Run(1);
        // Level 1 starts with 4 enemies, and the forced wave brings the count to 6, with one blip
        // each.
        Assert.Equal(6, Count("RadarBlip"));
        Time.timeScale = 0;
        // Menu must destroy the blips and reset the time scale before it returns; the Menu scene
        // loads only on the next frame.
        Find<GUI_Controller>().Menu();
        Assert.Equal(0, Count("RadarBlip"));
        Assert.Equal(1f, Time.timeScale);
        Run(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("MenuClicked"));

        Level(1, 1);
        Find<GUI_Controller>().NextLevel();
        Run(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // NextLevel also leads to the menu, but unlike Menu it must save MenuClicked as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("MenuClicked"));
    }

    [Fact]
    public void LoadLevelPicksTheCampaignScene()
    {
        Level(1, 1);
        MenuController1.campaignNum = 5;
        Find<GUI_Controller>().LoadLevel();
        Run(1);
        Assert.Equal("GamePlay5", SceneManager.GetActiveScene().name);

        // No scene GamePlay9 is registered, and a campaign number of 9 is expected to fall back to
        // GamePlay1.
        MenuController1.campaignNum = 9;
        Find<GUI_Controller>().LoadLevel();
        Run(1);
        Assert.Equal("GamePlay1", SceneManager.GetActiveScene().name);
    }
}
