/*
 * Lays out by hand the objects that each scene starts with, as the host's scene builds. Register
 * puts the menu at build index 0 and GamePlay1 to GamePlay8 at indices 1 to 8. All eight levels
 * share one layout, so only the scene name and build index tell the campaigns apart. GamePlay
 * fills every field of a GameController and a GUI_Controller, using small helpers that make
 * inactive objects, text labels and enemy packs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that the game's scene files would hold, laid out through the host: the menu's eight
/// campaign buttons (build index 0), and one level layout for GamePlay1 to GamePlay8.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The tests call this again for each test, and the indices stay the same because AddScene
    /// replaces the build of a name it already holds.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("Menu", Menu);
        for (int i = 1; i <= 8; i++)
        {
            Host.AddScene("GamePlay" + i, GamePlay);
        }
    }

    static void Menu()
    {
        for (int i = 1; i <= 8; i++)
        {
            GameObject button = new GameObject("Campaign" + i);
            button.AddComponent<Image>();
            // Every button starts locked, so any unlocking has to come from the CampaignManager on
            // the button.
            button.AddComponent<Button>().interactable = false;
            // The padlock must be the button's first child, because Program and the tests read it
            // through GetChild(0).
            new GameObject("Padlock").transform.parent = button.transform;
            button.AddComponent<CampaignManager>().campaignNum = i;
        }
    }

    static void GamePlay()
    {
        // Prefabs sit under an inactive holder, so only their clones are scene objects.
        GameObject prefabs = Hidden("Prefabs");
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        game.bgmusic = new GameObject("BgMusic");
        game.bgmusic2 = new GameObject("BgMusic2");
        game.minimap = new GameObject("Minimap");
        game.mainlight = new GameObject("MainLight").AddComponent<Light>();
        // The 19 shop guns all start hidden; with gun5Unlock saved, the tests expect only index 4
        // to be active.
        game.gunsShop = new GameObject[19];
        for (int i = 0; i < game.gunsShop.Length; i++)
        {
            game.gunsShop[i] = Hidden("Gun" + (i + 1));
        }
        game.player = new GameObject("Player");
        game.playerPosition = new GameObject[11];
        for (int i = 0; i < game.playerPosition.Length; i++)
        {
            game.playerPosition[i] = new GameObject("PlayerPosition" + (i + 1));
            game.playerPosition[i].tag = "Respawn";
            // The markers sit at x = 10, 20, … 110 with z = 5, so marker index 2 is at (30, 0, 5);
            // each is tagged Respawn, so the tests can count the ones still active.
            game.playerPosition[i].transform.position = new Vector3(10 * (i + 1), 0, 5);
        }
        // The packs are parented to the inactive prefab holder, so the originals are not
        // activeInHierarchy and FindGameObjectsWithTag("Enemy") counts only spawned copies.
        game.enemyPackToInstantiate01 = Pack("Enemy01_", 4, prefabs);
        game.enemyPackToInstantiate02 = Pack("Enemy02_", 5, prefabs);
        Radar radar = new GameObject("Radar").AddComponent<Radar>();
        radar.radarPrefab = new GameObject("RadarBlip");
        radar.radarPrefab.tag = "RadarBlip";
        // The blip prefab is kept under the hidden holder so that it is not counted among the
        // RadarBlip objects; only the blips that are cloned onto enemies are.
        radar.radarPrefab.transform.parent = prefabs.transform;
        game.playerRadarScript = radar.gameObject;
        game.cam11 = new GameObject("Camera");
        game.weapon1 = new GameObject("Weapon");
        game.player1 = new GameObject("Player1");
        // The tests expect the hidden player upper to move to this position once it is shown.
        game.player1.transform.position = new Vector3(3, 1, 4);
        game.playerupper = Hidden("PlayerUpper");

        GUI_Controller gui = new GameObject("GUI").AddComponent<GUI_Controller>();
        gui.pausebtnstyle = new GUIStyle();
        gui.joystick = new GameObject("Joystick");
        gui.playerRadarScript = radar.gameObject;
        gui.pausePanel = Hidden("PausePanel");
        gui.gameOverPanel = Hidden("GameOverPanel");
        gui.successBtns = Hidden("SuccessButtons");
        gui.failureBtns = Hidden("FailureButtons");
        gui.PausePanelhint = Label("PauseHint", gui.pausePanel);
        gui.gameOverHint = Label("GameOverHint", gui.gameOverPanel);
        // A label with a null parent stays at the root, so it remains visible while the pause and
        // game-over panels are hidden.
        gui.enemiesCount = Label("EnemiesCount", null);
        gui.ammoCount = Label("AmmoCount", null);
        gui.totalCash = Label("TotalCash", null);
        gui.totalCoins = Label("TotalCoins", null);
        gui.missionStatus = new GameObject("MissionStatus").AddComponent<Image>();
        // Because it sits under the game-over panel, the status image is hidden and shown together
        // with that panel.
        gui.missionStatus.transform.parent = gui.gameOverPanel.transform;
        gui.healthBarFill = new GameObject("HealthBarFill").AddComponent<Image>();
        gui.success = new Sprite { name = "Success" };
        gui.failure = new Sprite { name = "Failure" };

        new GameObject("VideoAds").AddComponent<VideoAds>();
        new GameObject("MoreGames").AddComponent<MoreGamesScript>();
    }

    static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        // While a scene is being built, SetActive's Refresh returns early, so hiding the object
        // here sends no Awake or OnEnable.
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        if (parent != null)
        {
            text.transform.parent = parent.transform;
        }
        return text;
    }

    /// <summary>
    /// Names the copies from 1, spaces them 5 apart at z = 40 and tags each one Enemy; for example,
    /// Pack("Enemy02_", 5, h) makes Enemy02_1 to Enemy02_5 at x = 0 to 20.
    /// </summary>
    static GameObject[] Pack(string name, int count, GameObject holder)
    {
        GameObject[] pack = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            pack[i] = new GameObject(name + (i + 1));
            pack[i].tag = "Enemy";
            pack[i].transform.position = new Vector3(5 * i, 0, 40);
            pack[i].transform.parent = holder.transform;
        }
        return pack;
    }
}
