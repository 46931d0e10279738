// The example's level builders: what Unity's scenes would hold, made in code and handed to the engine
// stand-in. Textures are named blank placeholders; the pads' clips are tones made here.
using System;
using UnityEngine;

/// <summary>
/// One builder a level: 0 the start, 1 the menu, 2 the pads.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Indexed by level number: Engine.Load runs All[level] and then calls Awake on what the
    /// builder made.
    /// </summary>
    public static readonly Action[] All = { Start, Menu, Pads };

    /// <summary>
    /// Builds a GameObject, which its constructor adds to Engine.Objects, under the parent's
    /// transform when one is given. A child is then found and called only while its parent is
    /// active too.
    /// </summary>
    static GameObject Obj(string name, GameObject parent)
    {
        GameObject O = new GameObject(name);
        if (parent != null) O.transform.parent = parent.transform;
        return O;
    }

    /// <summary>
    /// The new blank texture's name is the only thing that tells textures apart. Show prints it and
    /// the tests compare it.
    /// </summary>
    static UITexture Tex(GameObject O, string texName)
    {
        UITexture T = O.AddComponent<UITexture>();
        T.mainTexture = new Texture { name = texName };
        return T;
    }

    /// <summary>
    /// Interleaved samples of a sine of hz at 44100 Hz, the same on each channel.
    /// </summary>
    public static float[] Wave(float hz, float amplitude, int samples, int channels)
    {
        // One float per channel per sample frame. For samples 88200 and channels 2 that makes
        // 176400.
        float[] data = new float[samples * channels];
        // i / channels is integer division, so every channel of a frame shares one time index.
        // With channels 2, i = 0 and 1 both use frame 0, and i = 2 and 3 use frame 1.
        for (int i = 0; i < data.Length; i++)
            data[i] = amplitude * (float)Math.Sin(2 * Math.PI * hz * (i / channels) / 44100);
        return data;
    }

    static void Start()
    {
        Obj("Start", null).AddComponent<Strt>();
    }

    static void Menu()
    {
        // The menu test expects PlayButton2 to store Type 1 and open level 2, and ExitButton
        // (scene -1) to quit.
        PlayButton("PlayButton", 2, 0);
        PlayButton("PlayButton2", 2, 1);
        PlayButton("ExitButton", -1, 0);
    }

    static void PlayButton(string name, int sceneNum, int type)
    {
        // The button's name also names its texture.
        GameObject O = Obj(name, null);
        Tex(O, name);
        PlayButtonScr P = O.AddComponent<PlayButtonScr>();
        P.SceneNum = sceneNum;
        P.V_type = type;
    }

    static void Pads()
    {
        // The record slots look up ButtonRec in Awake, before the progress bar's Awake may hide it.
        GameObject[] Obj_sync = new GameObject[10];
        // Paired by index: Pad1 is 220 Hz at 0.9, and so on up to Pad4 at 660 Hz and 0.6.
        float[] hz = { 220, 330, 440, 660 }, amplitude = { 0.9f, 0.6f, 0.3f, 0.6f };
        for (int i = 0; i < 4; i++)
        {
            // The four pads fill the first slots of the one array that each pad gets as Obj_sync.
            // The other six slots stay null.
            GameObject Pad = Obj_sync[i] = Obj("Pad" + (i + 1), null);
            Tex(Pad, "pad_idle");
            // Looping makes Advance wrap the time by the clip length instead of stopping at its
            // end.
            Pad.AddComponent<AudioSource>().loop = true;
            SoundAnimatorScr S = Pad.AddComponent<SoundAnimatorScr>();
            // 2 × 44100 samples per channel at 44100 Hz gives a 2 s stereo clip.
            S.AClip = AudioClip.Create("Tone" + hz[i], 2 * 44100, 2, 44100, false, false);
            S.AClip.SetData(Wave(hz[i], amplitude[i], 2 * 44100, 2), 0);
            S.Obj_sync = Obj_sync;
            // Slot 0 is null. The idle picture is "pad_idle", set by Tex above.
            S.Tex_pos = new[] { null, new Texture { name = "pad_mid" }, new Texture { name = "pad_loud" } };
            // Even indexes (Pad1, Pad3) keep the default animation type. Odd ones (Pad2, Pad4) use
            // Div with their own V_pos values.
            if (i % 2 == 0) S.V_pos = new[] { 0, 0.035f, 0.045f };
            else
            {
                S.Ve_anitype = SoundAnimatorScr.E_anim_type.Div;
                S.V_pos = new[] { 0.001f, 1, 1 };
            }
        }
        GameObject Label = Obj("Pad1_label", null);
        Label.AddComponent<UILabel>();
        // Only Pad1 is given the label.
        Obj_sync[0].GetComponent<SoundAnimatorScr>().Label_obj = Label;

        Tex(Obj("ButtonRec", null), "rec").gameObject.AddComponent<MainRecButScr>();
        // One capture object shared by both record slots.
        GameObject Lafm = Obj("LAFM", null);
        Lafm.AddComponent<LAFM_MainScr>();
        for (int i = 0; i < 2; i++)
        {
            GameObject Slot = Obj("Slot" + (i + 1), null);
            Tex(Slot, "slot");
            Slot.AddComponent<AudioSource>();
            LAFM_ButtonSample L = Slot.AddComponent<LAFM_ButtonSample>();
            L.Obj_LAFM = Lafm;
            // Slot i records into pad i, so Slot1 fills Pad1 and Slot2 fills Pad2.
            L.Obj_for_save_clip = Obj_sync[i];
        }

        GameObject Panel = Obj("UpperPanel", null);
        Panel.AddComponent<UIWidget>().height = 200;
        // Both sliders sit under UpperPanel, so they count as inactive whenever the panel is
        // inactive.
        SliderMainScript Volume = Slider("VolumeSlider", Panel, "Volume");
        Volume.isMute = true;
        Volume.Tex_mute_off = new Texture { name = "mute_off" };
        SliderMainScript Pitch = Slider("PitchSlider", Panel, "Pitch");
        // The pitch test expects two linear pieces: 0 to 0.5 on the slider covers 0.5 to 1, and
        // 0.5 to 1 covers 1 to 2.
        Pitch.V_other_min = 0.5f;
        Pitch.V_other_midle = 1;
        Pitch.V_other_max = 2;

        GameObject Down = Obj("ButtonDown", null);
        Tex(Down, "down");
        ShowHidePanelButton B = Down.AddComponent<ShowHidePanelButton>();
        B.Tex_up = new Texture { name = "up" };
        B.Obj_to_show = Panel;
        B.V_hide_pos = 10;
        B.V_show_pos = 20;
        B.V_speed = 5;

        GameObject Bar = Obj("ProgressBar_BG_main", null);
        Bar.AddComponent<UIWidget>();
        Bar.AddComponent<ProgressBarScript>();
        // The foreground sits under the background, at depth 1. Its rightAnchor.relative is read
        // as the fill.
        Obj("ProgressBar_FG", Bar).AddComponent<UIWidget>().depth = 1;
    }

    static SliderMainScript Slider(string name, GameObject Panel, string Str_par)
    {
        // The slider's parts are children named VerticalSliderB_slider and VerticalSliderB_button.
        // Program's slide command and the tests look them up by those names.
        GameObject O = Obj(name, Panel);
        GameObject Sl = Obj("VerticalSliderB_slider", O);
        UIWidget W = Sl.AddComponent<UIWidget>();
        W.width = 20;
        W.height = 150;
        // With the button hidden, the test expects the bottom offset to become 10.
        W.topAnchor.absolute = -10;
        W.bottomAnchor.absolute = 40;
        Sl.AddComponent<UISlider>();
        Tex(Obj("VerticalSliderB_button", O), name + "_on").gameObject.AddComponent<SliderButtonScript>();
        SliderMainScript S = O.AddComponent<SliderMainScript>();
        S.Str_par = Str_par;
        return S;
    }
}
