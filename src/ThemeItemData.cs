/*
 * Holds one theme's preview sprite, integer ID, name and description.
 */
using UnityEngine;

// Container for theme data
public class ThemeItemData : MonoBehaviour {
    public Sprite PreviewImage;
    public int ThemeID;
    public string Name = string.Empty, Description = string.Empty;

    public void Start () {}
}
