/// <summary>
/// Contract for any type that takes a NoticeParam through a single Notice call.
/// </summary>
interface INotice
{
    void Notice(NoticeParam param);
}
