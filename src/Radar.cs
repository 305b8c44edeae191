using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's radar: marks every enemy in the scene with a blip that the minimap shows.
/// </summary>
public class Radar : MonoBehaviour
{
    public GameObject radarPrefab;
    List<GameObject> radarPrefabs = new List<GameObject>();

    /// <summary>
    /// Makes one blip for each enemy now in the scene, as a child of that enemy.
    /// </summary>
    public void callFunction()
    {
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            GameObject blip = Instantiate(radarPrefab);
            blip.transform.position = enemy.transform.position;
            blip.transform.parent = enemy.transform;
            radarPrefabs.Add(blip);
        }
    }

    public void DestroypreviousRadarPrefabs()
    {
        foreach (GameObject blip in radarPrefabs)
        {
            Destroy(blip);
        }
        radarPrefabs.Clear();
    }
}
