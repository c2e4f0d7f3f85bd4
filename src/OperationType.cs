/// <summary>
/// Names four operations: Click, Destroy, EffectCancel and AnimationCancel.
/// </summary>
public enum OperationType
{
    Click,
    Destroy,
    EffectCancel,
    AnimationCancel
}
