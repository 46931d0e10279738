/*
 * Drives a record-target button that fades in while ButtonRec reports recording and the recorded
 * target is either empty or this button, and fades out otherwise. A press on the visible button
 * either finishes a running recording or calls StartInit. StartInit passes this button's clip
 * length to Obj_LAFM, or the length of Obj_for_save_clip when that is set. V_ttime holds the start
 * time, and Update fills ProgressBar_FG over the clip length, then sends itself a press that
 * finishes the recording.
 */
using UnityEngine;

public class LAFM_ButtonSample : MonoBehaviour
{
    public GameObject Obj_LAFM;
    public GameObject Obj_for_save_clip = null;
    bool isPressed;
    float V_Timer;
    float V_stepper;
    float V_ttime;
    GameObject Obj_rb;

    public float V_timer_reload = 2;

    void Awake()
    {
        // Starts hidden; Update adds 0.05 alpha per frame, so the button is fully visible after
        // about 20 frames.
        gameObject.GetComponent<UIWidget>().alpha = 0.0f;
        Obj_rb = GameObject.Find("ButtonRec");
    }

    void Start() { }

    void Update()
    {
        if (Obj_rb.GetComponent<MainRecButScr>().isRec && (Obj_rb.GetComponent<MainRecButScr>().Obj_recorded == null || Obj_rb.GetComponent<MainRecButScr>().Obj_recorded == gameObject))
        { if (gameObject.GetComponent<UIWidget>().alpha < 1.0f) gameObject.GetComponent<UIWidget>().alpha += 0.05f; else gameObject.GetComponent<UIWidget>().alpha = 1.0f; }
        else { if (gameObject.GetComponent<UIWidget>().alpha > 0.0f) gameObject.GetComponent<UIWidget>().alpha -= 0.05f; else gameObject.GetComponent<UIWidget>().alpha = 0.0f; }

        // Restarts recording once V_timer_reload seconds (2 by default) have passed since V_Timer,
        // if the button is still pressed and nothing is recording.
        if (isPressed && Time.time - V_Timer > V_timer_reload && !Obj_LAFM.GetComponent<LAFM_MainScr>().isRecording_sv)
        {
            audio.Stop();
            isPressed = false;
            StartInit();
        }

        if (audio.isPlaying && (audio.time >= audio.clip.length))
        { audio.Stop(); }

        // The current recorded target pulses between alpha 0.6 and 1.0: 0.8 plus 0.2 times the
        // cosine of a phase that grows by 0.05 each frame.
        if (Obj_rb.GetComponent<MainRecButScr>().Obj_recorded == gameObject)
        {
            V_stepper += 0.05f;
            gameObject.GetComponent<UIWidget>().alpha = 0.8f + 0.2f * Mathf.Cos(V_stepper);
        }

        if (V_ttime != 0)
        {
            GameObject A_src = Obj_for_save_clip != null ? Obj_for_save_clip : gameObject;
            // Fill is elapsed seconds over clip length; for example, 3 s into a 6 s clip gives
            // 0.5.
            GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().rightAnchor.relative = (Time.time - V_ttime) / A_src.audio.clip.length;
            // Alpha is ten times the fill, capped at 1, so the bar is opaque from 10% onward.
            float A_alpha = GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().rightAnchor.relative * 10;
            if (A_alpha > 1) A_alpha = 1;
            GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().alpha = A_alpha;

            // Sends OnPress(true) to itself so the finish path in OnPress runs; that path still
            // requires alpha of at least 0.5.
            if (Time.time - V_ttime >= A_src.audio.clip.length) gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnPress(bool pressed)
    {
        // Presses on a mostly faded button (alpha below 0.5) are ignored.
        if (gameObject.GetComponent<UIWidget>().alpha >= 0.5f && pressed)
        {
            if (Obj_LAFM.GetComponent<LAFM_MainScr>().isRecording_sv)
            {
                Obj_LAFM.GetComponent<LAFM_MainScr>().FinishRec();
                Obj_rb.GetComponent<MainRecButScr>().Obj_recorded = null;
                Obj_rb.GetComponent<MainRecButScr>().isRec = false;

                Debug.Log("Finish rec");

                GameObject.Find("ProgressBar_BG_main").GetComponent<ProgressBarScript>().Scr_clone();

                GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().color = new Vector4(0, 1, 0, 0);

                Obj_rb.GetComponent<MainRecButScr>().isRec = false;
                // Zeroing V_ttime stops Update from driving the progress bar.
                V_ttime = 0;
            }
            else StartInit();
        }
    }

    void OnDragOut()
    {
        isPressed = false;
    }

    void StartInit()
    {
        if (Obj_for_save_clip == null) Obj_LAFM.GetComponent<LAFM_MainScr>().Init(gameObject, audio.clip.length);
        else
        {
            Obj_LAFM.GetComponent<LAFM_MainScr>().Init(Obj_for_save_clip, Obj_for_save_clip.audio.clip.length);
            Debug.Log(Obj_for_save_clip.audio.clip.length);
        }
        Obj_rb.GetComponent<MainRecButScr>().Obj_recorded = gameObject;

        Debug.Log("Start rec");

        V_stepper = 0;

        // Turns the bar red and keeps its current alpha; finishing turns it green with zero alpha.
        GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().color = new Vector4(1, 0, 0, GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().alpha);

        V_ttime = Time.time;
    }
}
