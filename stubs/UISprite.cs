// Stand-in for NGUI's UISprite: the fill and the sprite's name; no atlas here, so nothing to size.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1;
    public string spriteName;

    public void MakePixelPerfect() { }
}
