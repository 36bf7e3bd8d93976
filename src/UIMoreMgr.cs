/*
 * Toggles a fan-out menu on the button this script sits on. Each click flips _isShow and then
 * tweens every item in _Items. When opening, each item moves to the matching target in _trans and
 * grows to full scale. When closing, it moves back to the local origin and shrinks to zero. When
 * _goMiniGame is assigned, it slides horizontally in step: to a fixed x when open and back to the
 * x recorded in Start when closed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 更多游戏,菜单
/// </summary>
public class UIMoreMgr : MonoBehaviour
{

    [SerializeField]
    private Transform[] _trans;//目标位置数组

    [SerializeField]
    private Transform[] _Items;//2个游戏按钮

    [SerializeField]
    private GameObject _goMiniGame;
    Button _btn;

    private bool _isShow;

    //小游戏位置
    private float _miniGamePosX;
    // Start is called before the first frame update
    void Start()
    {

        if (_goMiniGame != null)
        {

            // The x is recorded before any tween, so closing returns the panel to its position as
            // placed in the scene.
            _miniGamePosX = _goMiniGame.GetComponent<RectTransform>().anchoredPosition.x;
        }

        _btn = GetComponent<Button>();

        for (int i = 0; i < _Items.Length; i++)
        {
            // Items start collapsed at zero scale, which matches _isShow starting false, so the
            // first click opens the menu.
            _Items[i].localScale = Vector3.zero;


        }

        _btn.onClick.AddListener(() =>
        {

            AudioManager.Instance.PlayEffect("按钮");

            _isShow = !_isShow;

            //开
            if (_isShow)
            {

                // _trans is indexed with the same i, so it needs at least as many entries as
                // _Items.
                for (int i = 0; i < _Items.Length; i++)
                {
                    _Items[i].DOLocalMove(_trans[i].localPosition, 0.2f);
                    _Items[i].DOScale(Vector3.one, 0.5f);
                }


            }
            //关
            else
            {

                for (int i = 0; i < _Items.Length; i++)
                {
                    _Items[i].DOLocalMove(Vector3.zero, 0.2f);
                    // Shrinking takes 0.3 s against a 0.2 s move, so items reach the origin before
                    // they have fully vanished.
                    _Items[i].DOScale(Vector3.zero, 0.3f);
                }

            }
            //如果是小游戏按钮
            if (_goMiniGame != null)
            {
                if (_isShow)
                {
                    _goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(-460, 0.2f);

                }
                else
                {
                    _goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(_miniGamePosX, 0.2f);

                }

            }

        });
    }
}
