// Stand-in for the MasterAudio audio manager: prints the sounds and playlists asked for, unless the saved
// volume for them is 0. The volumes are kept in PlayerPrefs and are 1 until set.
using UnityEngine;

public static class PersistentAudioSettings
{
    public static float MixerVolume { get { return PlayerPrefs.GetFloat("MixerVolume", 1); } set { PlayerPrefs.SetFloat("MixerVolume", value); } }

    public static float MusicVolume { get { return PlayerPrefs.GetFloat("MusicVolume", 1); } set { PlayerPrefs.SetFloat("MusicVolume", value); } }
}

public static class MasterAudio
{
    static string playlist = "";

    public static void PlaySound(string soundName, float volume = 1)
    {
        if (PersistentAudioSettings.MixerVolume != 0)
        {
            Engine.Print("sound " + soundName);
        }
    }

    public static void StartPlaylist(string playlistName)
    {
        playlist = playlistName;
        TriggerRandomPlaylistClip();
    }

    public static void ChangePlaylistByName(string playlistName, bool start = true)
    {
        StartPlaylist(playlistName);
    }

    public static void TriggerRandomPlaylistClip()
    {
        if (PersistentAudioSettings.MusicVolume != 0)
        {
            Engine.Print("playlist " + playlist);
        }
    }

    public static void StopAllPlaylists()
    {
        Engine.Print("playlist stop");
    }
}
