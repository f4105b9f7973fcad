/*
 * Shows every object in demolitions when DataPool.GameMode equals 2 and hides them otherwise,
 * checked again each time the component is enabled.
 */
using UnityEngine;
using UnityEngine.Assertions;
using client;
using client.data;

public class AGameElements : MonoBehaviour
{
    public GameObject[] demolitions;

    public void OnEnable() {
        int gamemode = DataPool.GameMode;
        bool found = gamemode == 2;
        foreach(GameObject go in demolitions){
            go.SetActive(found);
        }
    }
}
