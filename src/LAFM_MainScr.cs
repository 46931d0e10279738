using UnityEngine;

/// <summary>
/// Microphone capture: Init starts recording for a target pad; FinishRec puts what was captured,
/// cut to the samples recorded, on the target's AudioSource as its clip.
/// </summary>
public class LAFM_MainScr : MonoBehaviour
{
    GameObject Obj_target;
    AudioClip AClip_rec;
    bool isRecording;

    public bool isRecording_sv
    {
        get { return isRecording; }
    }

    public void Init(GameObject target, float length)
    {
        Obj_target = target;
        AClip_rec = Microphone.Start(null, false, Mathf.CeilToInt(length), 44100);
        isRecording = true;
    }

    public void FinishRec()
    {
        int V_samples = Microphone.GetPosition(null);
        Microphone.End(null);

        float[] V_data = new float[V_samples * AClip_rec.channels];
        AClip_rec.GetData(V_data, 0);
        AudioClip AClip_cut = AudioClip.Create("Rec", V_samples, AClip_rec.channels, AClip_rec.frequency, false, false);
        AClip_cut.SetData(V_data, 0);
        Obj_target.audio.clip = AClip_cut;
        isRecording = false;
    }
}
