/*
 * Plays a frame animation on the required Image by swapping sprites at fps frames per second,
 * forward or backward, once or looping. Frames come from spriteFrames or, after SetAnimInfo, are
 * loaded lazily from the AssetBundleFake by prefix and 1-based number and then cached in the
 * array. Update advances the frame index and calls SetSprite. Play, Pause, Resume, Stop and Rewind
 * only change the flags and the index that Update reads.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UGUISpriteAnimation : MonoBehaviour
{
    private Image _imageSource;
    private int _mCurFrame;
    private float _mDelta;
    private AssetBundleFake _assetBundleFake;
    private string _animPrefix;
    private int _count;
    public Sprite[] spriteFrames;
    public float fps = 5f;
    public bool isPlaying;
    public bool autoPlay;
    public bool loop;
    public bool foward = true;
    public int FrameCount
    {
        get
        {
            return spriteFrames.Length;
        }
    }

    void Awake()
    {
        _imageSource = GetComponent<Image>();

        
    }

    void Start()
    {
        if (autoPlay)
        {
            Play();
        }
        else
        {
            isPlaying = false;
        }
    }

    public void SetAnimInfo(AssetBundleFake assetBundleFake,string namePrefix,int count){
        _assetBundleFake = assetBundleFake;

        _animPrefix = namePrefix;

        _count = count;

        // The old frames are dropped and count empty slots are allocated, so every frame is loaded
        // again when it is first shown. A count of 0 leaves FrameCount at 0, and then playback
        // does nothing.
        if (spriteFrames != null)
        {
            System.Array.Clear(spriteFrames, 0, spriteFrames.Length);
        }
        spriteFrames = new Sprite[_count];
    }

    /// <summary>
    /// Sets the sprite.
    /// </summary>
    /// <param name="idx">Index.</param>
    private void SetSprite(int idx)
    {
        if (FrameCount == 0)
        {
            return;
        }
        if (spriteFrames[idx] == null && _assetBundleFake != null)
        {
            // Frame index 0 loads prefix + '1'; for example, prefix 'run' with idx 2 loads 'run3'.
            spriteFrames[idx] = (Sprite)_assetBundleFake.LoadAsset(string.Format("{0}{1}", _animPrefix, idx + 1), typeof(Sprite));
        }

        if (spriteFrames[idx] == null)
        {
            return;
        }
        _imageSource.sprite = spriteFrames[idx];
    }

    public void Play()
    {
        isPlaying = true;
        foward = true;
    }

    public void PlayReverse()
    {
        isPlaying = true;
        foward = false;
    }

    void Update()
    {
        if (!isPlaying || FrameCount == 0)
        {
            return;
        }

        _mDelta += Time.deltaTime;

        // At fps 5 the frame advances once more than 0.2 s has built up. Resetting to zero drops
        // the rest of the time, so at most one frame moves per Update.
        if (_mDelta > (1f / fps))
        {
            _mDelta = 0f;
            if (foward)
            {
                _mCurFrame++;
            }
            else
            {
                _mCurFrame--;
            }

            //判断是否超出播放总帧数
            if (_mCurFrame >= FrameCount)
            {
                if (loop)
                {
                    _mCurFrame = 0;
                }
                else
                {
                    // Without loop, playback stops with the last frame still shown and the index
                    // one past the end. A later Play or Resume then stops at once, unless Stop or
                    // Rewind resets the index first.
                    isPlaying = false;
                    return;
                }
            }
            else if (_mCurFrame < 0)
            {
                if (loop)
                {
                    _mCurFrame = FrameCount - 1;
                }
                else
                {
                    isPlaying = false;
                    return;
                }
            }
            //更新贴图
            SetSprite(_mCurFrame);
        }
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        isPlaying = false;
    }

    /// <summary>
    /// 恢复
    /// </summary>
    public void Resume()
    {
        if (!isPlaying)
        {
            isPlaying = true;
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        _mCurFrame = 0;
        //更新贴图
        SetSprite(_mCurFrame);
        isPlaying = false;
    }

    /// <summary>
    /// 倒退
    /// </summary>
    public void Rewind()
    {
        _mCurFrame = 0;
        //更新贴图
        SetSprite(_mCurFrame);
        Play();
    }
}
