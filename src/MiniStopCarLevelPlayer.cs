/*
 * Controls one walking character. It enables one of its first five child armatures at random,
 * plays Walk, and falls 2 units per second every frame. Touching a Wall-tagged trigger reports a
 * car to MiniStopCarManager and destroys the character. Hitting a Car toggles any running tween,
 * plays Hit, and reports failure once that animation completes. Move, OnMove and OnHappy form a
 * chain that tweens up, then down, then reports success. Each handler removes its own listener
 * before adding the next one.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class MiniStopCarLevelPlayer : MonoBehaviour
{
    int _ran;
    UnityArmatureComponent _DB;
    Tweener _tweener;
    bool _ismove = true;
    // Start is called before the first frame update
    void Start()
    {
        // Gives 0 to 4 inclusive, so the object needs at least five children.
        _ran = Random.Range(0, 5);
        _DB = transform.GetChild(_ran).GetComponent<UnityArmatureComponent>();
        _DB.gameObject.SetActive(true);
        _DB.animation.Play("Walk", 0);
    }
    public void SetMove(bool b)
    {
        _ismove = b;
    }
    void Move()
    {
        transform.DOMoveY(1, 3).onComplete = delegate
        {
            _DB.animation.Play("Idle", 1);
            _DB.AddDBEventListener("complete", OnMove);
        };
    }

    void OnMove(string type, EventObject eventObject)
    {
        _DB.RemoveDBEventListener("complete", OnMove);
        _tweener = transform.DOMoveY(-4.5f, 3);
        _tweener.onComplete = delegate
         {
             _DB.animation.Play("Happy", 1);
             _DB.AddDBEventListener("complete", OnHappy);
         };
    }
    void OnHappy(string type, EventObject eventObject)
    {
        _DB.RemoveDBEventListener("complete", OnHappy);
        MiniStopCarManager.Instance.AddCar(1, Vector3.zero);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // This fall applies every frame, whether or not a tween is also moving the object.
        transform.position -= new Vector3(0, 2, 0) * Time.deltaTime;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Wall")
        {
            MiniStopCarManager.Instance.AddCar(1, Vector3.zero);
            Destroy(gameObject);
        }
        

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {


        if (collision.gameObject.tag == "Car")
        {
            // Only OnMove creates _tweener, so without it only the Hit animation and failure
            // follow.
            if (_tweener != null) _tweener.TogglePause();
            _DB.animation.Play("Hit", 1);
            _DB.AddDBEventListener("complete", OnDes);
        }

    }

    void OnDes(string type, EventObject eventObject)
    {
        _DB.RemoveDBEventListener("complete", OnDes);
        MiniStopCarManager.Instance.Fail();
        Destroy(gameObject);
    }
}
