/*
 * Message kinds, sent by name, so renaming a member changes the wire format.
 */
namespace Network
{
    public enum MessageType
    {
        OffLine,
        CreateGroup,
        JoinGroup,
        GetGroup,
        FinishGroup,
        Mission,
        Next,
        Notice
    }
}
