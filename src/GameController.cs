/*
 * Sets up a level from saved settings and runs its enemy waves. Awake applies the sound, minimap
 * and light-quality preferences and shows unlocked guns, then one second later moves playerupper
 * to player1 and reparents the camera and weapon under it. Start works out the kill target
 * enemiesShouldDie from currentLevel, picks an enemy pack by level parity, spawns the first wave
 * and places the player at a level-specific marker; the markers are destroyed five seconds later.
 * Update keeps the minimap visible, forces a garbage collection every 30 frames, and spawns
 * another wave with a radar refresh whenever the static waveIndexCounter equals 13.
 */
using UnityEngine;

using System;

public class GameController : MonoBehaviour
{
    public static int enemyDeathCounter;
    /// <summary>
    /// This class only resets it; Update acts when it equals exactly 13.
    /// </summary>
    public static int waveIndexCounter;
    GameObject[] enemiesPackToLoad;
    /// <summary>
    /// Running total spawned across waves, used by spawnEnemies to stop at enemiesShouldDie.
    /// </summary>
    int enemiesGenerated;
    int generatedInThisWave;
    public static int enemiesShouldDie;
    public GameObject player;
    public static float playerHealthBarWidth;
    public GameObject playerRadarScript;
    public GameObject[] playerPosition;

    public GameObject[] enemyPackToInstantiate01;
    public GameObject[] enemyPackToInstantiate02;
    GameObject[] spawnThisEnemyPack;

    public GameObject minimap;
    public GameObject[] gunsShop;
    public Light mainlight;

    public GameObject bgmusic;
    public GameObject bgmusic2;

    public GameObject cam11;
    public GameObject weapon1;


    public GameObject player1;
    public GameObject playerupper;

    void Awake()
    {
        // GetInt returns 0 for missing keys, so by default the music is off, the minimap is shown
        // and the light uses the low-quality settings.
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            this.bgmusic.SetActive(true);
            bgmusic2.SetActive(true);
        }
        else
        {
            this.bgmusic.SetActive(false);
            bgmusic2.SetActive(false);
        }
        if (PlayerPrefs.GetInt("minimap") == 2)
        {
            minimap.SetActive(false);
        }
        else
        {
            minimap.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Quality") == 1)
        {
            mainlight.intensity = 0.6f;
            mainlight.shadows = LightShadows.Soft;
        }
        else
        {
            mainlight.intensity = 0.1f;
            mainlight.shadows = LightShadows.None;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;


        unlocksGuns();
        // ResetValues runs one second later on scaled time.
        Invoke("ResetValues", 1f);
    }

    void ResetValues()
    {

        // Assigning transform.parent keeps world positions, so the camera and weapon stay where
        // they are while following playerupper from now on.
        playerupper.transform.position = player1.transform.position;
        cam11.transform.parent = playerupper.transform;
        weapon1.transform.parent = playerupper.transform;
        playerupper.SetActive(true);
        

    }
    /// <summary>
    /// Unlock key gunN maps to gunsShop[N - 1], so gunsShop needs an entry at that index for every
    /// unlocked gun, up to 19 entries.
    /// </summary>
    void unlocksGuns()
    {
        if (PlayerPrefs.GetInt("gun1Unlock") == 1)
        {
            gunsShop[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun2Unlock") == 1)
        {
            gunsShop[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun3Unlock") == 1)
        {
            gunsShop[2].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun4Unlock") == 1)
        {
            gunsShop[3].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun5Unlock") == 1)
        {
            gunsShop[4].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun6Unlock") == 1)
        {
            gunsShop[5].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun7Unlock") == 1)
        {
            gunsShop[6].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun8Unlock") == 1)
        {
            gunsShop[7].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun9Unlock") == 1)
        {
            gunsShop[8].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun10Unlock") == 1)
        {
            gunsShop[9].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun11Unlock") == 1)
        {
            gunsShop[10].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun12Unlock") == 1)
        {
            gunsShop[11].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun13Unlock") == 1)
        {
            gunsShop[12].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun14Unlock") == 1)
        {
            gunsShop[13].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun15Unlock") == 1)
        {
            gunsShop[14].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun16Unlock") == 1)
        {
            gunsShop[15].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun17Unlock") == 1)
        {
            gunsShop[16].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun18Unlock") == 1)
        {
            gunsShop[17].SetActive(true);
        }
        if (PlayerPrefs.GetInt("gun19Unlock") == 1)
        {
            gunsShop[18].SetActive(true);
        }

    }
    void Start()
    {
        enemyDeathCounter = 0;
        waveIndexCounter = 0;
        enemiesGenerated = 0;
        generatedInThisWave = 0;
        // Level 1 needs 6 kills and any other level n needs n + 7, so level 2 needs 9 and level 4
        // needs 11.
        enemiesShouldDie = PlayerPrefs.GetInt("currentLevel") == 1 ? 6 : (6 + (PlayerPrefs.GetInt("currentLevel") - 1) + 2);
        playerHealthBarWidth = 250;
        // Even levels use pack 02 and odd levels use pack 01.
        if (PlayerPrefs.GetInt("currentLevel") % 2 == 0)
        {

            spawnThisEnemyPack = enemyPackToInstantiate02;
        }
        else
        {
            spawnThisEnemyPack = enemyPackToInstantiate01;
        }
        spawnEnemies(spawnThisEnemyPack);
        // Levels 1 to 11 use index currentLevel - 1, and level 12 onward starts again at index 1
        // and wraps at the array's end, so at least 11 positions are needed. A currentLevel below
        // 1 gives a negative index and throws.
        if (PlayerPrefs.GetInt("currentLevel") - 1 > 10)
        {
            player.transform.position = playerPosition[(PlayerPrefs.GetInt("currentLevel") - 11) % playerPosition.Length].transform.position;
        }
        else
        {
            player.transform.position = playerPosition[PlayerPrefs.GetInt("currentLevel") - 1].transform.position;
        }
        
        // The player has already been placed, so the markers can be destroyed five seconds later.
        Invoke("destroyPositionsAfterAllocation", 5f);
    }
    void destroyPositionsAfterAllocation()
    {
        foreach (GameObject Position in playerPosition)
        {
            Destroy(Position);
        }

    }
    void Update()
    {
        // Unless setting 2 hides it, any deactivation of the minimap is undone on the next Update.
        if (PlayerPrefs.GetInt("minimap") != 2 && !minimap.gameObject.activeInHierarchy)
        {
            minimap.gameObject.SetActive(true);
            Debug.Log("actieve");
        }
        if ((Time.frameCount % 30) == 0)
            System.GC.Collect();
        // Only exact equality triggers a wave, and the counter is reset first so the wave spawns
        // once.
        if (waveIndexCounter == 13)
        {
            waveIndexCounter = 0;
            spawnEnemies(spawnThisEnemyPack);
            Radar playerRadarScriptradar = playerRadarScript.GetComponent<Radar>();
            playerRadarScriptradar.DestroypreviousRadarPrefabs();
            playerRadarScriptradar.callFunction();

        }
    }

    /// <summary>
    /// Spawns pack element i only while i + 1 is within the remaining target. With a target of 11
    /// and an 8-enemy pack, the first wave spawns 8 and the next spawns the first 3; after that
    /// nothing more spawns. An empty array leaves the totals unchanged.
    /// </summary>
    void spawnEnemies(GameObject[] enemies)
    {

        for (int i = 0; i < enemies.Length; i++)
        {
            if ((i + 1) <= (enemiesShouldDie - enemiesGenerated))
            {
                Instantiate(enemies[i]);
                generatedInThisWave++;
            }

            // The wave count is added to the running total on the last element.
            if ((i + 1) == enemies.Length)
            {
                enemiesGenerated = enemiesGenerated + generatedInThisWave;
                generatedInThisWave = 0;

            }

        }


    }
    //******************* more games ************
    public void MoreGames()
    {
        // Hands off to MoreGamesScript.instance.
        MoreGamesScript.instance.ShowMoreGames();
    }

}
