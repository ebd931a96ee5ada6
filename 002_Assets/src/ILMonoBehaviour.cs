using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 热更新关卡组件的基类：场景中按名称绑定的对象（可以是未激活的对象）通过 GetObjectParam 取得
/// </summary>
public class ILMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// 场景中绑定的对象，按对象名称查找
    /// </summary>
    public List<Object> objectParams = new List<Object>();

    /// <summary>
    /// 名称为 key 的绑定对象，没有时返回 null
    /// </summary>
    protected T GetObjectParam<T>(string key) where T : Object
    {
        foreach (Object obj in objectParams)
        {
            if (obj != null && obj.name == key)
            {
                return obj as T;
            }
        }
        return null;
    }
}
