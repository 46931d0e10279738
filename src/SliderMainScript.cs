/*
 * Maps a 0-1 slider to Value and saves it in PlayerPrefs under Str_par when that key is non-empty.
 * In mute mode, Value is the slider raised to the power 1.75, forced to 0 while the companion
 * button is muted. Otherwise, two linear pieces map 0..V_other_value onto
 * V_other_min..V_other_midle and V_other_value..1 onto V_other_midle..V_other_max. Awake restores
 * the saved value through SetValue, and Start sets up the companion button in mute mode or preset
 * mode.
 */
using UnityEngine;

public class SliderMainScript : MonoBehaviour
{
    public string Str_par = "";
    public bool isHideButton;
    public bool isMute;
    public Texture Tex_mute_off;

    public float V_other_value = 0.5f;
    public float V_other_min = -1f;
    public float V_other_midle = 0.0f;
    public float V_other_max = 1f;
    public float Value;

    void Awake()
    {
        // GetFloat returns 0 for a missing key, so the first run restores a Value of 0.
        if (Str_par.Length > 0) SetValue(PlayerPrefs.GetFloat(Str_par));

        if (isHideButton)
        {
            Destroy(transform.FindChild("VerticalSliderB_button").gameObject);
            GameObject Obj_sl = transform.FindChild("VerticalSliderB_slider").gameObject;
            // With the button removed, the slider fills its space: the far edge's anchor offset is
            // mirrored onto the near edge along the slider's longer axis.
            if (Obj_sl.GetComponent<UIWidget>().width > Obj_sl.GetComponent<UIWidget>().height)
                Obj_sl.GetComponent<UIWidget>().leftAnchor.absolute = -Obj_sl.GetComponent<UIWidget>().rightAnchor.absolute;
            else
                Obj_sl.GetComponent<UIWidget>().bottomAnchor.absolute = -Obj_sl.GetComponent<UIWidget>().topAnchor.absolute;
        }
    }

    void Start()
    {
        if (isMute)
            transform.FindChild("VerticalSliderB_button").GetComponent<SliderButtonScript>().ScrInitMute(Tex_mute_off);
        else
            transform.FindChild("VerticalSliderB_button").GetComponent<SliderButtonScript>().ScrInitOther(V_other_value);

    }

    void Update()
    {
        if (isMute)
        {
            // The 1.75 exponent gives finer control near zero; for example, a slider value of 0.5
            // gives about 0.30.
            Value = Mathf.Pow(transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value, 1.75f);
            if (!isHideButton && transform.FindChild("VerticalSliderB_button").GetComponent<SliderButtonScript>().isMuteStat_sv)
                Value = 0;
        }
        else
        {
            if (transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value < V_other_value)
            {
                // Lower piece: with the defaults (-1, 0, 1 and 0.5), a slider value of 0.25 gives
                // -1 + 1 * 0.5 = -0.5.
                Value = V_other_min + (V_other_midle - V_other_min) *
                    (transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value / V_other_value);
            }
            else
            {
                // Upper piece: a slider value of 0.75 gives 0 + 1 * (0.25 / 0.5) = 0.5.
                Value = V_other_midle + (V_other_max - V_other_midle) *
                    ((transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value - V_other_value) / (1 - V_other_value));
            }
        }

        if (Str_par.Length > 0) PlayerPrefs.SetFloat(Str_par, Value);
    }

    /// <summary>
    /// Inverse of Update's mapping.
    /// </summary>
    public void SetValue(float NewValue)
    {
        Value = NewValue;
        if (isMute)
        {
            // The 1/1.75 root undoes the power curve, turning 0.297 back into about 0.5.
            transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value = Mathf.Pow(Value, 1 / 1.75f);
            // If the button is muted, a synthetic press toggles mute off, provided the restored
            // slider value is above zero.
            if (!isHideButton && transform.FindChild("VerticalSliderB_button").GetComponent<SliderButtonScript>().isMuteStat_sv)
                transform.FindChild("VerticalSliderB_button").SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // Comparing Value with the midpoint mirrors Update's comparison of the slider with
            // V_other_value.
            if (Value < V_other_midle)
            {
                transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value = V_other_value * (Value - V_other_min) / (V_other_midle - V_other_min);
            }
            else
            {
                transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value = V_other_value + (1 - V_other_value) * (Value - V_other_midle) /(V_other_max - V_other_midle);
            }
        }

        if (Str_par.Length > 0) PlayerPrefs.SetFloat(Str_par, Value);
    }
}
