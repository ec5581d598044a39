using UnityEngine;

// Container for music data
public class MusicItemData : MonoBehaviour {
    public Sprite PreviewImage;
    public string Name = string.Empty, Description = string.Empty;
    /// <summary>
    /// Compared by string equality against the selected ID, so it should be unique across all
    /// pages.
    /// </summary>
    public string MusicID = string.Empty; // Keep the ID readable for experiment purposes.
}
