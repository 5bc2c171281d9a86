/*
 * Saves an id to PlayerPrefs once, from the device identifier or a new GUID when that is "n/a",
 * then spawns the GameManager prefab if needed.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManager;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("id"))
        {
            string uuid = SystemInfo.deviceUniqueIdentifier;
            if (uuid == "n/a") uuid = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("id", uuid);
        }
        if (GameManager.instance == null)
        {
            Instantiate(gameManager);
        }
    }
}
