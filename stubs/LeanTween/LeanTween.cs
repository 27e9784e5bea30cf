// Stand-in for LeanTween's procedural audio (LeanAudio, LeanAudioOptions, LeanAudioStream) and the LTDescr/LTEvent delegate
// types: sound is built as sample data from a volume curve and a wave-period curve and played on a temporary AudioSource.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTEvent { }

/// <summary>
/// LTDescr here has only two delegate types. In LeanTween it is the object each tween call returns,
/// with chained setters such as setEase, and none of them exist here.
/// </summary>
public class LTDescr
{
    public delegate Vector3 EaseTypeDelegate();
    public delegate void ActionMethodDelegate();
}

/// <summary>
/// LeanAudioOptions here holds only the sample rate and the stream. LeanTween's also has setters
/// such as setFrequency and setVibrato that shape the sound.
/// </summary>
public class LeanAudioOptions
{
    public int frequencyRate = 44100;
    public LeanAudioStream stream;
}

public class LeanAudioStream
{
    public float[] audioArr;
    public LeanAudioStream(float[] audioArr) { this.audioArr = audioArr; }
}

public class LeanAudio
{
    public static float MIN_FREQEUNCY_PERIOD = 0.000115f;
    public static int PROCESSING_ITERATIONS_MAX = 50000;
    public static float[] generatedWaveDistances;
    public static int generatedWaveDistancesCount = 0;
    static float[] generatedWaveHeights;

    public static LeanAudioOptions options() => new LeanAudioOptions();

    // One sine wave after another: frequency gives each wave's period (seconds), volume its height at the wave's middle.
    public static LeanAudioStream createAudioStream(AnimationCurve volume, AnimationCurve frequency, LeanAudioOptions options)
    {
        if (options == null) options = new LeanAudioOptions();
        float end = volume[volume.length - 1].time, t = 0;
        var periods = new List<float>();
        var heights = new List<float>();
        while (t < end && periods.Count < PROCESSING_ITERATIONS_MAX)
        {
            float period = Math.Max(frequency.Evaluate(t), MIN_FREQEUNCY_PERIOD);
            periods.Add(period);
            heights.Add(volume.Evaluate(t + period / 2));
            t += period;
        }
        generatedWaveDistances = periods.ToArray();
        generatedWaveHeights = heights.ToArray();
        generatedWaveDistancesCount = periods.Count;

        float[] samples = new float[(int)(t * options.frequencyRate)];
        int wave = 0;
        float waveStart = 0;
        for (int i = 0; i < samples.Length && generatedWaveDistancesCount > 0; i++)
        {
            float at = (float)i / options.frequencyRate;
            while (wave < generatedWaveDistancesCount - 1 && at >= waveStart + generatedWaveDistances[wave]) waveStart += generatedWaveDistances[wave++];
            samples[i] = generatedWaveHeights[wave] * Mathf.Sin(2 * Mathf.PI * (at - waveStart) / generatedWaveDistances[wave]);
        }
        return options.stream = new LeanAudioStream(samples);
    }

    public static AudioClip createAudio(AnimationCurve volume, AnimationCurve frequency, LeanAudioOptions options)
    {
        if (options == null) options = new LeanAudioOptions();
        return Clip(createAudioStream(volume, frequency, options).audioArr, options.frequencyRate);
    }

    // The curve itself as the waveform, sampled at frequencyRate.
    public static AudioClip generateAudioFromCurve(AnimationCurve curve, int frequencyRate)
    {
        float[] samples = new float[(int)(curve[curve.length - 1].time * frequencyRate)];
        for (int i = 0; i < samples.Length; i++) samples[i] = curve.Evaluate((float)i / frequencyRate);
        return Clip(samples, frequencyRate);
    }

    static AudioClip Clip(float[] samples, int rate)
    {
        AudioClip clip = AudioClip.Create("Generated Audio", samples.Length, 1, rate, false);
        clip.SetData(samples, 0);
        return clip;
    }

    public static AudioSource play(AudioClip audio) => play(audio, 1f);
    public static AudioSource play(AudioClip audio, float volume) => play(audio, Vector3.zero, volume);
    public static AudioSource play(AudioClip audio, Vector3 pos) => playClipAt(audio, pos);
    public static AudioSource play(AudioClip audio, Vector3 pos, float volume)
    {
        AudioSource source = playClipAt(audio, pos);
        source.volume = volume;
        return source;
    }

    // Plays on a temporary object at pos, removed when the clip ends.
    public static AudioSource playClipAt(AudioClip clip, Vector3 pos)
    {
        GameObject temp = new GameObject("TempAudio");
        temp.transform.position = pos;
        AudioSource source = temp.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        UnityEngine.Object.Destroy(temp, clip.length);
        return source;
    }

    // The clip's samples as a curve (sample index times scaleX against the value).
    public static void printOutAudioClip(AudioClip audioClip, ref AnimationCurve curve, float scaleX)
    {
        float[] samples = new float[audioClip.samples * audioClip.channels];
        audioClip.GetData(samples, 0);
        curve = new AnimationCurve();
        for (int i = 0; i < samples.Length; i++) curve.AddKey(i * scaleX, samples[i]);
        Debug.Log("printOutAudioClip " + audioClip.name + ": " + samples.Length + " samples");
    }
}
