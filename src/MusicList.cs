/*
 * Plays one track from a list each time the scene starts and rotates through the list, storing the
 * next index in cloud prefs under a key made from save_state_name.
 */
using UnityEngine;
using VelvoNia.Wrappers;

[System.Serializable]
public class MusicList : MonoBehaviour
{
    public AudioSource[] music_list;
    public string save_state_name = "survival";
    public int test_music_ix = -1;

    public void Start()
    {
        if (music_list != null && music_list.Length > 0)
        {
            // A test_music_ix other than -1 overrides the stored index. A stored index beyond the
            // list falls back to the first track.
            int ix = (test_music_ix == -1) ? CloudPrefsWrapper.GetInt("music_list_" + save_state_name, 0) : test_music_ix;
            if (ix >= music_list.Length)
                ix = 0;
            AudioSource music = music_list[ix];
            if (music)
            {
                gui_settings.SetMusic(music);
                gui_settings.SetOriginalMusicVolume(music.volume);
                music.volume *= gui_settings.GetMusicVolume();
                music.ignoreListenerVolume = true;
                if (music.clip == null)
                    music.gameObject.SendMessage("LoadAudioClip", null, SendMessageOptions.DontRequireReceiver);
            }
            // Advances and wraps the index for the next start; for example, with three tracks, a
            // stored 2 plays track 2 and stores 0.
            ix++;
            if (ix >= music_list.Length)
                ix = 0;
            CloudPrefsWrapper.SetInt("music_list_" + save_state_name, ix);
        }
    }

}
