/*
 * Keeps one SfxManager across scene loads: the first instance to wake becomes Instance, and later
 * copies destroy their own object. PlayClickSound plays the sibling AudioSource, which is fetched
 * in Start.
 */
using UnityEngine;

public class SfxManager : MonoBehaviour {

    AudioSource clickSoundAudioSource;

    static SfxManager m_instance = null;

    public static SfxManager Instance { get { return m_instance; } }

	// Use this for initialization

	void Awake () {

        if (m_instance != null && m_instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            m_instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

	void Start(){
        clickSoundAudioSource = GetComponent<AudioSource>();
	}

    public void PlayClickSound()
    {
        clickSoundAudioSource.Play();
    }

	// Update is called once per frame
	void Update () {
		
	}
}
