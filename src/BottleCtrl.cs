/*
 * Makes a bottle clickable once: a click punches its scale, lifts the straw and then flies it off
 * while shrinking and fading it, plays a click sound, and one second later dispatches
 * "FinishOneBottle". Touching the object named "警告线" dispatches "Alarm" instead.
 */
using DG.Tweening;
using UnityEngine;

public class BottleCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject _goStraw;

    private bool _isDone;
    private void Awake()
    {

   
    }

    private void OnDestroy()
    {
      

    }

    private void OnMouseDown()
    {
        if (_isDone )
        {
            return;
        }

        _isDone = true;

        // Disabling the collider stops further clicks and trigger checks on this bottle.
        GetComponent<Collider2D>().enabled = false;

        transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 1);

        _goStraw.transform.DOLocalMoveY(3.8f, 0.5f).onComplete = () =>
        {

            _goStraw.transform.DOMove(new Vector3(7, 3.5f), 1);

            _goStraw.transform.DOScale(0.3f, 1);

            _goStraw.GetComponent<SpriteRenderer>().DOFade(0.5f, 1);

        };

        Singleton<AudioManager>.Instance.PlayEffect("Click", false);

        WaitToDoSomething.Instance.WaitForTimeToDo(1, () =>
        {
            MessageCenter.DispatchMessage("FinishOneBottle", null);
        });
    }

    private void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.name == "警告线")
        {
            MessageCenter.DispatchMessage("Alarm", null);
        }

    }


}
