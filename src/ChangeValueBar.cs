/*
 * Sets a sprite's fill fraction, normally 0 to 1, with no clamping here.
 */
using UnityEngine;

public class ChangeValueBar : MonoBehaviour {

    public UISprite _var;

    public void ChangeValue(float value)
    {
        _var.fillAmount = value;
    }
}
