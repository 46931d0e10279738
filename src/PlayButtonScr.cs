/*
 * On press, saves V_type as the Type preference, then loads scene SceneNum, or quits when SceneNum
 * is negative.
 */
using UnityEngine;

public class PlayButtonScr : MonoBehaviour
{
    public int SceneNum;
    public int V_type;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            PlayerPrefs.SetInt("Type", V_type);

            if (SceneNum >= 0) Application.LoadLevel(SceneNum);
            else Application.Quit();
        }
    }
}
