// Stand-in for 2D Toolkit (tk2dSprite, tk2dSpriteCollectionData, tk2dSpriteAnimator, tk2dSpriteAnimation, tk2dTextMesh): sprites keep
// the sprite they show (checked against their collection when they have one), the animator steps a clip's frames over the game
// clock onto the sprite, the text mesh keeps its text and colour. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public partial class tk2dSpriteDefinition { public string name = ""; }

public partial class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    public int GetSpriteIdByName(string name) => Array.FindIndex(spriteDefinitions, d => d != null && d.name == name);
}

public partial class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public Vector3 scale { get; set; } = Vector3.one;
    public string spriteName { get; private set; } = "";
    public int spriteId { get; private set; }
    // Shows the named sprite; with a collection the name must be in it.
    public bool SetSprite(string name)
    {
        if (Collection != null)
        {
            int id = Collection.GetSpriteIdByName(name);
            if (id < 0) { Debug.LogError("SetSprite - Sprite not found in collection: " + name); return false; }
            spriteId = id;
        }
        spriteName = name;
        return true;
    }
}

public partial class tk2dSprite : tk2dBaseSprite { }

[Serializable]
public partial class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }
    public string name = "";
    public string[] frames = new string[0];
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Loop;
}

public partial class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    public tk2dSpriteAnimationClip GetClipByName(string name) => clips.FirstOrDefault(c => c != null && c.name == name);
}

public partial class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public tk2dSpriteAnimationClip CurrentClip { get; private set; }
    public bool Playing { get; private set; }
    public bool Paused { get; set; }
    public int CurrentFrame { get; private set; }
    float clipTime;
    // Plays the library's clip of that name from its first frame; an unknown clip leaves the animator as it was.
    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = Library?.GetClipByName(name);
        if (clip == null && Library != null) { Debug.LogWarning("Unable to find clip named '" + name + "' in library"); return; }
        CurrentClip = clip ?? new tk2dSpriteAnimationClip { name = name };
        clipTime = 0; CurrentFrame = 0; Playing = true; Paused = false;
        ShowFrame();
    }
    public void Stop() { Playing = false; }
    void Update()
    {
        if (!Playing || Paused || CurrentClip == null || CurrentClip.frames.Length == 0) return;
        clipTime += Time.deltaTime * CurrentClip.fps;
        int n = CurrentClip.frames.Length, f = (int)clipTime;
        if (CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && f >= n) { CurrentFrame = n - 1; ShowFrame(); Playing = false; return; }
        if (CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.PingPong && n > 1) { f %= 2 * n - 2; CurrentFrame = f < n ? f : 2 * n - 2 - f; }
        else CurrentFrame = f % n;
        ShowFrame();
    }
    void ShowFrame()
    {
        if (CurrentClip.frames.Length == 0) return;
        GetComponent<tk2dBaseSprite>()?.SetSprite(CurrentClip.frames[CurrentFrame]);
    }
}

public partial class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
}
