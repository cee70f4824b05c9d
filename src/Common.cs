using UnityEngine;

public class Common
{
    private static AudioSource audioSource;

    /// <summary>
    /// 播放音效: one clip at random of the template's colon-separated Name, from Sound/.
    /// </summary>
    public static void PlaySoundEffect(string key)
    {
        SoundTemplate sound = SoundTemplate.Tem(key);
        string[] clips = sound.Name.Split(':');
        if (audioSource == null)
        {
            GameObject go = new GameObject("(sound) Common");
            Object.DontDestroyOnLoad(go);
            audioSource = go.AddComponent<AudioSource>();
        }
        audioSource.clip = Resources.Load<AudioClip>("Sound/" + clips[Random.Range(0, clips.Length)]);
        audioSource.volume = sound.Volume;
        audioSource.loop = sound.IsLoop;
        audioSource.PlayDelayed(sound.Delay);
    }
}
