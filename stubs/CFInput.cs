// Stand-in for the touch-input layer CFInput (not the package): hands on to Unity's Input.
using UnityEngine;

public static class CFInput
{
    public static bool GetKey(KeyCode key)
    {
        return Input.GetKey(key);
    }

    public static bool GetButton(string buttonName)
    {
        return Input.GetButton(buttonName);
    }

    public static bool GetButtonDown(string buttonName)
    {
        return Input.GetButtonDown(buttonName);
    }
}
