/*
 * On first launch, seeds default preferences (options shown, volume and pitch 1, type 0). Then
 * disables screen sleep and loads scene 1.
 */
using UnityEngine;

public class Strt : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetInt("FirstStart") != 1)
        {
            PlayerPrefs.SetInt("FirstStart", 1);
            PlayerPrefs.SetInt("isHideOptions", 0);
            PlayerPrefs.SetFloat("Volume", 1f);
            PlayerPrefs.SetFloat("Pitch", 1f);
            PlayerPrefs.SetInt("Type", 0);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.LoadLevel(1);
    }

    void Update(){}
}
