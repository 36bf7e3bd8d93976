/*
 * Walks a character back and forth along the _points waypoints without end, starting DelayTime
 * seconds after Start. Each leg walks for a random 2 or 3 seconds and idles for the same time,
 * then steps the index, reversing and flipping the armature at either end.
 */
using UnityEngine;

using DragonBones;
using DG.Tweening;

/// <summary>
/// 关卡选择界面下的小人
/// </summary>
public class GameSelectRoleCtrl : MonoBehaviour
{

    [SerializeField]
    private GameObject [] _points;

    private UnityArmatureComponent _bone;

    private int _index = 0;
    private int _dir = 1;

    public int DelayTime;

    private void Awake()
    {
        
    }

    private void OnDestroy()
    {
        
    }

    private void Start()
    {
        _bone = GetComponent<UnityArmatureComponent>();
        WaitToDoSomething.Instance.WaitForTimeToDo(DelayTime, () =>
        {
            RoleMove();
        });
    }

    private void RoleMove()
    {
        // Integer Random.Range excludes the upper bound, so this is 2 or 3 seconds, used for both
        // the walk and the pause.
        int delayTime = Random.Range(2, 4);


        _bone.animation.Play("Walk", -1);
        transform.DOMove(_points[_index].transform.position,delayTime).onComplete = () =>
        {
            _bone.animation.Play("Idle", -1);

            WaitToDoSomething.Instance.WaitForTimeToDo(delayTime, () =>
            {
                // With three points the visit order is 0, 1, 2, 1, 0, 1 and so on; _points needs
                // at least two entries to keep the index in range.
                if (_index == 0)
                {
                    _dir = 1;
                    _bone.armature.flipX = true;
                }
                else if(_index == _points.Length - 1)
                {
                    _dir = -1;
                    _bone.armature.flipX = false;
                }
                _index += _dir;
                RoleMove();
            });
        };


    }
}
