/*
 * Runs a climbing game. NextLevel shows a level and sets its target height; after that, each click
 * that is not on UI and not made while paused adds 1.5, until reaching the target brings up the
 * next-level UI.
 */
using UnityEngine;

// 高楼小游戏：显示关卡，每次点击爬一层（1.5），到达目标高度显示下一关界面
public class HighRisersManager : Singleton<HighRisersManager>
{
    [SerializeField]
    private GameObject[] _levels;
    [SerializeField]
    private HighRisersUI _ui;

    private float _high;
    private float _maxHigh;
    private bool _isClimb;

    public void NextLevel(int level)
    {
        _levels[level].SetActive(true);
        _high = 0;
        // Level 0 targets 50 and level 1 targets 100.
        _maxHigh = (level + 1) * 50;
        _isClimb = true;
        _ui.SetHighTextUI(_high);
        //提示手指：点击爬楼
        if (PromptingHand.Instance != null)
        {
            PromptingHand.Instance.OnTipsPlay();
        }
    }

    void Update()
    {
        if (!_isClimb || Time.timeScale == 0 || !Input.GetMouseButtonDown(0) || CheckClickUIObj.CheckIsClickUIObj())
        {
            return;
        }
        _high = Mathf.Clamp(_high + 1.5f, 0, _maxHigh);
        _ui.SetHighTextUI(_high);
        // Rounding up ends early: with target 50, the 33rd click gives 49.5, which rounds to 50.
        if (Mathf.CeilToInt(_high) >= _maxHigh)
        {
            _isClimb = false;
            _ui.SetNextUI();
        }
    }
}
