using UnityEngine;

public class AudioSourcePool : PrefabPool<AudioSource> {
}
