/*
 * Extends the base drag behaviour so that the Target's sprite shows while the press lasts and
 * hides again on release.
 */
using UnityEngine;

public class YogurtTitleCtrl : MoveToTarget_Base
{

    protected override void OnMouseDown()
    {
        base.OnMouseDown();

        Target.GetComponent<SpriteRenderer>().enabled = true;
    }

    protected override void OnMouseUp()
    {
        base.OnMouseUp();
        Target.GetComponent<SpriteRenderer>().enabled = false;

    }


}
