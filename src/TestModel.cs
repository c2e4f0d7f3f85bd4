/*
 * Test-mode entry: shows the test window and listens to the UDP service. A Mission message selects
 * and starts the mission whose name matches, a Next message advances the test handler, and a
 * Notice message is replayed as a local notice. Each of these scene changes is queued onto the
 * main thread through ThreadCrossHelper.
 */
using Common;
using Network;
using UGUI.Framework;
using UnityEngine;

public class TestModel : MonoBehaviour
{
    public MissionMessage missionMsg;

    private void Start()
    {
        UIManager.Instance.GetWindow<UITestWindow>().SetVisible(true);
        MonoSingleton<ClientUdpService>.Instance.MessageArrived += OnMessageArrived;
    }

    private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
    {
        switch (e.Message.Type)
        {
            case MessageType.Mission:
                missionMsg = e.Message as MissionMessage;
                // currentMission is assigned at once, while mission.Start is queued for the main
                // thread.
                foreach (var mission in MainController.Instance.missions)
                {
                    if (mission.Name == missionMsg.Name)
                    {
                        MainController.Instance.currentMission = mission;
                        MonoSingleton<ThreadCrossHelper>.Instance.ExecuteOnMainThread(() => { mission.Start(); });
                    }
                }

                break;

            case MessageType.Next:
                MonoSingleton<ThreadCrossHelper>.Instance.ExecuteOnMainThread(() =>
                {
                    MainController.Instance.DoNextStepButton(e.Message as NextMessage);
                });
                break;

            case MessageType.Notice:
                MonoSingleton<ThreadCrossHelper>.Instance.ExecuteOnMainThread(() =>
                {
                    MainController.Instance.ReceiveNoticeMessage(e.Message as NoticeMessage);
                });
                break;
        }
    }
}
