/*
 * Plays one music track and up to four independent sound effects from AudioSources that it adds to
 * its own GameObject in Start. The music source is always created and starts at once when
 * MusicPlayDefault is set; each effect source exists only if its clip was assigned before Start.
 * PlayClipN reassigns the clip and restarts it from the beginning, so repeated calls cut off the
 * playback in progress.
 */
using UnityEngine;

public class RPlayer : MonoBehaviour {

    AudioSource musicsource;
    AudioSource clip1source;
    AudioSource clip2source;
    AudioSource clip3source;
    AudioSource clip4source;

    public AudioClip music;
    [Header("Music Clip")]
    public bool MusicPlayDefault=true;
    public bool MusicLoop=true;
    [Range(0,1)]
    public float musicvolume=1;
    [Header("Parallel Clip1")]
    public AudioClip ParallelClip1;
    public bool clip1loop;

    [Header("Parallel Clip2")]
    public AudioClip ParallelClip2;
    public bool clip2loop;

    [Header("Parallel Clip3")]
    public AudioClip ParallelClip3;
    public bool clip3loop;

    [Header("Parallel Clip4")]
    public AudioClip ParallelClip4;
    public bool clip4loop;

    /// <summary>
    /// Holds the last RPlayer whose Start ran.
    /// </summary>
    public static RPlayer Instance;


    void Start()
    {
        Instance = this;

        //Initialize Music
        musicsource = gameObject.AddComponent<AudioSource>();
        // Volume and loop are read only here; later inspector changes do not reach the source.
        musicsource.volume = musicvolume;
        musicsource.clip = music;
        musicsource.loop=MusicLoop;
        if (MusicPlayDefault)
        {
            musicsource.Play();
        }

        //Initialize clip1
        if (ParallelClip1 != null)
        {
            // Created only for an assigned clip, so PlayClip1 and StopClip1 need ParallelClip1 set
            // before Start.
            clip1source = gameObject.AddComponent<AudioSource>();
            clip1source.loop = clip1loop;
        }

        //Initialize clip2
        if (ParallelClip2 != null)
        {
            clip2source = gameObject.AddComponent<AudioSource>();
            clip2source.loop = clip2loop;
        }

        //Initialize clip3
        if (ParallelClip3 != null)
        {
            clip3source = gameObject.AddComponent<AudioSource>();
            clip3source.loop = clip3loop;
        }

        //Initialize clip4
        if (ParallelClip4 != null)
        {
            clip4source = gameObject.AddComponent<AudioSource>();
            clip4source.loop = clip4loop;
        }
    }

    /// <summary>
    /// Every play and stop method needs Start to have run first, since the sources are created
    /// there.
    /// </summary>
    public void PlayMusic()
    {
        musicsource.Play();
    }

    public void StopMusic()
    {
        musicsource.Stop();
    }

    public void PlayClip1()
    {
        clip1source.clip = ParallelClip1;
        clip1source.Play();
    }

    public void StopClip1()
    {
        clip1source.Stop();
    }

    public void PlayClip2()
    {
        clip2source.clip = ParallelClip2;
        clip2source.Play();
    }

    public void StopClip2()
    {
        clip2source.Stop();
    }

    public void PlayClip3()
    {
        clip3source.clip = ParallelClip3;
        clip3source.Play();
    }

    public void StopClip3()
    {
        clip3source.Stop();
    }

    public void PlayClip4()
    {
        clip4source.clip = ParallelClip4;
        clip4source.Play();
    }

    public void StopClip4()
    {
        clip4source.Stop();
    }
}
