/*
 * Shows a campaign button as locked or unlocked from saved PlayerPrefs progress, refreshed
 * whenever the button is enabled. UnlockAllCampaigns stores a global flag and applies the unlocked
 * look to every CampaignManager found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CampaignManager : MonoBehaviour {

	/// <summary>
	/// Holds the first instance to run Awake; later instances leave it unchanged.
	/// </summary>
	public static CampaignManager instance;
	public int campaignNum;
	CampaignManager[] campaignArray;

	// Use this for initialization
	void Awake () {
		if(instance == null){
			instance = this;
		}
	}

	void OnEnable(){
		// A missing key reads as 0, so a campaign stays locked until its saved count reaches 20.
		if (PlayerPrefs.GetInt ("campaign" + campaignNum + "Completed") >= 20 || PlayerPrefs.GetInt("AllCampaignsUnlocked") == 1) {
			GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			transform.GetChild (0).gameObject.SetActive (false); //Hide padlock;
			GetComponent<Button> ().interactable = true;
		} else {
			GetComponent<Image> ().color = new Color (0.78f, 0.78f, 0.78f, 0.78f);
			transform.GetChild (0).gameObject.SetActive (true);
		}
	}

    public void UnlockAllCampaigns() {
        PlayerPrefs.SetInt("AllCampaignsUnlocked", 1);
        // Buttons already enabled need this refresh, because OnEnable does not run again.
        campaignArray = GameObject.FindObjectsOfType<CampaignManager>();
        for (int i = 0; i < campaignArray.Length; i++) {
            campaignArray[i].gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            campaignArray[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            campaignArray[i].gameObject.GetComponent<Button>().interactable = true;
        }
    }
}
