using UnityEngine;
using System.Collections;
using System.IO;

public class MusicPlayer : MonoBehaviour {

    //Used to play our music
    AudioSource m_player;

    //Our loaded audio clip
    AudioClip m_clip;
	// Use this for initialization
	void Start () {
        StartCoroutine(LoadFile());
	}

    IEnumerator LoadFile()
    {
        string audioPath = Path.Combine(Application.streamingAssetsPath, "OldTimes.mp3");
        WWW www = new WWW(audioPath);
        print("loading " + audioPath);
        // The clip is streamed. A failed load is checked through loadState once the request
        // finishes.
        m_clip = www.GetAudioClip(false, true, AudioType.MPEG);
        while (!www.isDone)
            yield return null;

        m_player = gameObject.AddComponent<AudioSource>();
        m_player.clip = m_clip;

        if (m_clip.loadState == AudioDataLoadState.Failed)
        {
            print("Audio load failed");
        } else if (SaveManager.GetSaveManager().readingSettings.musicEnabled)
        {
            PlayMusic();
        }

        
    }
	
    public void OnPlayOnClick()
    {
        print("unpause");
        // A source that has played keeps its position while paused, so it is resumed there; one
        // that never played is started.
        if (m_player && m_player.time > 0)
        {
            m_player.UnPause();
        }
        else
        {
            PlayMusic();
        }

        SaveManager.GetSaveManager().readingSettings.musicEnabled = true;
    }

    public void OnPlayOffClick()
    {
        print("pause");
        // m_player is null until LoadFile finishes, so a click before that only stores the
        // setting.
        if (m_player)
        {
            m_player.Pause();
        }
     

        SaveManager.GetSaveManager().readingSettings.musicEnabled = false;
    }

	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// Play is called before volume and loop are set, and it does nothing until the clip and its
    /// source exist.
    /// </summary>
    private void PlayMusic()
    {
        print("playing");
        if (m_clip && m_player)
        {
            m_player.Play();
            m_player.volume = 1f;
            m_player.loop = true;
        }
        

    }
}
