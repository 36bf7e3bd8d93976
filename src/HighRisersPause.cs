/*
 * Pauses the game by setting timeScale to 0 and resumes it by setting it back to 1.
 */
using UnityEngine;

// 暂停面板：切换时间缩放
public class HighRisersPause : MonoBehaviour
{
    public void SetTimeScaleBool(bool isPause)
    {
        Time.timeScale = isPause ? 0 : 1;
    }
}
