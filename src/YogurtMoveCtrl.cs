/*
 * Drop handling for the built yogurt: it tracks overlap with a collider named "ColWall". On
 * release while overlapping, it dispatches "FinishYogurt", destroys itself and closes the finger
 * hint.
 */
using UnityEngine;

public class YogurtMoveCtrl : MoveToTarget_Base
{
    private bool _isCol;

    /// <summary>
    /// Records the start position and scale without calling base.Start and allows moving at once.
    /// </summary>
    protected override void Start()
    {
        _originPos = transform.localPosition;
        _originScale = transform.localScale;
        _isCanMove = true;
    }

    /// <summary>
    /// Left empty so the base press handling does not run.
    /// </summary>
    protected override void OnMouseDown()
    {

    }

    protected override void OnMouseUp()
    {

        if (_isCol)
        {
            MessageCenter.DispatchMessage("FinishYogurt");
            Destroy(gameObject);
            Singleton<Finger_Tips>.Instance.CloseFinger();
        }
        base.OnMouseUp();
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "ColWall")
        {
            _isCol = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "ColWall")
        {
            _isCol = false;
        }
    }

    protected override void OnDoScaleComplete()
    {

    }
}
