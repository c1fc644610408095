using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera tour: its clips, played one after another in the order of their index, move an object (the player) along lines
/// and around circles; the case's commentary voice plays along when there is one.
/// </summary>
public class MovePath : MonoBehaviour
{
    public enum PathClipType
    {
        MoveLine,       //from source to target, facing yAngle
        MoveLineRotate, //from source to target, turning from 30 degrees to one side of yAngle to 30 to the other
        MoveCircle,     //twice around source, starting at target, facing source
    }

    public class PathClip
    {
        public PathClipType type;
        public Vector3 target;
        public Vector3 source;
        public float yAngle;
        public float duration;
        public bool clockwise; //seen from above
        public int index;
        public bool smooth;    //eased in and out, else at one speed
    }

    private const float RotateAngle = 30f;
    private const float CircleTurns = 2f;

    public event Action OnPlayBegin;
    public event Action OnPlayEnd;

    private Transform m_MoveObject;
    private string m_PathName = string.Empty;
    private List<PathClip> m_Clips = new List<PathClip>();
    private float m_PlaySpeed = 1f;
    private bool m_IsPlaying;
    //OnPlayBegin or OnPlayEnd is told on the next frame, when the caller has taken in the change
    private bool m_IsChanged;
    private int m_ClipIdx;
    private float m_ClipTime;
    private string m_VoiceName = string.Empty;

    public bool IsPlaying
    {
        get { return m_IsPlaying; }
    }

    public void InitMoveObject(Transform moveObject)
    {
        m_MoveObject = moveObject;
    }

    //a new tour: its name, its voice and its first clips
    public void InitMovePath(string pathName, string voiceName, PathClip[] clips = null)
    {
        PlayMovePath(false);
        m_PathName = pathName;
        m_VoiceName = voiceName;
        m_Clips.Clear();
        if (clips != null)
        {
            foreach (PathClip clip in clips)
            {
                AddClip(clip);
            }
        }
    }

    //a clip of the same index is replaced
    public void AddPathClip(PathClipType type, Vector3 target, Vector3 source, float yAngle, float duration, bool clockwise, int clipIndex, bool smooth)
    {
        AddClip(new PathClip { type = type, target = target, source = source, yAngle = yAngle, duration = duration,
            clockwise = clockwise, index = clipIndex, smooth = smooth });
    }

    private void AddClip(PathClip clip)
    {
        m_Clips.RemoveAll(c => c.index == clip.index);
        int at = m_Clips.FindIndex(c => c.index > clip.index);
        m_Clips.Insert(at < 0 ? m_Clips.Count : at, clip);
    }

    //how many seconds of the tour a second of play goes
    public void SetPlaySpeed(float speed)
    {
        m_PlaySpeed = speed;
    }

    //the voice "Voice/<voiceName><caseId>" (an AudioClip in Resources), played by this object's AudioSource; none when voiceName is empty
    public void InitVoicePlay(string voiceName, string caseId)
    {
        m_VoiceName = string.IsNullOrEmpty(voiceName) ? string.Empty : voiceName + caseId;
    }

    //true when it starts or stops; OnPlayBegin or OnPlayEnd follows on the next frame
    public bool PlayMovePath(bool play)
    {
        if (play == m_IsPlaying || (play && (m_MoveObject == null || m_Clips.Count == 0)))
        {
            return false;
        }
        HBLog.Debug("tour " + m_PathName + (play ? " starts" : " stops"));
        m_IsPlaying = play;
        m_ClipIdx = 0;
        m_ClipTime = 0f;
        m_IsChanged = true;
        PlayVoice(play);
        if (play)
        {
            MoveTo(m_Clips[0], 0f);
        }
        return true;
    }

    private void PlayVoice(bool play)
    {
        AudioSource voice = GetComponent<AudioSource>();
        if (voice == null || string.IsNullOrEmpty(m_VoiceName))
        {
            return;
        }
        if (play)
        {
            voice.clip = Resources.Load<AudioClip>("Voice/" + m_VoiceName);
            voice.Play();
        }
        else
        {
            voice.Stop();
        }
    }

    void Update()
    {
        if (m_IsChanged)
        {
            m_IsChanged = false;
            Action told = m_IsPlaying ? OnPlayBegin : OnPlayEnd;
            if (told != null)
            {
                told();
            }
        }
        if (!m_IsPlaying)
        {
            return;
        }
        m_ClipTime += Time.deltaTime * m_PlaySpeed;
        while (m_ClipTime >= m_Clips[m_ClipIdx].duration)
        {
            if (m_ClipIdx == m_Clips.Count - 1)
            {
                MoveTo(m_Clips[m_ClipIdx], 1f);
                PlayMovePath(false);
                return;
            }
            m_ClipTime -= m_Clips[m_ClipIdx].duration;
            m_ClipIdx++;
        }
        PathClip clip = m_Clips[m_ClipIdx];
        MoveTo(clip, m_ClipTime / clip.duration);
    }

    //the object's place at a share (0..1) of the clip
    private void MoveTo(PathClip clip, float t)
    {
        if (clip.smooth)
        {
            t = t * t * (3f - 2f * t);
        }
        float side = clip.clockwise ? 1f : -1f;
        float yAngle = clip.yAngle;
        Vector3 position = Vector3.Lerp(clip.source, clip.target, t);
        if (clip.type == PathClipType.MoveLineRotate)
        {
            yAngle += side * Mathf.Lerp(-RotateAngle, RotateAngle, t);
        }
        else if (clip.type == PathClipType.MoveCircle)
        {
            Vector3 radius = clip.target - clip.source;
            radius.y = 0f;
            position = clip.source + Quaternion.Euler(0f, side * 360f * CircleTurns * t, 0f) * radius;
            position.y = clip.target.y;
            yAngle += Mathf.Atan2(-radius.x, -radius.z) * Mathf.Rad2Deg + side * 360f * CircleTurns * t;
        }
        m_MoveObject.position = position;
        m_MoveObject.rotation = Quaternion.Euler(0f, yAngle, 0f);
    }
}
