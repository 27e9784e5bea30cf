using UnityEngine;

/// <summary>
/// 管理器
/// </summary>
public class Manager : Base, IManager
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public Manager() : base()
    {
    }

    /// <summary>
    /// 生命周期.
    /// </summary>
    private void Start()
    {

    }

    /// <summary>
    /// 每帧运行一次
    /// </summary>
    private void Update()
    { }
}
