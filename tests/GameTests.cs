using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the example's level builders and frames run by the engine stand-in.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a deleted prefs file in
    /// the temp folder and a fresh launch on level 0.
    /// </summary>
    public GameTests()
    {
        Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "pads-tests-PlayerPrefs.txt");
        File.Delete(Engine.PrefsFile);
        Engine.Launch(Levels.All);
    }

    /// <summary>
    /// Starts, plays from the menu and opens the pads; tweak runs on the pads level as it is built.
    /// </summary>
    static void ToPads(Action tweak = null)
    {
        // The wrapped level-2 builder runs the tweak after the pads' objects exist but before
        // Engine.Load calls Awake, so prefs and fields set in the tweak are already there when
        // Awake reads them.
        Engine.Launch(Levels.All[0], Levels.All[1], () => { Levels.All[2](); if (tweak != null) tweak(); });
        // The first frame leaves level 0 for the menu, as the first test asserts.
        Engine.Frame();
        Press("PlayButton");
        // Pressing only queues the load with LoadLevel. The engine switches levels at the end of
        // this frame.
        Engine.Frame();
    }

    static void Press(GameObject Obj)
    {
        Obj.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Obj.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }

    static void Press(string name)
    {
        Press(GameObject.Find(name));
    }

    static GameObject Child(string name, string childName)
    {
        return GameObject.Find(name).transform.FindChild(childName).gameObject;
    }

    static string TextureOf(GameObject Obj)
    {
        return Obj.GetComponent<UITexture>().mainTexture.name;
    }

    [Fact]
    public void Start_writes_defaults_on_the_first_launch_only_and_opens_the_menu()
    {
        // The timeout is set to 0 first, so the assert proves that level 0 sets it and not a
        // leftover from an earlier test.
        Screen.sleepTimeout = 0;
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(new[] { 1, 0, 0 }, new[] { "FirstStart", "isHideOptions", "Type" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(new[] { 1f, 1f }, new[] { "Volume", "Pitch" }.Select(PlayerPrefs.GetFloat));

        // Quit writes the prefs file. The new launch reads it back. Volume staying 0.4 shows that
        // the defaults are not rewritten once FirstStart is stored.
        PlayerPrefs.SetFloat("Volume", 0.4f);
        Application.Quit();
        Engine.Launch(Levels.All);
        Engine.Frame();
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Volume"));
    }

    [Fact]
    public void Menu_play_stores_its_type_and_opens_the_pads_and_exit_quits()
    {
        Engine.Frame();
        Press("PlayButton2");
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Type"));
        Assert.Equal(2, Application.loadedLevel);

        Engine.Launch(Levels.All);
        Engine.Frame();
        // Quit sets isQuit at once, so no frame is needed before the assert.
        Press("ExitButton");
        Assert.True(Engine.isQuit);
    }

    [Fact]
    public void Pad_fades_in_step_with_playing_pads_and_out_and_picks_textures_by_energy()
    {
        ToPads(() => { PlayerPrefs.SetFloat("Volume", 0.9f); PlayerPrefs.SetFloat("Pitch", 1.5f); });
        AudioSource A = GameObject.Find("Pad1").audio;
        Press("Pad1");
        // With a target volume of 0.9, 10 frames (0.2 s) reach 0.45 and 20 frames (0.4 s) reach
        // 0.9.
        Engine.Frames(10);
        Assert.Equal(0.45f, A.volume, 3);
        Engine.Frames(10);
        Assert.Equal(0.9f, A.volume, 3);
        Assert.Equal(1.5f, A.pitch, 3);

        Press("Pad2");
        Engine.Frames(10);
        // A pad started while another plays takes that pad's time, so both report the same
        // position.
        Assert.Equal(A.time, GameObject.Find("Pad2").audio.time);
        Assert.NotEqual("pad_idle", TextureOf(GameObject.Find("Pad1")));
        Assert.NotEqual("pad_idle", TextureOf(GameObject.Find("Pad2")));

        Press("Pad1");
        // After the second press the fade-out takes just over 19 frames: the pad still plays at 19
        // and has stopped by 21.
        Engine.Frames(19);
        Assert.True(A.isPlaying);
        Engine.Frames(2);
        Assert.False(A.isPlaying);
        Assert.Equal("pad_idle", TextureOf(GameObject.Find("Pad1")));
    }

    [Fact]
    public void Bar_follows_the_playing_pad_and_leaves_a_fading_snapshot_when_it_stops()
    {
        ToPads();
        Transform Bar = GameObject.Find("ProgressBar_BG_main").transform;
        Press("Pad1");
        // Pad1's clip is 2 s long and pitch defaults to 1, so 50 frames advance it 1.0 s and the
        // fill is 1.0 / 2 = 0.5.
        Engine.Frames(50);
        Assert.Equal(0.5f, GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().rightAnchor.relative, 3);
        Assert.Equal(1f, GameObject.Find("ProgressBar_FG").GetComponent<UIWidget>().alpha);

        Press("Pad1");
        Engine.Frames(21);
        // After the stop the bar holds ProgressBar_FG plus one more child. A hundred frames later
        // that extra child has been removed.
        Assert.Equal(2, Bar.childCount);
        Engine.Frames(100);
        Assert.Equal(1, Bar.childCount);
    }

    [Fact]
    public void Hidden_options_take_the_record_and_option_controls_away()
    {
        ToPads(() => PlayerPrefs.SetInt("isHideOptions", 1));
        // GameObject.Find skips inactive objects, so hidden controls come back as null while the
        // pads still play.
        Assert.All(new[] { "ButtonRec", "ButtonDown", "UpperPanel" }, name => Assert.Null(GameObject.Find(name)));
        Press("Pad1");
        Engine.Frame();
        Assert.True(GameObject.Find("Pad1").audio.isPlaying);
    }

    [Fact]
    public void Options_button_slides_the_panel_out_and_back_and_swaps_its_texture()
    {
        ToPads();
        UIWidget Panel = GameObject.Find("UpperPanel").GetComponent<UIWidget>();
        Assert.Equal(190, Panel.topAnchor.absolute);
        Press("ButtonDown");
        Engine.Frame();
        // The first frame moves the top anchor from 190 to 185, which is 5 a frame. After 40 more
        // frames the panel is at 20 on top and 20 - 200 = -180 below.
        Assert.Equal(185, Panel.topAnchor.absolute);
        Assert.Equal("up", TextureOf(GameObject.Find("ButtonDown")));
        Engine.Frames(40);
        Assert.Equal(new[] { 20, -180 }, new[] { Panel.topAnchor.absolute, Panel.bottomAnchor.absolute });

        Press("ButtonDown");
        Engine.Frames(40);
        Assert.Equal(new[] { 190, -10 }, new[] { Panel.topAnchor.absolute, Panel.bottomAnchor.absolute });
        Assert.Equal("down", TextureOf(GameObject.Find("ButtonDown")));
    }

    [Fact]
    public void Volume_slider_restores_maps_and_mutes()
    {
        ToPads(() => PlayerPrefs.SetFloat("Volume", 0.3f));
        UISlider S = Child("VolumeSlider", "VerticalSliderB_slider").GetComponent<UISlider>();
        GameObject Button = Child("VolumeSlider", "VerticalSliderB_button");
        // A stored volume v puts the slider at v^(1/1.75). A slider value s stores s^1.75, so 0.5
        // gives about 0.297.
        Assert.Equal(Math.Pow(0.3, 1 / 1.75), S.value, 3);
        S.value = 0.5f;
        Engine.Frame();
        Assert.Equal(Math.Pow(0.5, 1.75), PlayerPrefs.GetFloat("Volume"), 3);

        // The first press mutes: the stored volume becomes 0 and the button shows mute_off. The
        // next presses, with the slider moved in between, must bring back 0.5^1.75 and the _on
        // texture.
        Press(Button);
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal("mute_off", TextureOf(Button));
        Press(Button);
        S.value = 0;
        Engine.Frame();
        Press(Button);
        S.value = 0.5f;
        Engine.Frame();
        Assert.Equal(Math.Pow(0.5, 1.75), PlayerPrefs.GetFloat("Volume"), 3);
        Assert.Equal("VolumeSlider_on", TextureOf(Button));
    }

    [Fact]
    public void Slider_without_its_button_is_stretched()
    {
        ToPads(() => GameObject.Find("VolumeSlider").GetComponent<SliderMainScript>().isHideButton = true);
        Engine.Frame();
        Assert.Null(GameObject.Find("VolumeSlider").transform.FindChild("VerticalSliderB_button"));
        Assert.Equal(10, Child("VolumeSlider", "VerticalSliderB_slider").GetComponent<UIWidget>().bottomAnchor.absolute);
    }

    [Fact]
    public void Pitch_slider_maps_two_pieces_and_its_button_resets_it()
    {
        ToPads();
        UISlider S = Child("PitchSlider", "VerticalSliderB_slider").GetComponent<UISlider>();
        S.value = 0.25f;
        Engine.Frame();
        // Slider 0.25 gives pitch 0.75, halfway between 0.5 and 1. Slider 0.75 gives 1.5, halfway
        // between 1 and 2.
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("Pitch"), 3);
        S.value = 0.75f;
        Engine.Frame();
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("Pitch"), 3);

        Press(Child("PitchSlider", "VerticalSliderB_button"));
        Engine.Frame();
        Assert.Equal(0.5f, S.value);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Pitch"), 3);

        // With V_other_value at 0.25 and a stored pitch of 1.5, the slider is expected at 0.625
        // and the stored pitch is left unchanged.
        ToPads(() => { GameObject.Find("PitchSlider").GetComponent<SliderMainScript>().V_other_value = 0.25f; PlayerPrefs.SetFloat("Pitch", 1.5f); });
        Engine.Frame();
        Assert.Equal(0.625f, Child("PitchSlider", "VerticalSliderB_slider").GetComponent<UISlider>().value, 3);
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("Pitch"), 3);
    }

    [Fact]
    public void Slot_records_the_microphone_into_its_pad_until_the_clip_length_or_a_second_press()
    {
        ToPads();
        AudioSource Pad1 = GameObject.Find("Pad1").audio;
        Press("Pad1");
        Engine.Frames(30);
        MainRecButScr Rec = GameObject.Find("ButtonRec").GetComponent<MainRecButScr>();
        // MainRecButScr flips isRec only on the pressed=true half, so two presses return it to
        // false.
        Press("ButtonRec");
        Press("ButtonRec");
        Assert.False(Rec.isRec);
        Press("ButtonRec");
        Engine.Frame();
        // Arming recording stops the playing Pad1 and resets its time to 0 within one frame.
        Assert.False(Pad1.isPlaying);
        Assert.Equal(0, Pad1.time);
        Engine.Frames(19);
        Assert.Equal(1f, GameObject.Find("Slot1").GetComponent<UIWidget>().alpha, 3);

        float[] tone = Levels.Wave(500, 0.5f, 3 * 44100, 1);
        Engine.MicrophoneInput = tone;
        Press("Slot1");
        // The microphone writes round(0.02 × 44100) = 882 samples a frame, so 100 frames fill
        // Pad1's 2 s clip of 88200 samples. The clip then holds the first 88200 samples of the 3 s
        // tone.
        Engine.Frames(101);
        float[] data = new float[Pad1.clip.samples];
        Pad1.clip.GetData(data, 0);
        Assert.Equal(2f, Pad1.clip.length, 2);
        Assert.Equal(tone.Take(data.Length), data);
        Assert.False(Rec.isRec);
        Assert.Equal(2, GameObject.Find("ProgressBar_BG_main").transform.childCount);

        Press("ButtonRec");
        Engine.Frames(20);
        Press("Slot2");
        // With 50 frames between Slot2's two presses, 50 × 882 = 44100 samples are recorded, which
        // FinishRec cuts to a 1 s clip.
        Engine.Frames(50);
        Press("Slot2");
        Assert.Equal(1f, GameObject.Find("Pad2").audio.clip.length, 2);
        Assert.False(GameObject.Find("LAFM").GetComponent<LAFM_MainScr>().isRecording_sv);
    }
}
