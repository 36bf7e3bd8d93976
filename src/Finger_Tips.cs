/*
 * Shows a hint finger through a child object named Finger, created with a SpriteRenderer if it is
 * missing, and animates it with one tween at a time. Each hint first closes the previous one,
 * killing its tween, then places the finger at full scale and activates it.
 */
using DG.Tweening;
using UnityEngine;

// 提示手指：子物体 Finger 显示点击、滑动、按住提示，本物体一直保持激活
public class Finger_Tips : Singleton<Finger_Tips>
{
    private Transform _finger;
    private Tweener _tweener;

    private Transform Finger
    {
        get
        {
            if (_finger == null)
            {
                _finger = transform.Find("Finger");
            }
            if (_finger == null)
            {
                GameObject go = new GameObject("Finger");
                go.AddComponent<SpriteRenderer>();
                go.transform.SetParent(transform);
                _finger = go.transform;
            }
            return _finger;
        }
    }

    //在 pos 点击
    public void ShowFingerClick(Vector2 pos)
    {
        ShowFinger(pos, 0.6f);
    }

    //在 pos 点击，time 为一次点击的时长
    public void ShowFinger(Vector2 pos, float time)
    {
        Show(pos);
        // The yoyo loop pulses between scale 1 and 0.8, each half taking time/2, for example 0.3 s
        // for a default click.
        _tweener = Finger.DOScale(0.8f, time / 2).SetLoops(-1, LoopType.Yoyo);
    }

    //从 from 滑到 to
    public void ShowFinger(Vector2 from, Vector2 to, float time, bool isLoop = true)
    {
        Show(from);
        // DOMove works in world position; with looping on, each pass jumps back to from.
        _tweener = Finger.DOMove(to, time);
        if (isLoop)
        {
            _tweener.SetLoops(-1);
        }
    }

    //在 pos 按住
    public void ShowFingerHold(Vector2 pos)
    {
        Show(pos);
        // The hold hint shrinks once to 0.8 and stays pressed.
        _tweener = Finger.DOScale(0.8f, 0.3f);
    }

    public void CloseFinger()
    {
        if (_tweener != null)
        {
            _tweener.Kill();
            _tweener = null;
        }
        Finger.gameObject.SetActive(false);
    }

    private void Show(Vector2 pos)
    {
        CloseFinger();
        Finger.position = pos;
        Finger.localScale = Vector3.one;
        Finger.gameObject.SetActive(true);
    }
}
