/*
 * Names four directions: two horizontal and two vertical, one each way.
 */
using UnityEngine;

public enum E_lafm_side { Left_right, Right_left, Down_up, Up_down }
