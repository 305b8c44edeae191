using UnityEngine;

/// <summary>
/// The menu's controller: it holds the campaign picked in the menu, which the level's reward and
/// LoadLevel read.
/// </summary>
public class MenuController1 : MonoBehaviour
{
    public static int campaignNum;
}
