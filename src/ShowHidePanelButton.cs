/*
 * Toggle button that slides Obj_to_show by shifting its top and bottom anchors together by
 * V_cur_pos. Each frame V_cur_pos moves V_speed toward V_length_way when active, or toward 0 when
 * not. A press flips isActive and queues a texture swap, which FixedUpdate applies.
 */
using UnityEngine;

public class ShowHidePanelButton : MonoBehaviour
{
    public Texture Tex_up;
    Texture Tex_down;
    Texture Tex_new;

    public bool isActive;
    public GameObject Obj_to_show;

    public float V_hide_pos, V_show_pos, V_speed;

    float V_height, V_length_way, V_cur_pos, V_down_o, V_up_o;

    void Awake()
    {
        // The texture set in the editor serves as the down image.
        Tex_down = GetComponent<UITexture>().mainTexture;
        if (isActive) Tex_new = Tex_up;

        V_height = Obj_to_show.GetComponent<UIWidget>().height;
        V_down_o = -1 * V_hide_pos;
        V_up_o = V_height + V_down_o;

        // Travel distance; for example, height 100, hide pos 10 and show pos 20 give -10 - (-100 +
        // 20) = 70.
        V_length_way = (-1 * V_hide_pos - (-1 * V_height + V_show_pos));

        if (isActive) V_cur_pos = V_length_way;
        else V_cur_pos = 0;

        Obj_to_show.GetComponent<UIWidget>().bottomAnchor.absolute = (int)(V_down_o - V_cur_pos);
        Obj_to_show.GetComponent<UIWidget>().topAnchor.absolute = (int)(V_up_o - V_cur_pos);
    }

    void Update()
    {
        if (isActive)
        {
            if (V_cur_pos < V_length_way) V_cur_pos += V_speed;
            // Clamping prevents overshoot when V_speed does not divide the distance evenly.
            if (V_cur_pos > V_length_way) V_cur_pos = V_length_way;
        }
        else
        {
            if (V_cur_pos > 0) V_cur_pos -= V_speed;
            if (V_cur_pos < 0) V_cur_pos = 0;
        }

        Obj_to_show.GetComponent<UIWidget>().bottomAnchor.absolute = (int)(V_down_o - V_cur_pos);
        Obj_to_show.GetComponent<UIWidget>().topAnchor.absolute = (int)(V_up_o - V_cur_pos);
    }

    void FixedUpdate()
    {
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
            isActive = !isActive;
            if (isActive) Tex_new = Tex_up; else Tex_new = Tex_down;
        }
    }
}
