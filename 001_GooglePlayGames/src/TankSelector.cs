/*
 * Shows one hangar tank model at a time at defaultPos and saves the choice in PlayerPrefs as
 * "TankIndex". Each tank's arrow is enabled only while the manager marks that tank as bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankSelector : MonoBehaviour {

    public HangarManager manager;

    public Tanks[] tanks;

    public Transform defaultPos;

    bool check;

    [HideInInspector]
    public int tankIndex;

    void Awake()
    {
        ChangeTank(PlayerPrefs.GetInt("TankIndex"));
    }

    void Update()
    {
        for (int i = 0; i < tanks.Length; i++)
        {
            // manager.tanks must line up with tanks index by index.
            if (manager.tanks[i].tankBuyed)
            {
                tanks[i].arrow.enabled = true;
            }
            else
            {
                tanks[i].arrow.enabled = false;
            }
        }
    }

    public void ChangeTank(int index)
    {
        tankIndex = index;
        // The first call always applies the tank, so the saved tank shows on load. Later calls
        // skip the change when the index equals the saved one.
        if (!check)
        {
            Change();
            check = true;
        }
        else if (PlayerPrefs.GetInt("TankIndex") != index)
        {
            Change();
        }
    }

    void Change()
    {
        for (int i = 0; i < tanks.Length; i++)
        {
            tanks[i].tanks.gameObject.SetActive(false);
            tanks[i].tanks.position = defaultPos.position;
        }
        tanks[tankIndex].tanks.gameObject.SetActive(true);
        tanks[tankIndex].tanks.position = defaultPos.position;
        PlayerPrefs.SetInt("TankIndex", tankIndex);
    }

    [System.Serializable]
    public class Tanks
    {
        public Transform tanks;
        public Image arrow;
    }
}
