/// <summary>
/// 模块资源类型
/// </summary>
public enum ModuleResType
{
    Write   //写数字
}
