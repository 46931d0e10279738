/*
 * Companion button next to a sibling VerticalSliderB_slider, configured by SliderMainScript. In
 * mute mode, a press toggles a mute flag, and the off texture shows while muted or while the
 * slider is at zero. In the other mode, a press sets the slider to a preset value.
 */
using UnityEngine;

public class SliderButtonScript : MonoBehaviour
{
    Texture Tex_on, Tex_off, Tex_new;

    bool isMute, isMuteStat;

    float V_value;

    public bool isMuteStat_sv
    {
        get { return isMuteStat; }
    }

    public void ScrInitMute(Texture T_off)
    {
        Tex_off = T_off;
        isMute = true;
    }

    public void ScrInitOther(float V_val)
    {
        V_value = V_val;
    }

    void Start()
    {
        // The texture set in the editor is kept as the on image.
        Tex_on = GetComponent<UITexture>().mainTexture;
    }

    void Update()
    {
        if (isMute)
        {
            if (isMuteStat)
            { if (GetComponent<UITexture>().mainTexture != Tex_off) Tex_new = Tex_off; }
            else
            {
                // Unmuted, the texture follows the slider: zero shows the off image and any other
                // value shows the on image.
                if (transform.parent.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value == 0 && GetComponent<UITexture>().mainTexture != Tex_off)
                    Tex_new = Tex_off;
                if (transform.parent.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value != 0 && GetComponent<UITexture>().mainTexture != Tex_on)
                    Tex_new = Tex_on;
            }
        }
    }

    void FixedUpdate()
    {
        if (isMute && Tex_new != null)
            GetComponent<UITexture>().mainTexture = Tex_new;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (isMute)
            { if (transform.parent.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value != 0) isMuteStat = !isMuteStat; }
            else
            { transform.parent.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value = V_value; }
        }
    }
}
