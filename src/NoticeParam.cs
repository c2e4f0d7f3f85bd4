/*
 * Input notice passed to steps: an object name, a key, or both.
 */
using UnityEngine;

public class NoticeParam
{
    public string Name { get; set; } = "未命名";
    public KeyCode KeyCode { get; set; }
}
