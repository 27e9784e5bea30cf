/*
 * Moves objects along waypoint tweens at constant speed and reports what the mouse points at.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 让对象沿路径点移动 (DOTween 路径), 以及从摄像机对鼠标位置做射线取物体名
/// </summary>
public class FishMovePath
{
    public PathType pathType = PathType.Linear;
    public PathMode pathMode = PathMode.Full3D;
    public PathMode pathMode_1 = PathMode.Full3D;
    public string name = string.Empty;

    /// <summary>
    /// 在 time 秒内匀速走完路径, 朝向随路径转动
    /// </summary>
    public void DoMovePath(GameObject obj, Vector3[] paths, float time)
    {
        // Killing running tweens first keeps a new path from playing alongside an old one.
        obj.transform.DOKill();
        // SetLookAt with 0.01 turns the object toward the point one percent further along the
        // path.
        obj.transform.DOPath(paths, time, pathType, pathMode).SetEase(Ease.Linear).SetLookAt(0.01f);
    }

    /// <summary>
    /// 同上, 但不改变朝向
    /// </summary>
    public void DoMovePathNoVector(GameObject obj, Vector3[] paths, float time)
    {
        obj.transform.DOKill();
        obj.transform.DOPath(paths, time, pathType, pathMode_1).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 鼠标位置射线击中的物体名, 没有击中为空串
    /// </summary>
    public string RayFindGameObject(Camera camera)
    {
        RaycastHit hit;
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        // The result is also kept in the name field, empty when the ray hits nothing.
        name = Physics.Raycast(ray, out hit) ? hit.collider.gameObject.name : string.Empty;
        return name;
    }
}
