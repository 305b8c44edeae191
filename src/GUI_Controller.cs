/*
 * Runs the in-game HUD and the pause, win and lose screens through static flags that other scripts
 * can also set: resume, pause, missionSuccess and missionfailed. Awake and Start reset these flags
 * and load the saved cash and coin totals. Update copies changed totals into the labels and, once
 * the kill count reaches GameController.enemiesShouldDie, starts a one-second coroutine that
 * switches to the success state. OnGUI draws in a 1024 by 728 reference layout; it shows the HUD
 * and pause button while resume is true, and otherwise fills the pause or game-over panel, with
 * success paying rewards and advancing campaign progress once per scene load. Resume, Retry, Menu,
 * NextLevel and LoadLevel are button entry points that leave the paused or ended state, and the
 * first four set Time.timeScale back to 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class GUI_Controller : MonoBehaviour
{
    /// <summary>
    /// Per-axis ratio of the current screen to the reference size, rebuilt on every OnGUI call.
    /// </summary>
    Vector3 scale;
    bool pause;
    /// <summary>
    /// Set after the first success pass, so the reward payout, campaign progress and hint choice
    /// run once; Awake clears it.
    /// </summary>
    bool trigger;
    /// <summary>
    /// True while the gameplay HUD is shown; false sends OnGUI into the pause or game-over
    /// branches.
    /// </summary>
    public static bool resume;
    public static bool gameover = true;
    public static bool gamestart = true;
    public static bool missionfailed;
    public static bool missionSuccess;
    public static int magzenebullets, totalbullets;
    /// <summary>
    /// Treated as a 0 to 100 value: the health bar fill is health / 100, so 45 gives 0.45.
    /// </summary>
    public static float health;
    public GUIStyle pausebtnstyle;
    /// <summary>
    /// Reference layout size; the GUI matrix stretches these units to the real screen, so the pause
    /// button at originalWidth - 100 sits at x 924 in these units.
    /// </summary>
    float originalWidth = 1024;
    float originalHeight = 728;
    /// <summary>
    /// Compared against GameController.enemiesShouldDie, both for the HUD counter and the success
    /// check; reset in Start.
    /// </summary>
    public static int KilledAnimals;
    public GameObject joystick;
    public GameObject playerRadarScript;

    public string hint1;
    public string hint2;
    public string hint3;
    public string hint4;
    public string hint5;
    public string hint6;

    /// <summary>
    /// Stays false until resetAdds runs two seconds after Start, and gates the one-time health
    /// clamp in OnGUI.
    /// </summary>
    public bool onceCall;

    public GameObject pausePanel,
                            gameOverPanel,
                                    successBtns,
                                        failureBtns;

    public Text PausePanelhint,
                            gameOverHint,
                                enemiesCount,
                                    ammoCount;
    public Image missionStatus;

    public Sprite success,
                    failure;

    public Image   healthBarFill;
    public Text totalCash;
    public Text totalCoins;
    /// <summary>
    /// Last totals written to the labels; Update compares them with PlayerPrefs so the labels
    /// change only when the saved value does.
    /// </summary>
    int cash,
        coin;
    /// <summary>
    /// True until the first game-over pass has shown the reward video and picked a hint; the
    /// success and failure branches share it.
    /// </summary>
    bool adstatus = true;
    /// <summary>
    /// Keeps Update from starting waitforSuccess more than once.
    /// </summary>
    bool calledOnce = true;
    /// <summary>
    /// Selects one of the six hints; any value other than 1 to 5 shows hint6.
    /// </summary>
    public int hintno = 1;

    // Use this for initialization
    void Awake()
    {
        onceCall = false;
        // Random.Range with int arguments excludes the upper bound, so this yields 1 to 6.
        hintno = UnityEngine.Random.Range (1, 7);

        hint1 = "strafing can be used during\ngun - fights. Strafe to avoid\nheavy damage whenever\npossible.";
        hint2 = "Hiding behind walls will\nhelp you avoid enemy fire.\nUse cover behined walls\nwhen fightining.";
        hint3 = "Rifles are powerfull\nthan pistols.\nuse them as much as u can.";
        hint4 = "Take out one enemy\nat a time. don't over\nburden yourself.";
        hint5 = "Flee contact if you are\ntaking too much damage\nand re work your\nattack strategy.";
        hint6 = "Real soldiers never give up.\nif you fail, try again\nuntil you succeed.";

        // Static fields keep their values across scene loads, so every flag is reset here for a
        // fresh level.
        adstatus = true;
        trigger = false;
        calledOnce = true;
        gamestart = true;
        gameover = false;
        
        Time.timeScale = 1;
        pause = false;
        resume = true;
        missionfailed = false;
        missionSuccess = false;
        
    }

    private void Start()
    {
        // Start repeats Awake's flag resets and also clears the kill count.
        KilledAnimals = 0;
        adstatus = true;
        gamestart = true;
        gameover = false;
        
        pause = false;
        resume = true;
        missionfailed = false;
        missionSuccess = false;

        // Invoke runs on scaled time, so a pause before two seconds pass delays enabling the
        // health clamp.
        Invoke("resetAdds",2);
        // GetInt returns 0 for a missing key, so a first run shows 0 cash and 0 coins.
        cash = PlayerPrefs.GetInt("TotalCash");
        coin = PlayerPrefs.GetInt("TotalCoins");

        totalCash.text = cash.ToString();
        totalCoins.text = coin.ToString();
    }

    void Update()
    {
        // The label must be active to refresh; while it is hidden, cash keeps its old value, so
        // the change is picked up once it shows again. After a success payout the saved total
        // differs from cash, so the next Update replaces the reward amount in an active label with
        // the new total.
        if (cash != PlayerPrefs.GetInt("TotalCash") && totalCash.gameObject.activeInHierarchy)
        {
            cash = PlayerPrefs.GetInt("TotalCash");
            totalCash.text = cash.ToString();
        }

        if (coin != PlayerPrefs.GetInt("TotalCoins") && totalCoins.gameObject.activeInHierarchy)
        {
            coin = PlayerPrefs.GetInt("TotalCoins");
            totalCoins.text = coin.ToString();
        }

        // Uses >=, so kills past the target still end the mission, and calledOnce limits this to
        // one coroutine.
        if (calledOnce && GUI_Controller.KilledAnimals >= GameController.enemiesShouldDie)
        {
            StartCoroutine(waitforSuccess());
            calledOnce = false;
        }

    }

    IEnumerator waitforSuccess()
    {
        // WaitForSeconds uses scaled time, so while paused the switch to success waits.
        yield return new WaitForSeconds(1f);
        // Turning resume off makes OnGUI take the !resume branch, where missionSuccess opens the
        // success panel.
        resume = false;
        missionSuccess = true;
        missionfailed = false;
    }

   void resetAdds()
    {
        onceCall = true;
    }

    void OnGUI()
    {
        // Get scale vector for GUI matrix setup
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1f;
    
        // Save old GUI matrix and apply new one
        Matrix4x4 svMat = GUI.matrix;
        // Example: on a 2048 by 1456 screen the scale is 2 by 2, so the pause button drawn at x
        // 924 lands at 1848 pixels; the saved matrix is restored at the end of OnGUI.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        // Once onceCall is true, a health of 1 or less is set to exactly 0 a single time, for
        // example 0.6 becomes 0 so the bar reads empty; this class never sets onceCall true again
        // after resetAdds.
        if (health <= 1 && health != 100 && onceCall)
        {
            onceCall = false;

            health = 0;
        }


        if (resume)
        { 
           
            // HUD values are rewritten on every OnGUI event while resume is true.
            joystick.SetActive(true);
            enemiesCount.text = KilledAnimals.ToString() + " / "+GameController.enemiesShouldDie.ToString();
            healthBarFill.fillAmount =  health/100;
            ammoCount.text = (magzenebullets.ToString() + " / " + totalbullets.ToString());
            // The pause button is not drawn once the mission has failed.
            if (!missionfailed)
            {
                // GUI.Button returns true on the click event; stopping time and clearing resume
                // makes the next OnGUI pass show the pause panel.
                if (GUI.Button(new Rect(originalWidth - 100, 53, 35, 45), "", pausebtnstyle))
                {
                    joystick.SetActive(false);
                    gameover = true;
                    Time.timeScale = 0;
                    resume = false;
                    pause = true;



                }
            }
        }
        if (!resume)
        {

            // Time is held at 0 and the hint text is reassigned on each pass while paused, using
            // the hintno chosen in Awake or at game over.
            if (pause)
            {
                pausePanel.SetActive(true);
               
                Time.timeScale = 0;
                if (hintno == 1)
                {
                    PausePanelhint.text = hint1;
                }
                else if (hintno == 2)
                {
                    PausePanelhint.text = hint2;
                }
                else if (hintno == 3)
                {
                    PausePanelhint.text = hint3;
                }
                else if (hintno == 4)
                {
                    PausePanelhint.text = hint4;
                }
                else if (hintno == 5)
                {
                    PausePanelhint.text = hint5;
                }
                else
                {
                    PausePanelhint.text = hint6;
                }
            }
            if (missionSuccess)
            {
                if (!trigger)
                {
                    gameover = true;
                    // The video call sits inside the !trigger check, so it happens once per
                    // success, before the adstatus check.
                    VideoAds.instance.ShowRewardBasedVideo();

                    // If a failure pass already cleared adstatus, campaign progress and the hint
                    // repick are skipped here, but the payout below still runs.
                    if (adstatus)
                    {
                        joystick.SetActive(false);
                        if (SceneManager.GetActiveScene().name == "GamePlay1")
                        {
                            // Progress only advances when the current level is the next
                            // uncompleted one: with 3 completed, finishing level 4 stores 4, while
                            // replaying level 2 leaves 3.
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign1Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign1Completed", PlayerPrefs.GetInt("campaign1Completed") + 1);
                            }

                        }
                        else if (SceneManager.GetActiveScene().name == "GamePlay2")
                        {
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign2Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign2Completed", PlayerPrefs.GetInt("campaign2Completed") + 1);
                            }

                        }
                        else if (SceneManager.GetActiveScene().name == "GamePlay3")
                        {
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign3Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign3Completed", PlayerPrefs.GetInt("campaign3Completed") + 1);
                            }
                        }
                        else if (SceneManager.GetActiveScene().name == "GamePlay4")
                        {
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign4Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign4Completed", PlayerPrefs.GetInt("campaign4Completed") + 1);
                            }
                        }
                        else if (SceneManager.GetActiveScene().name == "GamePlay5")
                        {
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign5Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign5Completed", PlayerPrefs.GetInt("campaign5Completed") + 1);
                            }
                        }
                        else if (SceneManager.GetActiveScene().name == "GamePlay6")
                        {
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign6Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign6Completed", PlayerPrefs.GetInt("campaign6Completed") + 1);
                            }
                        }
                        else if (SceneManager.GetActiveScene().name == "GamePlay7")
                        {
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign7Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign7Completed", PlayerPrefs.GetInt("campaign7Completed") + 1);
                            }
                        }
                        else if (SceneManager.GetActiveScene().name == "GamePlay8")
                        {
                            if (PlayerPrefs.GetInt("currentLevel") == PlayerPrefs.GetInt("campaign8Completed") + 1)
                            {
                                PlayerPrefs.SetInt("campaign8Completed", PlayerPrefs.GetInt("campaign8Completed") + 1);
                            }
                        }
                        // A new hint is picked for the game-over panel.
                        hintno = UnityEngine.Random.Range(1, 7);
                        adstatus = false;
                    }
                    gameOverPanel.SetActive(true);
                    missionStatus.sprite = success;
                    successBtns.SetActive(true);
                    // Reward is campaignNum × currentLevel × 100 cash and × 50 coins; campaign 2,
                    // level 3 gives 600 cash and 300 coins. The label text is parsed back and
                    // added to the saved totals.
                    totalCash.text = ((MenuController1.campaignNum * PlayerPrefs.GetInt("currentLevel")) * 100).ToString();
                    totalCoins.text = ((MenuController1.campaignNum * PlayerPrefs.GetInt("currentLevel")) * 50).ToString();
                    PlayerPrefs.SetInt("TotalCash", (PlayerPrefs.GetInt("TotalCash") + int.Parse(totalCash.text)));
                    PlayerPrefs.SetInt("TotalCoins", (PlayerPrefs.GetInt("TotalCoins") + int.Parse(totalCoins.text)));
                    // Set after the payout so later OnGUI passes skip this whole block and the
                    // totals are paid only once.
                    trigger = true;
                    if (hintno == 1)
                    {
                        gameOverHint.text = hint1;
                    }
                    else if (hintno == 2)
                    {
                        gameOverHint.text = hint2;
                    }
                    else if (hintno == 3)
                    {
                        gameOverHint.text = hint3;
                    }
                    else if (hintno == 4)
                    {
                        gameOverHint.text = hint4;
                    }
                    else if (hintno == 5)
                    {
                        gameOverHint.text = hint5;
                    }
                    else
                    {
                        gameOverHint.text = hint6;
                    }
                }

            }
            // This block repeats on every OnGUI call while the mission is failed. adstatus limits
            // the reward video, the joystick and the hint pick to the first pass.
            if (missionfailed)
            {
                gameover = true;

                if (adstatus)
                {
                    VideoAds.instance.ShowRewardBasedVideo();
                    joystick.SetActive(false);
                    hintno = UnityEngine.Random.Range(1, 7);
                    adstatus = false;
                }


                gameOverPanel.SetActive(true);
                missionStatus.sprite = failure;
                failureBtns.SetActive(true);
                // On failure no reward is paid and the labels show the saved totals.
                totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
                totalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();


                // The hint is reassigned on every pass, always from the same hintno picked on the
                // first pass.
                if (hintno == 1)
                {
                    gameOverHint.text = hint1;
                }
                else if (hintno == 2)
                {
                    gameOverHint.text = hint2;
                }
                else if (hintno == 3)
                {
                    gameOverHint.text = hint3;
                }
                else if (hintno == 4)
                {
                    gameOverHint.text = hint4;
                }
                else if (hintno == 5)
                {
                    gameOverHint.text = hint5;
                }
                else
                {
                    gameOverHint.text = hint6;
                }
            }
        }


        // Restoring the saved matrix keeps the scaling from affecting later GUI drawing.
        GUI.matrix = svMat;
    }
    public void Resume()
    {
        // Undoes the pause button's changes: time runs again and OnGUI returns to the HUD branch.
        gameover = false;
        Time.timeScale = 1;
        resume = true;
        pause = false;
        pausePanel.SetActive(false);
    }
    /// <summary>
    /// Reloading by build index reruns Awake and Start, which reset the static flags.
    /// </summary>
    public void Retry()
    {
        gamestart = true;
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Menu()
    {
        gamestart = true;
        Time.timeScale = 1;
        // Radar markers are cleared before leaving the scene.
        playerRadarScript.GetComponent<Radar>().DestroypreviousRadarPrefabs();
        SceneManager.LoadScene("Menu");
    }
    public void NextLevel()
    {
        gamestart = true;
        Time.timeScale = 1;
        playerRadarScript.GetComponent<Radar>().DestroypreviousRadarPrefabs();
        SceneManager.LoadScene("Menu");
        // SceneManager.LoadScene finishes loading in the next frame, so this write still runs
        // before the scene changes.
        PlayerPrefs.SetInt("MenuClicked", 1);

    }
    public void LoadLevel()
    {
        // Stays GamePlay1 when campaignNum is outside 1 to 8.
        string levelName = "GamePlay1";
        switch (MenuController1.campaignNum)
        {
            case 1:
                levelName = "GamePlay1";
                break;
            case 2:
                levelName = "GamePlay2";
                break;
            case 3:
                levelName = "GamePlay3";
                break;
            case 4:
                levelName = "GamePlay4";
                break;
            case 5:
                levelName = "GamePlay5";
                break;
            case 6:
                levelName = "GamePlay6";
                break;
            case 7:
                levelName = "GamePlay7";
                break;
            case 8:
                levelName = "GamePlay8";
                break;

        }

        SceneManager.LoadScene(levelName);
    }
}
