/*
 * Level-select scene controller whose only work is starting the background music "BGM_1" when the
 * scene starts.
 */
using UnityEngine;

/// <summary>
/// 关卡选择
/// </summary>
public class GameSelect : MonoBehaviour
{


    private void Awake()
    {

    }
    private void OnDestroy()
    {
        
    }

    private void Start()
    {
        Singleton<AudioManager>.Instance.PlayBGM("BGM_1");
    }

    private void Update()
    {

    }
}
