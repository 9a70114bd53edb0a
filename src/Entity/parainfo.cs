using System;

namespace JalroDor.Entity
{
    /// <summary>
    /// 系统设置。ParaSetService 按属性名保存和读取它的公开属性。
    /// </summary>
    [Serializable]
    public class parainfo : NewClass
    {
    }
}
