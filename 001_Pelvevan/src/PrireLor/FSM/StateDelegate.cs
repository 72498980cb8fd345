namespace PrireLor.FSM
{
    /// <summary>
    /// 事件处理程序状态。
    /// </summary>
    public delegate void StateBaseEventHandle(IState s);

    /// <summary>
    /// 空状态下的事件处理程序。
    /// </summary>
    public delegate void StateEmptyEventHandle();

    /// <summary>
    /// 条件转换事件处理程序。
    /// </summary>
    /// <returns>是否满足条件</returns>
    public delegate bool StateTransitionConditionEventHandle();
}
