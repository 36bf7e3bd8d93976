/*
 * Shows a pulsing hint hand after the player has been idle for a while. OnTipsPlay shows child 0,
 * starts the scale pulse and lets Update run OnClick. The first click hides the hint and starts a
 * countdown of _waittime seconds. Later clicks reset the countdown, and when it reaches zero
 * OnTipsPlay runs again. Instance holds the most recently awakened component.
 */
using UnityEngine;
using DG.Tweening;

public class PromptingHand : MonoBehaviour
{
    public static PromptingHand Instance;
    [SerializeField]
    private float _waittime;
    GameObject _tips;
    bool _tipsbool;
    bool _onclickbool;

    [SerializeField]
    LoopType _loop;
    [SerializeField]
    Ease _ease = Ease.InOutBack;
    SpriteRenderer _sprite;
    float _time;
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _isplay = false;
    }
    bool _isplay;
    // Update is called once per frame
    void Update()
    {
        // Nothing runs while the game is paused with timeScale 0, or before OnTipsPlay has been
        // called.
        if (Time.timeScale != 0 && _isplay)
        {
            OnClick();
        }
    }
    public void OnTipsPlay()
    {
        if (_sprite == null)
        {
            _sprite = GetComponent<SpriteRenderer>();
        }
        _time = _waittime;
        transform.GetChild(0).gameObject.SetActive(true);
        _onclickbool = true;
        _tipsbool = true;
        SetTips();
        _isplay = true;
    }
    void OnClick()
    {

        // True while the hint is showing; the first click hides it and switches to counting down.
        if (_onclickbool)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _onclickbool = false;
                _tipsbool = false;
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            _time -= Time.deltaTime;
            if (Input.GetMouseButtonDown(0))
            {
                _time = _waittime;
            }
            if (_time <= 0)
            {
                OnTipsPlay();
            }
        }
    }

    /// <summary>
    /// Pulses by chaining tweens: scale to 1 over 0.3 s, then to 0.7 over 0.5 s, then SetTips
    /// again. Once _tipsbool is false, the chain stops at the next check.
    /// </summary>
    void SetTips()
    {
        if (_tipsbool)
        {
            Tweener tweener = transform.DOScale(1f, 0.3f).SetEase(_ease);
            tweener.onComplete = delegate
            {
                tweener = transform.DOScale(0.7f, 0.5f).SetEase(_ease);
                tweener.onComplete = delegate
                {
                    SetTips();
                };
            };
        }
    }
}
