/*
 * Declares the spline orientation, end-point and wrap-mode enums, plus a parameterless
 * OnEndCallback delegate type.
 */
using UnityEngine;

//---------------------ENUMS-------------------------
public enum eOrientationMode { NODE, TANGENT };
public enum eEndPointsMode { AUTO, AUTOCLOSED, EXPLICIT };
public enum eWrapMode { ONCE, LOOP };

//---------------------DELEGATES---------------------
public delegate void OnEndCallback();
