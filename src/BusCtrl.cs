/*
 * Drives the player's bus. A vertical swipe, measured from mouse press to release, moves it
 * between two lanes, and trigger contacts with tagged objects handle braking, the finish and
 * energy pickups. _side 0 is the upper lane at y 0.3 and _side 1 the lower lane at y -3.9.
 * Touching an obstacle plays the brake animation, tells the backgrounds to stop and shows a
 * one-time hint toward the other lane, and leaving the obstacle resumes driving. A "CarCol2"
 * contact blocks lane changes until exit, and an energy pickup raises the progress bar for five
 * seconds and triggers the speed boost.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class BusCtrl : MonoBehaviour
{

    UnityArmatureComponent _bone;

    //车道上边或下边

    Vector2 _startPos;
    Vector2 _endPos;

    int _side;

    bool _isFreeze;

    bool _isHasShowTips;
    
	void OnMouseDown ()
    {
        // ScreenToWorldPoint returns a Vector3, and only x and y are kept in the Vector2.
        _startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void OnMouseDrag()
    {
   
    }

    void OnMouseUp()
    {
        _endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        CarMove();
    }

    void CarMove()
    {
        // While frozen, a release does nothing at all, so the hint stays up and no sound plays.
        if (_isFreeze)
        {
            return;
        }
        if (_side==0)
        {
            // For example, a press at y 2 released at y -1 on the upper lane sets _side to 1 and
            // tweens the bus to y -3.9 over 0.3 s. A swipe in the other direction leaves the lane
            // unchanged.
            if (_endPos.y<_startPos.y)
            {
                //回到下层
                _side++;

                transform.DOMoveY(-3.9f, 0.3f);

            }
            
        }else if (_side == 1)
        {
            //回到基层
            if (_endPos.y > _startPos.y)
            {
                _side--;
                transform.DOMoveY(0.3f, 0.3f);
            }
        }
        //当玩家控制汽车上或下的时候，手指提示取消
        if (Singleton<Finger_Tips>.Instance!=null)
        {
            Singleton<Finger_Tips>.Instance.CloseFinger();

        }

        // This sound and the hint closing run on every release that is not frozen, even when the
        // swipe did not change lane.
        Debug.Log("汽车变道音效");
        Singleton<AudioManager>.Instance.PlayEffect("甩1");

    }

    // Use this for initialization
    void Start ()
    {
        _bone = GetComponentInChildren<UnityArmatureComponent>();

        _bone.animation.Play("Drive",-1);
    }

    void ShowTips()
    {
        // The hint is shown at most once for each bus instance.
        if (_isHasShowTips)
        {
            return;
        }
        if (Singleton<Finger_Tips>.Instance != null)
        {
            Singleton<Finger_Tips>.Instance.CloseFinger();
        }

        // The hint arrow runs 6 units down from the upper lane or 6 units up from the lower one,
        // pointing at the free lane.
        if (_side == 0)
        {
            Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, transform.position+new Vector3(0,-6,0), 1f);
        }
        else
        {
            Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, transform.position + new Vector3(0, 6, 0), 1f);
        }
        
        _isHasShowTips = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        //速度设置为0

        if (collision.gameObject.tag=="ItemCol")
        {
            Debug.Log("刹车音效");
            Singleton<AudioManager>.Instance.PlayEffect("刹车声");
            //播放刹车动画
            _bone.animation.Play("Barke", 1);

            // The true value is read by every background scroller as its brake flag, so all of
            // them stop together.
            MessageCenter.DispatchMessage("SetBrakeState", new MessageEntity(null, true));

            ShowTips();
       }
        // Freezing is cleared in OnTriggerExit2D.
        if (collision.gameObject.tag == "CarCol2")
        {
            _isFreeze = true;
        }

        if (collision.gameObject.tag == "YouErYuan")
        {
            _bone.animation.Play("Barke", 1);
            MessageCenter.DispatchMessage("SetBrakeState", new MessageEntity(null, true));

            // BgManager handles "FinishMove" by playing the arrival effects and then the game-over
            // animation.
            MessageCenter.DispatchMessage("FinishMove");
        }

        if (collision.gameObject.tag == "Energy")
        {
            Debug.Log("吃到能量石");
            Singleton<AudioManager>.Instance.PlayEffect("奖励1");
                //使用等待时间器使动画播放
                 SingletonMono<WaitToDoSomething>.Instance.
 WaitForTimeToDo(0.5f, () =>
 {
     MessageCenter.DispatchMessage("EatEnergy");

 });
            //进度条上升
            CommonProgress.Instance.SetUpOrDown(true);
            //计时5秒后下降
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(5, () => { CommonProgress.Instance.SetUpOrDown(false); });


            // The pickup needs an armature in its children. It is destroyed 0.4 s later so that
            // the Hit animation can begin.
            collision.gameObject.GetComponentInChildren<UnityArmatureComponent>().animation.Play("Hit",1);
            //0.4秒后销毁
            Destroy(collision.gameObject,0.4f);
        }

    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving an obstacle restores the looping drive animation and releases the background
        // brake.
        if (collision.gameObject.tag == "ItemCol")
        {          
            _bone.animation.Play("Drive", -1);
            MessageCenter.DispatchMessage("SetBrakeState", new MessageEntity(null, false));

        }
        if (collision.gameObject.tag == "CarCol2")
        {
            _isFreeze = false;
        }
    }
}
