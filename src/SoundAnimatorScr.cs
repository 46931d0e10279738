/*
 * Plays AClip on press and swaps this widget's texture to follow the sound's loudness. Update
 * fades a gain V_volSnd in or out by 0.05 per frame and stops the source at zero. While audible,
 * it turns a 64-band spectrum into a level V_volume that rises at once and falls 0.01 per frame.
 * Value mode picks a texture by threshold; Div mode picks a random weighted texture when the level
 * jumps. Awake shares one Obj_sync array with the listed objects, the progress bar and the record
 * button.
 */
using UnityEngine;

public class SoundAnimatorScr : MonoBehaviour
{
    public enum E_anim_type { Value, Div, TTime}

    public E_anim_type Ve_anitype;

    public GameObject Label_obj;

    public Texture[] Tex_pos = new Texture[2];
    public float[] V_pos = new float[2];
    public AudioClip AClip = null;
    public GameObject[] Obj_sync = new GameObject[10];


    private Texture Tex_new;
    private int numSamples = 64;
    private float[] numberleft = new float[64];
    private float[] numberright = new float[64];

    private float V_volume;

    bool isPlaySnd;
    float V_volSnd;

    public float V_volume_sv
    {
        get { return V_volume; }
    }

    void Awake()
    {
        // Slot 0 is the idle image, taken from the editor texture.
        Tex_pos[0] = GetComponent<UITexture>().mainTexture;
        audio.clip = AClip;
        for (int i = 0; i < Obj_sync.Length; i++)
        {
            if (Obj_sync[i] == null) { break; }
            // Each listed object receives this same array, so all of them scan one shared list.
            Obj_sync[i].GetComponent<SoundAnimatorScr>().Obj_sync = Obj_sync;
        }
        if (PlayerPrefs.GetInt("isHideOptions") != 1)
        {
            GameObject.Find("ProgressBar_BG_main").GetComponent<ProgressBarScript>().Obj_sync = Obj_sync;
            GameObject.Find("ButtonRec").GetComponent<MainRecButScr>().Obj_sync = Obj_sync;
        }
    }

    void Start() { }

    void Update()
    {
        if (isPlaySnd)
        {
            if (V_volSnd < 1) V_volSnd += 0.05f;
        }
        else
        {
            if (V_volSnd > 0) V_volSnd -= 0.05f;
        }

        if (V_volSnd <= 0)
        {
            V_volSnd = 0;
            if (audio.isPlaying) audio.Stop();
            if (GetComponent<UITexture>().mainTexture != Tex_pos[0])
                Tex_new = Tex_pos[0];
        }
        else
        {
            float V_par = 0;

            numberleft = audio.GetSpectrumData(numSamples, 0, FFTWindow.BlackmanHarris);
            numberright = audio.GetSpectrumData(numSamples, 1, FFTWindow.BlackmanHarris);

            float tmp;
            float V_divS = 0;

            for (int i = 0; i < numSamples; i++)
            {
                // Each band is weighted by the square of its index plus one, so band 9 counts 100
                // times as much as band 0; each term is capped at 1.
                tmp = (numberleft[i] + numberright[i]) * Mathf.Pow(i + 1, 2);
                // Near-silent output contributes nothing.
                if(audio.volume <= 0.05f) tmp = 0;
                if (tmp > 1) tmp = 1;
                V_par += tmp;
            }

            V_par /= numSamples;

            // Peak hold: a rise jumps straight to the new reading, and V_divS records the jump.
            // Otherwise the level decays 0.01 per frame, but never below the current reading.
            if (V_par > V_volume)
            {
                V_divS = V_par - V_volume;
                V_volume = V_par;
            }
            else
            {
                V_volume -= 0.01f;
                if (V_par > V_volume) V_volume = V_par;
            }
            if (Label_obj != null)
                Label_obj.GetComponent<UILabel>().text = V_volume.ToString();

            if (Ve_anitype == E_anim_type.Value)
                for (int i = V_pos.Length - 1; i >= 0; i--)
                {
                    // Thresholds are checked from the top; with V_pos {0, 0.3}, a level of 0.5
                    // picks Tex_pos[1] and 0.1 picks Tex_pos[0].
                    if (V_volume > V_pos[i])
                    {
                        Tex_new = Tex_pos[i];
                        break;
                    }
                }
            else if (Ve_anitype == E_anim_type.Div && V_divS > V_pos[0])
            {
                float tm = 0;
                for (int i = 1; i < V_pos.Length; i++)
                    tm += V_pos[i];

                // Weighted pick: with V_pos[1] = 1 and V_pos[2] = 3, the total 4 is scaled below
                // 3.96, so Tex_pos[1] is chosen about a quarter of the time.
                tm *= Random.value * 0.99f;

                for (int i = 1; i < V_pos.Length; i++)
                {
                    tm -= V_pos[i];
                    if (tm < 0)
                    {
                        Tex_new = Tex_pos[i];
                        break;
                    }
                }
            }
        }

        // The Volume and Pitch preferences are applied every frame on top of the fade gain.
        audio.volume = V_volSnd * PlayerPrefs.GetFloat("Volume");
        audio.pitch = PlayerPrefs.GetFloat("Pitch");

        if (PlayerPrefs.GetInt("isHideOptions") != 1)
        {
            // While ButtonRec is recording, this sound is forced off and rewound every frame.
            if (GameObject.Find("ButtonRec").GetComponent<MainRecButScr>().isRec)
            {
                isPlaySnd = false;
                audio.time = 0;
                audio.Stop();
            }
        }
    }

    void FixedUpdate()
    {
        // Texture changes are queued in Update and applied here once.
        if (Tex_new != null)
        {
            GetComponent<UITexture>().mainTexture = Tex_new;
            Tex_new = null;
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            isPlaySnd = !isPlaySnd;

            if (PlayerPrefs.GetInt("isHideOptions") != 1)
                if (GameObject.Find("ButtonRec").GetComponent<MainRecButScr>().isRec) isPlaySnd = false;

            // Only a start from silence rewinds; toggling back on mid-fade keeps the current
            // position.
            if (isPlaySnd && V_volSnd == 0)
            {
                audio.time = 0;
                for (int i = 0; i < Obj_sync.Length; i++)
                {
                    if (Obj_sync[i] == null) { break; }
                    if (Obj_sync[i].audio.isPlaying)
                    {
                        // Takes the first playing entry's time so a sound started later stays
                        // aligned with it.
                        audio.time = Obj_sync[i].audio.time;
                        break;
                    }
                }
                if (!audio.isPlaying) audio.Play();
            }
        }
    }
}
