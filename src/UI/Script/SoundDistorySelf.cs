using UnityEngine;

public class SoundDistorySelf : MonoBehaviour {
	private AudioSource _audioSource;
    // Use this for initialization
    void Start () {
      _audioSource = GetComponent("AudioSource") as AudioSource;
    }
    
    // Update is called once per frame
    void Update () {
      // Destroys the object in the first frame the source is not playing, even if playback never
      // started.
      if (!_audioSource.isPlaying)
      {
        Destroy(this.gameObject);
      }
    }
} 
