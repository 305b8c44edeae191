// Stand-in for the more-games (cross-promotion) service: it shows nothing and only logs that it was asked.
using UnityEngine;

public class MoreGamesScript : MonoBehaviour
{
    public static MoreGamesScript instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowMoreGames()
    {
        Debug.Log("MoreGamesScript (stand-in): more games asked for, none shown");
    }
}
