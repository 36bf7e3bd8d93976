/*
 * Shows a yogurt built from three sprites, each loaded by name from a fixed Resources subfolder.
 * The yogurt fades in from transparent over one second, while the fruit and cookie drop one unit
 * into their resting positions. The whole object punches its scale once when it starts.
 */
using UnityEngine;
using DG.Tweening;

public class DispatchYogurt : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer _srYogurt;
    [SerializeField]
    private SpriteRenderer _srFruit;
    [SerializeField]
    private SpriteRenderer _srCookie;

    Vector2 _fruitPos;
    Vector2 _cookiePos;

    string _resPath;


    void Awake()
    {
        _resPath = "分派食品/";
        // Resting positions are stored once in Awake, so repeated Set calls always drop back to
        // the same spot instead of drifting.
        _fruitPos = _srFruit.transform.localPosition;
        _cookiePos = _srCookie.transform.localPosition;

    }

    void OnDestroy()
    {
    }
    void Start()
    {

        transform.DOPunchScale(new Vector3(.3f,.3f,.3f),0.3f,10,1);
    }

    public void SetAll(string yogurt, string fruit, string cookie)
    {
        SetYogurt(yogurt);
        SetFruit(fruit);
        SetCookie(cookie);

    }

    public void SetYogurt(string yogurt)
    {
        // Alpha is reset to zero first, so every call fades the new sprite in again from
        // transparent.
        _srYogurt.color = new Color(1, 1, 1, 0);
        _srYogurt.sprite = Resources.Load<Sprite>(_resPath + yogurt);
        _srYogurt.DOFade(1, 1f);
    }
    public void SetFruit(string fruit)
    {
        _srFruit.sprite = Resources.Load<Sprite>(_resPath + fruit);
        // The fruit starts one unit above its resting spot and falls back to it in 0.5 s.
        _srFruit.transform.localPosition = _fruitPos + Vector2.up;
        _srFruit.transform.DOLocalMoveY(_fruitPos.y, 0.5f);

    }
    public void SetCookie(string cookie)
    {
        _srCookie.sprite = Resources.Load<Sprite>(_resPath + cookie);
        _srCookie.transform.localPosition = _cookiePos + Vector2.up;
        _srCookie.transform.DOLocalMoveY(_cookiePos.y, 0.5f);

    }

}
