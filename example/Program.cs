/*
 * Drives the example from start to finish. It registers the scenes, loads the menu for one frame
 * and prints each campaign button's lock state. It then sets the chosen campaign and level the way
 * the menu would, loads that gameplay scene, advances 90 frames and prints the HUD texts, enemy
 * count, player position and level settings. Host.Frame has to run after each LoadScene, because
 * the host builds a pending scene only at the start of its next frame.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the menu and prints its campaign buttons, then loads one level as
/// the menu does, runs 3 seconds of frames and prints what the level shows.
/// Usage: dotnet run --project example -- [campaign] [level]
/// </summary>
public static class Program
{
    const float frameTime = 1f / 30;

    public static void Main(string[] args)
    {
        // Campaign and level come from the first two arguments and default to 1; int.Parse throws
        // on an argument that is not a whole number.
        int campaign = args.Length > 0 ? int.Parse(args[0]) : 1;
        int level = args.Length > 1 ? int.Parse(args[1]) : 1;
        Scenes.Register();

        SceneManager.LoadScene("Menu");
        Host.Frame(frameTime);
        foreach (CampaignManager button in GameObject.FindObjectsOfType<CampaignManager>())
        {
            Console.WriteLine("campaign " + button.campaignNum + ": " + (button.GetComponent<Button>().interactable ? "unlocked" : "locked")
                              + ", padlock " + (button.transform.GetChild(0).gameObject.activeSelf ? "shown" : "hidden"));
        }

        // Both values must be in place before the frame that builds the level, because the level
        // reads them when its scripts start.
        MenuController1.campaignNum = campaign;
        PlayerPrefs.SetInt("currentLevel", level);
        SceneManager.LoadScene("GamePlay" + campaign);
        // 90 frames of 1/30 s each advance Time.time by 3 seconds at time scale 1, which is the
        // "after 3 s" in the printout.
        for (int i = 0; i < 90; i++)
        {
            Host.Frame(frameTime);
        }
        GameController game = GameObject.FindObjectsOfType<GameController>()[0];
        GUI_Controller gui = GameObject.FindObjectsOfType<GUI_Controller>()[0];
        Vector3 at = game.player.transform.position;
        Console.WriteLine(SceneManager.GetActiveScene().name + ", level " + level + " after 3 s:");
        Console.WriteLine("  kills " + gui.enemiesCount.text + ", ammo " + gui.ammoCount.text + ", cash " + gui.totalCash.text
                          + ", coins " + gui.totalCoins.text + ", health bar " + gui.healthBarFill.fillAmount);
        Console.WriteLine("  enemies spawned " + GameObject.FindGameObjectsWithTag("Enemy").Length + ", player at " + at
                          + " (position marker " + (Array.FindIndex(game.playerPosition, p => p.transform.position.Equals(at)) + 1) + ")");
        Console.WriteLine("  music " + (game.bgmusic.activeSelf ? "on" : "off") + ", minimap " + (game.minimap.activeSelf ? "shown" : "hidden")
                          + ", light " + game.mainlight.intensity + " with " + game.mainlight.shadows + " shadows");
    }
}
