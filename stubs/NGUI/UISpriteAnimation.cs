// Stand-in for UISpriteAnimation (NGUI 2.x, with the game's Delay): plays a list of sprite frames on the UISprite
// of its object at framesPerSecond. Without an atlas the frames are the sprite names given in mSpriteNames.
// A play lasts Delay + frames / framesPerSecond seconds; without loop it then stops (isPlaying false).
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] int mFPS = 30;
    [SerializeField] bool mLoop = true;
    [SerializeField] List<string> mSpriteNames = new List<string>();

    public float Delay = 0f;

    bool mActive = true;
    float mElapsed = 0f;
    int mIndex = -1;

    public int frames
    {
        get { return mSpriteNames.Count; }
    }

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public bool loop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    public bool isPlaying
    {
        get { return mActive; }
    }

    public void Reset()
    {
        mActive = true;
        mElapsed = 0f;
        mIndex = -1;
    }

    void Update()
    {
        if (!mActive)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float played = mElapsed - Delay;
        float length = mFPS > 0 ? frames / (float)mFPS : 0f;
        if (played >= length)
        {
            if (mLoop && length > 0f)
            {
                mElapsed -= length;
                played -= length;
            }
            else
            {
                mActive = false;
                return;
            }
        }
        if (played >= 0f && frames > 0)
        {
            int index = System.Math.Min(frames - 1, (int)(played * mFPS));
            if (index != mIndex)
            {
                mIndex = index;
                UISprite sprite = GetComponent<UISprite>();
                if (sprite != null)
                {
                    sprite.spriteName = mSpriteNames[index];
                }
            }
        }
    }
}
