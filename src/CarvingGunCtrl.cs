using DragonBones;
using UnityEngine;

public class CarvingGunCtrl : MonoBehaviour
{

    void OnMouseDown()
    {
        GetComponentInChildren<UnityArmatureComponent>().animation.Play("Work");
    }

    private void OnMouseUp()
    {
        GetComponentInChildren<UnityArmatureComponent>().animation.Play("Static", 1);
    }
}
