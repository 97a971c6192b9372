// Stand-in for NGUI's NGUITools (Tasharen NGUI 3.x, outside code, not served by any registry):
// AddChild, Destroy and PlaySound.
using UnityEngine;

public static class NGUITools
{
    static AudioSource soundSource;

    // Instantiates the prefab under parent at local zero, with no rotation, scale one and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // A GameObject (or a Transform's object) leaves its parent at once and is destroyed at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj is Transform t ? t.gameObject : obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
            Object.Destroy(go);
        }
        else Object.Destroy(obj);
    }

    // Plays the clip through one shared AudioSource on a hidden sound object; returns that source.
    public static AudioSource PlaySound(AudioClip clip, float volume = 1f)
    {
        if (clip == null) return null;
        if (soundSource == null) soundSource = new GameObject("NGUITools Sound").AddComponent<AudioSource>();
        soundSource.clip = clip;
        soundSource.volume = volume;
        soundSource.Play();
        return soundSource;
    }
}
