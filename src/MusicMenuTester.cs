/*
 * Builds seven MusicItemData components on this GameObject, all sharing one preview sprite, name
 * and description, and hands the list to the assigned MusicController, which lays them out as
 * pages of three.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicMenuTester : MonoBehaviour {
    public MusicController MusicController;

    void Start () {
        // this is for testing; in real code we would load these dynamically.
        Sprite sprite = Resources.Load<Sprite>("album");

        List<MusicItemData> musics = new List<MusicItemData>();
        // Each AddComponent call makes a new component, so reusing the music variable still gives
        // seven distinct objects in the list.
        MusicItemData music = this.gameObject.AddComponent<MusicItemData>();
        music.Name = "Classical Playlist";
        music.Description = "A relaxing mix of classical artists";
        music.PreviewImage = sprite;
        // Only the IDs differ between entries, and they must stay unique because MusicHolder keys
        // its items by MusicID and selection compares IDs.
        music.MusicID = "music0";
        musics.Add(music);

        music = this.gameObject.AddComponent<MusicItemData>();
        music.Name = "Classical Playlist";
        music.Description = "A relaxing mix of classical artists";
        music.PreviewImage = sprite;
        music.MusicID = "music1";
        musics.Add(music);

        music = this.gameObject.AddComponent<MusicItemData>();
        music.Name = "Classical Playlist";
        music.Description = "A relaxing mix of classical artists";
        music.PreviewImage = sprite;
        music.MusicID = "music2";
        musics.Add(music);

        music = this.gameObject.AddComponent<MusicItemData>();
        music.Name = "Classical Playlist";
        music.Description = "A relaxing mix of classical artists";
        music.PreviewImage = sprite;
        music.MusicID = "music3";
        musics.Add(music);

				music = this.gameObject.AddComponent<MusicItemData>();
        music.Name = "Classical Playlist";
        music.Description = "A relaxing mix of classical artists";
        music.PreviewImage = sprite;
        music.MusicID = "music4";
        musics.Add(music);

				music = this.gameObject.AddComponent<MusicItemData>();
        music.Name = "Classical Playlist";
        music.Description = "A relaxing mix of classical artists";
        music.PreviewImage = sprite;
        music.MusicID = "music5";
        musics.Add(music);

				music = this.gameObject.AddComponent<MusicItemData>();
        music.Name = "Classical Playlist";
        music.Description = "A relaxing mix of classical artists";
        music.PreviewImage = sprite;
        music.MusicID = "music6";
        musics.Add(music);


        // Seven entries give Ceil(7 / 3f) = 3 pages: music0 to music2, music3 to music5, and
        // music6 alone, with the last page's other two slots left empty.
        this.MusicController.AddMusicItems(musics);
    }
}
