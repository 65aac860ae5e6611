using UnityEngine;

/// <summary>
/// 保存数据类
/// </summary>
class SaveDate
{
    // 当前最大关卡
    public int curMaxLevel;
}
