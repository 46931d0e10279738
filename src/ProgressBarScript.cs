/*
 * Shows playback progress of the first playing clip in Obj_sync on the ProgressBar_FG child and
 * leaves fading copies of the bar behind. When progress jumps backwards or playback stops,
 * Scr_clone copies the live bar as a sibling one depth lower. Each frame, every other child loses
 * 0.01 alpha and is destroyed once it drops below zero. Obj_sync is assigned from outside, and
 * Scr_clone is also called from outside.
 */
using UnityEngine;

public class ProgressBarScript : MonoBehaviour
{
    /// <summary>
    /// The array is scanned in order up to the first null slot, so entries after a gap are ignored.
    /// </summary>
    public GameObject[] Obj_sync = new GameObject[10];

    GameObject Obj_ch;

    bool isPlay = false, isPlayOld = false;

    void Awake()
    {
        // With options hidden, the record button, the down button and the upper panel are
        // deactivated at load.
        if (PlayerPrefs.GetInt("isHideOptions") == 1)
        {
            GameObject.Find("ButtonRec").SetActive(false);
            GameObject.Find("ButtonDown").SetActive(false);
            GameObject.Find("UpperPanel").SetActive(false);
        }

        Obj_ch = gameObject.transform.FindChild("ProgressBar_FG").gameObject;
        Obj_ch.GetComponent<UIWidget>().rightAnchor.relative = 0;
        Obj_ch.GetComponent<UIWidget>().alpha = 0;
    }

    void Update()
    {
        isPlay = false;

        for (int i = 0; i < Obj_sync.Length; i++)
        {
            if (Obj_sync[i] == null) { break; }

            if (Obj_sync[i].audio.isPlaying)
            {
                float V_progress = Obj_sync[i].audio.time / Obj_sync[i].audio.clip.length;
                // A drop in progress means the clip restarted or wrapped, so the finished bar is
                // copied before the live one resets.
                if (V_progress < Obj_ch.GetComponent<UIWidget>().rightAnchor.relative)
                {
                    Scr_clone();
                    Obj_ch.GetComponent<UIWidget>().alpha = 0;
                }

                Obj_ch.GetComponent<UIWidget>().rightAnchor.relative = V_progress;
                // Alpha is ten times the fill, capped at 1; for example, 5% progress shows at
                // alpha 0.5.
                float A_alpha = Obj_ch.GetComponent<UIWidget>().rightAnchor.relative * 10;
                if (A_alpha > 1) A_alpha = 1;
                Obj_ch.GetComponent<UIWidget>().alpha = A_alpha;
                isPlay = true;
                // Only the first playing entry drives the bar.
                break;
            }
        }

        // On any change in play state the live bar is hidden; when playback has just stopped, a
        // copy is made first so the bar fades out instead of vanishing.
        if (isPlay != isPlayOld) { isPlayOld = isPlay; if (!isPlay) Scr_clone(); Obj_ch.GetComponent<UIWidget>().alpha = 0; }

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject != Obj_ch)
            {
                // At 0.01 per frame, a copy starting at full alpha lasts about 100 frames.
                transform.GetChild(i).GetComponent<UIWidget>().alpha -= 0.01f;
                if (transform.GetChild(i).GetComponent<UIWidget>().alpha < 0) Destroy(transform.GetChild(i).gameObject);
            }
        }
    }

    public void Scr_clone()
    {
        GameObject Obj_new = Instantiate(Obj_ch, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Obj_new.transform.parent = gameObject.transform;
        Obj_new.transform.localScale = new Vector3(1, 1, 1);
        Obj_new.transform.localPosition = new Vector3(0, 0, 0);
        // Anchor targets and relative values are copied explicitly and reapplied with
        // UpdateAnchors after reparenting, so the copy covers the same span as the live bar.
        Obj_new.GetComponent<UIWidget>().leftAnchor.target = Obj_ch.GetComponent<UIWidget>().leftAnchor.target;
        Obj_new.GetComponent<UIWidget>().rightAnchor.target = Obj_ch.GetComponent<UIWidget>().rightAnchor.target;
        Obj_new.GetComponent<UIWidget>().topAnchor.target = Obj_ch.GetComponent<UIWidget>().topAnchor.target;
        Obj_new.GetComponent<UIWidget>().bottomAnchor.target = Obj_ch.GetComponent<UIWidget>().bottomAnchor.target;
        Obj_new.GetComponent<UIWidget>().leftAnchor.relative = Obj_ch.GetComponent<UIWidget>().leftAnchor.relative;
        Obj_new.GetComponent<UIWidget>().rightAnchor.relative = Obj_ch.GetComponent<UIWidget>().rightAnchor.relative;
        Obj_new.GetComponent<UIWidget>().topAnchor.relative = Obj_ch.GetComponent<UIWidget>().topAnchor.relative;
        Obj_new.GetComponent<UIWidget>().bottomAnchor.relative = Obj_ch.GetComponent<UIWidget>().bottomAnchor.relative;
        Obj_new.GetComponent<UIWidget>().UpdateAnchors();
        Obj_new.GetComponent<UIWidget>().alpha = Obj_ch.GetComponent<UIWidget>().alpha;
        // One depth lower draws the copy behind the live bar.
        Obj_new.GetComponent<UIWidget>().depth = Obj_ch.GetComponent<UIWidget>().depth - 1;
    }
}
