// Stands in for NGUI's UILabel and UITexture (only the members the scripts use; a label's text starts empty, as NGUI's).
using UnityEngine;

public class UILabel : Component
{
    public string text = "";
}

public class UITexture : Component
{
    public Texture mainTexture;
}
