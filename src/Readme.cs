/*
 * Stores an icon, a title, linked text sections and a layout flag as an asset.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;

    public string title;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }

    public Section[] sections;

    public bool loadedLayout;
}
