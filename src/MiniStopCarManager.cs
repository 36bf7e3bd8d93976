/*
 * Spawns copies of a pedestrian prefab at an offset from the start point and, on failure, reloads
 * the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// 停车小游戏：生成行人，失败后重新开始
public class MiniStopCarManager : Singleton<MiniStopCarManager>
{
    //行人预制体
    [SerializeField]
    private GameObject _prePlayer;
    [SerializeField]
    private Transform _startPoint;

    public void AddCar(int count, Vector3 pos)
    {
        // All count copies land on the same spot, startPoint plus pos.
        for (int i = 0; i < count; i++)
        {
            GameObject player = Instantiate(_prePlayer);
            player.transform.position = _startPoint.position + pos;
        }
    }

    public void Fail()
    {
        Debug.Log("小游戏失败");
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
