/*
 * Moves a value between 0 and MaxProgress at Speed per second while running, in the direction
 * SetUpOrDown chose, and shows it as the Image fill.
 */
using UnityEngine;
using UnityEngine.UI;

// 进度条：运行时每秒按 Speed 增加或减少，Image 填充显示进度
[RequireComponent(typeof(Image))]
public class CommonProgress : Singleton<CommonProgress>
{
    public float MaxProgress;
    public float _curProgress;
    public float Speed;

    private bool _isUp;
    private bool _isRunning;
    private Image _image;

    void Awake()
    {
        _image = GetComponent<Image>();
    }

    public void SetUpOrDown(bool up)
    {
        _isUp = up;
    }

    public void SetProgressState(bool running)
    {
        _isRunning = running;
    }

    void Update()
    {
        if (_isRunning)
        {
            // For example, with Speed 10 and a 0.1 s frame, going down from 0.5 gives -0.5, which
            // is clamped to 0.
            _curProgress = Mathf.Clamp(_curProgress + (_isUp ? Speed : -Speed) * Time.deltaTime, 0, MaxProgress);
        }
        // A MaxProgress of 0 or less leaves the fill unchanged.
        if (MaxProgress > 0)
        {
            _image.fillAmount = _curProgress / MaxProgress;
        }
    }
}
