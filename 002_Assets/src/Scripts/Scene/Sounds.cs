/*
 * Plays, loops and stops sounds named by a path under a Resources "Sounds" folder, and swaps the
 * background track. Every public method goes through GetSound, which reuses a source from the
 * inherited lookup or builds a new child object with the loaded clip. The bgm field keeps the
 * current track so the next PlayBGM stops it first.
 */
using UnityEngine;

/// <summary>
/// サウンド再生やBGM管理を行います
/// </summary>
public class Sounds : Singleton<Sounds> {
    AudioSource bgm;

    /// <summary>
    /// 指定したパスにあるサウンドを鳴らします
    /// </summary>
    public void Play(string soundpath) {
        AudioSource sound = GetSound(soundpath, false);
        if (sound != null) {
            sound.Play();
        }
    }

    /// <summary>
    /// 指定したパスにあるサウンドをループ再生します
    /// </summary>
    public void PlayLoop(string soundpath) {
        AudioSource sound = GetSound(soundpath, false);
        if (sound != null) {
            // GetSound passes false as its loop flag, so looping is switched on here instead.
            sound.loop = true;
            sound.Play();
        }
    }

    /// <summary>
    /// 指定したパスにあるサウンドを止めます
    /// </summary>
    public void Stop(string soundpath) {
        AudioSource sound = GetSound(soundpath, false);
        if (sound != null) {
            sound.Stop();
        }

    }

    /// <summary>
    /// 指定したパスにあるサウンドをBGMとして鳴らします
    /// </summary>
    public void PlayBGM(string soundpath) {

		if (bgm != null) {
			bgm.Stop ();
		}
		
		bgm = GetSound (soundpath, true);
		// A reused source keeps its old loop setting, because GetSound applies its flag only to
		// new sources, so looping is forced here.
		bgm.loop = true;

        GameManager.instance.PlayBGM(bgm);

    }

    /// <summary>
    /// soundpathからAudioSourceを作成したものを返します
    /// </summary>
    AudioSource GetSound(string soundpath, bool loop) {
        //再生中のサウンドのなかから探し出してみる
        AudioSource audioSource = Get<AudioSource>(soundpath, false);
        if (audioSource != null) {
            return audioSource;
        }

        //リストになかったら作る
        GameObject gameObject = new GameObject(soundpath, typeof(AudioSource));

        audioSource = gameObject.GetComponent<AudioSource>();
        AudioClip clip = LoadSoundAsset(soundpath);
        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.playOnAwake = false;
        audioSource.transform.parent = transform;

        return audioSource;
    }

    AudioClip LoadSoundAsset(string soundpath) {
        // For example, "se/jump" becomes "Sounds/se/jump"; if that asset is not an AudioClip, the
        // cast yields null.
        string path = "Sounds/" + soundpath;
        AudioClip sound = Resources.Load(path) as AudioClip;

        return sound;
    }
}
