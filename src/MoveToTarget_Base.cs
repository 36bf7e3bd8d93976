/*
 * Base drag-and-drop behaviour: the player drags an object toward Target, and a miss tweens it
 * back to where it started. Pressing shows a finger hint and raises draw order, dragging follows
 * the mouse, and releasing returns the object unless a trigger with Target has already locked it.
 * On a hit it reparents to Target, slides to Offset, pulses its scale and dispatches "FinishOne".
 * All handlers are virtual so subclasses can extend them.
 */
using UnityEngine;
using DG.Tweening;

public class MoveToTarget_Base : MonoBehaviour {


    public GameObject Target;
    //音效名称
    public string AudioEffect;

    //失败音效名称
    public string FailAE;

    public Vector3 Offset;

    public bool IsHideTips;

    //初始位置
    protected Vector3 _originPos;
    //初始化大小
    protected Vector3 _originScale;
    /// <summary>
    /// Set true in Start and false for good once Target is reached; every mouse handler checks it.
    /// </summary>
    protected bool _isCanMove;
    protected SpriteRenderer _curSp;
    protected bool _isFail;

    protected virtual  void Start()
    {
        _originPos = transform.localPosition;
        _originScale = transform.localScale;
        _isCanMove = true;
        //晃动动画
        transform.DOShakeScale(0.5f, 0.8f, 10, 90, true);
    }

    //鼠标按下
    protected virtual void OnMouseDown()
    {
        if (!IsHideTips && _isCanMove)
        {
            Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, Target.transform.position + new Vector3(0, -0.5f, 0), 1.5f, true);
        }
        if (!_isCanMove)
        {
            return;
        }

       
        _curSp = transform.GetComponent<SpriteRenderer>();
        if (_curSp != null)
        {
            // Raised by 10 while held so the dragged sprite draws above its neighbours; lowered
            // again on release or, after a hit, in OnDoScaleComplete.
            _curSp.sortingOrder += 10;
        }
    }

    //鼠标拖动
    protected virtual void OnMouseDrag()
    {
        //如果可以移动，则移动
        if (_isCanMove)
        {
            var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(pos.x, pos.y, 0);
            if (!IsHideTips)
            {
                if (Vector3.Distance(transform.position, _originPos) > 2f)
                {
                    Singleton<Finger_Tips>.Instance.CloseFinger();
                }
            }
         

        }


    }

    protected virtual void OnMouseUp()
    {
        if (!_isCanMove)
        {
            return;
        }
        //如果可以移动，则移动恢复原位
        if (_isCanMove)
        {
            transform.DOLocalMove(_originPos, 0.3f).onComplete =
                OnMoveOriginPosComplete;
            // The collider stays off during the 0.3-second return so the object cannot be grabbed
            // or trigger against anything on its way back.
            transform.GetComponent<Collider2D>().enabled = false;
            if (!IsHideTips)
            {
                Singleton<Finger_Tips>.Instance.CloseFinger();
            }

            
        }

       
        if (_curSp != null)
        {
            _curSp.sortingOrder -= 10;
        }
    }

    //恢复原位后回调
    protected virtual void OnMoveOriginPosComplete()
    {
        transform.GetComponent<Collider2D>().enabled = true;
        _isFail = false;
    }

    //检测碰撞
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == Target)
        {
            //播放音效
            Debug.Log("MoveToTarget_Base派生类音效");
            Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
            transform.SetParent(Target.transform);
            transform.DOScale(_originScale + new Vector3(0.2f, 0.2f, 0.2f), 0.3f).onComplete = OnDoScaleComplete;

            transform.DOLocalMove(Offset, 0.3f);
            _isCanMove = false;
            if (Singleton<Finger_Tips>.Instance != null)
            {
                Singleton<Finger_Tips>.Instance.CloseFinger();
            }
            _isFail = false;
        }
        else
        {
            _isFail = true;
        }

    

    }

    protected virtual void OnDoScaleComplete()
    {
        // A hit clears _isCanMove, so OnMouseUp returns early and skips its sortingOrder restore;
        // this undoes the +10 instead.
        if (_curSp != null)
        {
            _curSp.sortingOrder -= 10;
        }
        transform.DOScale(_originScale, 0.2f);
        MessageCenter.DispatchMessage("FinishOne", null);
    }
}
