using UnityEngine;

/// <summary>
/// Record button "ButtonRec": a press arms or disarms recording; Obj_recorded is the record-slot pad
/// that owns the recording, and Obj_sync the pads' shared list.
/// </summary>
public class MainRecButScr : MonoBehaviour
{
    public bool isRec;
    public GameObject Obj_recorded = null;
    public GameObject[] Obj_sync = new GameObject[10];

    void OnPress(bool pressed)
    {
        if (pressed) isRec = !isRec;
    }
}
